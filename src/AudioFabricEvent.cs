/// <summary>
/// The names the game's audio events are posted under.
/// </summary>
internal static class AudioFabricEvent
{
    public static string Name(AudioFabricGameEvents audioEvent)
    {
        return audioEvent.ToString();
    }
}
