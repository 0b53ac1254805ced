internal enum CubeFace
{
    /// <summary>
    /// Values follow declaration order, Up 0 through Right 5.
    /// </summary>
    Up,
    Down,
    Front,
    Back,
    Left,
    Right
}
