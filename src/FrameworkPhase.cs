/// <summary>
/// Where the start of the game is: still loading, or ready.
/// </summary>
internal enum FrameworkPhase
{
    Loading,
    Ready
}
