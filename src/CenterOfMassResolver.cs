using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Moves a target body's centre of mass to the mass-weighted middle of the cubes it holds now, and
/// tells the centre-of-mass tracker where it belongs.
/// </summary>
internal sealed class CenterOfMassResolver : IHitResolver
{
    [Inject] internal FactoryRegistry Machines { private get; set; }
    [Inject] internal Simulation.RigidbodyCOMTracker CenterTracker { private get; set; }

    public void Resolve(ref DestructionContext context)
    {
        Resolve(context.rigidBody, context.ctvcBlocks, context.otherBlocks, context.cubeCollectionOwnerID, context.ctype);
    }

    /// <summary>
    /// A body left with no cubes (or none with an object or mass) keeps its centre.
    /// </summary>
    public void Resolve(Rigidbody body, FasterList<CubeEntity> changedCubes, FasterList<CubeEntity> damagedCubes, int id, TargetType targetType)
    {
        CubeEventBus machine = Machines.Resolve(targetType, id);
        Vector3 weighted = Vector3.zero;
        float mass = 0f;
        foreach (CubeEntity cube in machine.GetReplacementBlocks())
        {
            GameObject cubeObject = machine.GetGameObject(cube.GridPosition);
            if (cubeObject == null)
            {
                continue;
            }
            weighted += body.transform.InverseTransformPoint(cubeObject.transform.position) * cube.aazi;
            mass += cube.aazi;
        }
        if (mass <= 0f)
        {
            return;
        }
        body.centerOfMass = weighted / mass;
        CenterTracker.SetCOM(body, body.centerOfMass);
    }
}
