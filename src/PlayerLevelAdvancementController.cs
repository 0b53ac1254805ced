/// <summary>
/// Adds up the XP the local player gains.
/// </summary>
internal sealed class PlayerLevelAdvancementController : IPlayerLevelAdvancementController
{
    private uint _xp;

    public void UpdatePlayerXP(uint gainedXp)
    {
        _xp += gainedXp;
    }

    public uint GetPlayerXP()
    {
        return _xp;
    }
}
