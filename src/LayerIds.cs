/// <summary>
/// Physics layers and the masks built from them.
/// </summary>
internal static class LayerIds
{
    /// <summary>
    /// The scenery, which sits on Unity's Default layer (0).
    /// </summary>
    public const int GroundMask = 1 << 0;

    /// <summary>
    /// The layers the bodies of the battle's targets are on: the local player's machine (ixr),
    /// other machines (ixt, or ixv outside a match with opponents), team bases (iyi) and fusion
    /// towers (iyk).
    /// </summary>
    public const int ixr = 8;
    public const int ixt = 9;
    public const int ixv = 10;
    public const int iyi = 11;
    public const int iyk = 12;
}
