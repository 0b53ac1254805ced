using System.Collections.Generic;

/// <summary>
/// Shared state the lobby requests publish.
/// </summary>
internal static class GameState2
{
    /// <summary>
    /// The player data last sent to the game server.
    /// </summary>
    public static Dictionary<string, object> callbackParameters;
}
