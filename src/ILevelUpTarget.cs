/// <summary>
/// A part of a machine that an overclock level-up changes.
/// </summary>
internal interface ILevelUpTarget
{
    void LevelUp(OverclockerLevelData data);
}
