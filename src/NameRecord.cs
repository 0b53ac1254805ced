/// <summary>
/// Groups a player name with an AI name and AI level, all assigned by the constructor.
/// </summary>
internal sealed class NameRecord
{
    public string playerName;
    public string aiName;
    public uint aiLevel;

    public NameRecord(string arenaPlayerName, string arenaAiName, uint arenaAiLevel)
    {
        playerName = arenaPlayerName;
        aiName = arenaAiName;
        aiLevel = arenaAiLevel;
    }
}
