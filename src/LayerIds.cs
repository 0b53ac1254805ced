/// <summary>
/// Physics layers and the masks built from them.
/// </summary>
internal static class LayerIds
{
    /// <summary>
    /// The scenery, which sits on Unity's Default layer (0).
    /// </summary>
    public const int GroundMask = 1 << 0;
}
