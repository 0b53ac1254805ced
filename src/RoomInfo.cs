/// <summary>
/// The room's info in the order the server sends it: four values, the game mode, two flags and a
/// time.
/// </summary>
internal sealed class RoomInfo
{
    public readonly uint firstValue;
    public readonly uint secondValue;
    public readonly uint thirdValue;
    public readonly uint fourthValue;
    public readonly GameModeType gameMode;
    public readonly bool firstFlag;
    public readonly bool secondFlag;
    public readonly double timeValue;

    public RoomInfo(uint firstValue, uint secondValue, uint thirdValue, uint fourthValue, GameModeType gameMode, bool firstFlag, bool secondFlag, double timeValue)
    {
        this.firstValue = firstValue;
        this.secondValue = secondValue;
        this.thirdValue = thirdValue;
        this.fourthValue = fourthValue;
        this.gameMode = gameMode;
        this.firstFlag = firstFlag;
        this.secondFlag = secondFlag;
        this.timeValue = timeValue;
    }
}
