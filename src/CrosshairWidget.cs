using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The HUD's crosshair: it shows the crosshair of the weapons the local machine fires (the rail
/// guns' or the rocket launchers'), updates it every frame, and has the weapon target tracker push the spread and state to it.
/// </summary>
internal sealed class CrosshairWidget : MonoBehaviour
{
    public float OffsetAtMinAccuracy = 10f;
    public RailGunCrosshairInfo RailGunCrosshair;
    public RocketLauncherCrosshairInfo RocketLauncherCrosshair;
    private CrosshairViewBase view;
    private GameObject shown;

    [Inject]
    internal WeaponTargetTracker Tracker { private get; set; }

    public void ShowRailGunCrosshair(bqu rails)
    {
        HideCrosshair();
        view = new RailGunCrosshairView(RailGunCrosshair.gameObject, gameObject, rails, this);
        shown = RailGunCrosshair.gameObject;
        Tracker.AddStateListener(view);
    }

    public void ShowRocketLauncherCrosshair(RocketLauncherCrosshairContextBase rockets)
    {
        HideCrosshair();
        view = new RocketLauncherCrosshairView(RocketLauncherCrosshair.gameObject, gameObject, rockets, this, OffsetAtMinAccuracy);
        shown = RocketLauncherCrosshair.gameObject;
        Tracker.AddStateListener(view);
    }

    public void HideCrosshair()
    {
        if (view == null)
            return;
        Tracker.RemoveStateListener(view);
        shown.SetActive(false);
        view = null;
    }

    void Update()
    {
        if (view != null)
        {
            view.UpdateView();
            view.UpdateSpread();
        }
    }

    void LateUpdate()
    {
        if (view != null)
            view.LateUpdateView();
    }
}
