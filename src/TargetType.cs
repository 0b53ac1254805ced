/// <summary>
/// What a hit or a cube grid belongs to. The values index the per-target batches (0, 2 and 4).
/// </summary>
internal enum TargetType
{
    Player = 0,
    Environment = 1,
    TeamBase = 2,
    FusionShield = 3,
    FusionTower = 4
}
