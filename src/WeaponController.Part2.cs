/// <summary>
/// The nano beams of the local machine, driven by its fire buttons.
/// </summary>
internal partial class WeaponController
{
    /// <summary>
    /// A beam needs no charge: it is always ready (1).
    /// </summary>
    public float GetChargeProgress()
    {
        return 1f;
    }
}
