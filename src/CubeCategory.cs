internal enum CubeCategory
{
    /// <summary>
    /// Values follow declaration order: Chassis 0, Hardware 1.
    /// </summary>
    Chassis,
    Hardware
}
