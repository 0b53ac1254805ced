using UnityEngine;

/// <summary>
/// The rail gun crosshair's parts, as the HUD's inspector sets them: a big and a little form, each
/// with its sprites that fade, that move with the spread and their secondary set, its charge
/// cells and the part that turns with the charge; the alphas idle and active, the colours of charged and charging cells, and how
/// far the sprites move at the least accuracy.
/// </summary>
internal sealed class RailGunCrosshairInfo : MonoBehaviour
{
    public GameObject bigParent;
    public GameObject littleParent;
    public CrossHairInfo bigInfo = new CrossHairInfo();
    public CrossHairInfo littleInfo = new CrossHairInfo();
    public float idleAlpha = 0.5f;
    public float activeAlpha = 1f;
    public Color chargedColour = new Color(1f, 1f, 1f);
    public Color chargingColour = new Color(0.5f, 0.5f, 0.5f);
    public float offsetAtMinAccuracy = 10f;

    [System.Serializable]
    internal sealed class CrossHairInfo
    {
        public GameObject[] transparencyParents = new GameObject[0];
        public GameObject moveableSpritesParent;
        public GameObject secondarySpritesParent;
        public UISprite[] chargedCells = new UISprite[0];
        public GameObject chargeParent;
    }
}
