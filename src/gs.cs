/// <summary>
/// The cube of a machine a shot struck.
/// </summary>
internal static class gs
{
    /// <summary>
    /// Where on the machine: the struck cube's cell.
    /// </summary>
    internal struct gu
    {
        public Byte3 Position;
    }
}
