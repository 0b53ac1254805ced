/// <summary>
/// What the kinds of target are made of.
/// </summary>
internal static class TargetRules
{
    /// <summary>
    /// Players' machines, team bases and fusion towers are built of cubes that shots damage.
    /// </summary>
    public static bool IsCubeTarget(TargetType targetType)
    {
        return targetType == TargetType.Player || targetType == TargetType.TeamBase || targetType == TargetType.FusionTower;
    }

    /// <summary>
    /// Only players' machines are known by their player's id.
    /// </summary>
    public static bool HasLocalPlayerId(TargetType targetType)
    {
        return targetType == TargetType.Player;
    }

    /// <summary>
    /// The kind of target an object on the layer belongs to: a machine's parts (on any of the
    /// machines' layers), a team base's or a fusion tower's; anything else is the scenery.
    /// </summary>
    public static TargetType GetTargetType(int layer)
    {
        if ((LayerIds.LayerMaskAllMachines & (1 << layer)) != 0)
            return TargetType.Player;
        if (layer == LayerIds.iyi)
            return TargetType.TeamBase;
        if (layer == LayerIds.iyk)
            return TargetType.FusionTower;
        return TargetType.Environment;
    }
}
