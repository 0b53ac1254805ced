/// <summary>
/// Takes the XP the local player gains.
/// </summary>
internal interface IPlayerLevelAdvancementController
{
    void UpdatePlayerXP(uint gainedXp);
}
