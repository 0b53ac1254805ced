using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// Brings a target's body up to date with the cubes it holds after a batch of hits.
/// </summary>
internal interface IHitResolver
{
    void Resolve(ref DestructionContext context);
    void Resolve(Rigidbody body, FasterList<CubeEntity> changedCubes, FasterList<CubeEntity> damagedCubes, int id, TargetType targetType);
}
