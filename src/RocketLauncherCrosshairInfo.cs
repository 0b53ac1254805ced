using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rocket launcher crosshair's parts, as the HUD's inspector sets them: the part shown while
/// rockets can fire and the one shown while none can, the energy bar, one lock sprite for each
/// lock count (0 to 3), and the marker on the target while acquiring it and once fully locked.
/// </summary>
internal sealed class RocketLauncherCrosshairInfo : MonoBehaviour
{
    public GameObject Colourable;
    public UISprite ChargeBar;
    public List<GameObject> Locks = new List<GameObject>();
    public GameObject NoFire;
    public GameObject TargetIndicator;
    public GameObject AcquiringTargetIndicator;
}
