using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A crosshair view: its object shown under the HUD's, the context it reads the weapon's state
/// from each frame (gnb for the rail guns, _rocketLauncherContext for the rocket launchers), and what the weapon target tracker pushes to it (the spread, gnd, from 0
/// at full accuracy to 1 at the least; whether the state just changed, and the state). The
/// sprites that move with the spread (gnl) and their secondary set (gnm) are the view's.
/// </summary>
internal abstract class CrosshairViewBase
{
    protected bqu gnb;
    protected RocketLauncherCrosshairContextBase _rocketLauncherContext;
    protected float gnd;
    protected bool stateChanged;
    protected bool state;
    protected Color gnh;
    protected List<cag> gnl = new List<cag>();
    protected List<cag> gnm = new List<cag>();

    protected CrosshairViewBase(GameObject crosshairObject, GameObject parentObject, bqu machineData, CrosshairWidget widget, float offsetAtMinAccuracy)
    {
        gnb = machineData;
        crosshairObject.transform.SetParent(parentObject.transform, false);
        crosshairObject.SetActive(true);
    }

    protected CrosshairViewBase(GameObject crosshairObject, GameObject parentObject, RocketLauncherCrosshairContextBase rocketLauncherContext, CrosshairWidget widget, float offsetAtMinAccuracy)
        : this(crosshairObject, parentObject, (bqu)null, widget, offsetAtMinAccuracy)
    {
        _rocketLauncherContext = rocketLauncherContext;
    }

    internal void gnq(float level)
    {
        gnd = level;
    }

    internal void gnr(bool changed)
    {
        stateChanged = changed;
    }

    internal void gnt(bool newState)
    {
        state = newState;
    }

    /// <summary>
    /// Once a frame: the view shows the context's state.
    /// </summary>
    internal virtual void UpdateView()
    {
    }

    /// <summary>
    /// Once a frame, after the machines have moved: what the view places on the screen.
    /// </summary>
    internal virtual void LateUpdateView()
    {
    }

    /// <summary>
    /// Once a frame: the moving sprites show the spread.
    /// </summary>
    internal virtual void UpdateSpread()
    {
    }
}
