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
}
