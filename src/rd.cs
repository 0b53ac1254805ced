using UnityEngine;

/// <summary>
/// A target changed hands: which target, the team that holds it now, whether that is the local
/// player's team, and the objects of the target and of who took it, when known.
/// </summary>
internal sealed class rd
{
    public readonly int targetId;
    public readonly int team;
    public readonly bool isLocalTeam;
    public readonly TargetType targetType;
    public readonly GameObject target;
    public readonly GameObject capturer;

    public rd(int targetId, int team, bool isLocalTeam, TargetType targetType, GameObject target, GameObject capturer)
    {
        this.targetId = targetId;
        this.team = team;
        this.isLocalTeam = isLocalTeam;
        this.targetType = targetType;
        this.target = target;
        this.capturer = capturer;
    }
}
