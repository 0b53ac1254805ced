using Svelto.DataStructures;

/// <summary>
/// The hit points of the machines in play, by slot: destroyed cubes take theirs off the machine
/// (Apply), rebuilt cubes give them back (lod).
/// </summary>
internal interface IHitDamageApplier
{
    void Apply(int shooterSlot, int targetSlot, FasterList<CubeEntity> destroyedCubes);
    void lod(int shooterId, TargetType shooterType, int targetSlot, FasterList<CubeEntity> rebuiltCubes);
    float GetHealth(int targetSlot);
}
