using System.Collections.Generic;

/// <summary>
/// Shared state cached between server calls; the social events and requests change it in place,
/// and the lobby requests publish to it.
/// </summary>
internal static class GameState2
{
    /// <summary>
    /// The friend list with its invites.
    /// </summary>
    public static List<ContentPart> ContentParts = new List<ContentPart>();

    public static PlatoonState platoonState = new PlatoonState();

    /// <summary>
    /// The ids of the platoons whose invites are still open.
    /// </summary>
    public static List<string> igz = new List<string>();

    /// <summary>
    /// The player data last sent to the game server.
    /// </summary>
    public static Dictionary<string, object> callbackParameters;
}
