/// <summary>
/// A snapshot of what decides whether the current robot may enter a game mode: the session's
/// flags (hiu, hiw), the robot's level (hix) and rank (hiy), and the preference flag (hiv).
/// </summary>
internal sealed class GameModeState
{
    public bool hiu;
    public bool hiv;
    public bool hiw;
    public int hix;
    public int hiy;
}
