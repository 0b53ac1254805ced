using Svelto.DataStructures;

/// <summary>
/// Reports what a shooter's batch did to a target: the cubes rebuilt whole and the ones only
/// changed.
/// </summary>
internal interface IHitNotifier
{
    void gij(int shooterId, int targetSlot, FasterList<CubeEntity> rebuiltCubes, FasterList<CubeEntity> changedCubes, TargetType shooterType);
}
