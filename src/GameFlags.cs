/// <summary>
/// Global facts about the running game.
/// </summary>
internal static class GameFlags
{
    private static GameModeType _mode = GameModeType.Normal;
    private static bool _abpf;

    /// <summary>
    /// True while the player is in the simulation rather than the workshop.
    /// </summary>
    public static bool IsSimulation { get; set; }

    /// <summary>
    /// True when this program is the game server rather than a client.
    /// </summary>
    public static bool isServer { get; set; }

    /// <summary>
    /// Chooses the layer of the machines that are neither the local player's nor a base or tower
    /// (see LayerIds); nothing in this part turns it on.
    /// </summary>
    public static bool abpf()
    {
        return _abpf;
    }

    public static GameModeType abpb()
    {
        return _mode;
    }
}
