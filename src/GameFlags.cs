/// <summary>
/// Global facts about the running game.
/// </summary>
internal static class GameFlags
{
    private static GameModeType _mode = GameModeType.Normal;

    /// <summary>
    /// True while the player is in the simulation rather than the workshop.
    /// </summary>
    public static bool IsSimulation { get; set; }

    /// <summary>
    /// True when this program is the game server rather than a client.
    /// </summary>
    public static bool isServer { get; set; }

    public static GameModeType abpb()
    {
        return _mode;
    }

    /// <summary>
    /// True in a match with opponents, false in the test mode.
    /// </summary>
    public static bool abpf()
    {
        return _mode != GameModeType.TestMode;
    }
}
