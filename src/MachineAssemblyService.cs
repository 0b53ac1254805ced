using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Finishes an assembled machine's body: its centre of mass is the machine's centre, which the
/// centre-of-mass tracker then watches; the local player's body also joins the engines root as
/// the local player's rigidbody.
/// </summary>
internal sealed class MachineAssemblyService
{
    [Inject]
    internal Simulation.RigidbodyCOMTracker CenterOfMassTracker { private get; set; }

    [Inject]
    internal EnginesRoot Engines { private get; set; }

    public void sbe(FasterList<Transform> cubes, CompoundBody body, MachineInfo info, bool isLocal)
    {
        body.Root.centerOfMass = info.MachineCenter;
        CenterOfMassTracker.SetCOM(body.Root, info.MachineCenter);
        if (isLocal)
        {
            Simulation.LocalPlayerRigidbody local = body.Root.gameObject.AddComponent<Simulation.LocalPlayerRigidbody>();
            local.Body = body.Root;
            Engines.AddComponent(local);
        }
    }
}
