using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The HUD's crosshair: it shows the crosshair of the weapons the local machine fires, updates it
/// every frame, and has the weapon target tracker push the spread and state to it.
/// </summary>
internal sealed class CrosshairWidget : MonoBehaviour
{
    public float OffsetAtMinAccuracy = 10f;
    public RailGunCrosshairInfo RailGunCrosshair;
    private CrosshairViewBase view;

    [Inject]
    internal WeaponTargetTracker Tracker { private get; set; }

    public void ShowRailGunCrosshair(bqu rails)
    {
        HideCrosshair();
        view = new RailGunCrosshairView(RailGunCrosshair.gameObject, gameObject, rails, this);
        Tracker.AddStateListener(view);
    }

    public void HideCrosshair()
    {
        if (view == null)
            return;
        Tracker.RemoveStateListener(view);
        RailGunCrosshair.gameObject.SetActive(false);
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
}
