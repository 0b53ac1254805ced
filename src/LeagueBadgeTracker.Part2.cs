/// <summary>
/// The other half of LeagueBadgeTracker: the equip flow starts from the badges the machine already
/// holds.
/// </summary>
internal sealed partial class LeagueBadgeTracker
{
    void ForceStartEquipLeagueFlow()
    {
        foreach (CubeEntity cube in EventBus.GetReplacementBlocks())
            BuildAndCountLeagueBadge(cube);
    }
}
