using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Puts a spawned target into the battle: it joins its team in the rules of play and is found by
/// its id for hits (the factory registry has its cubes, the rigidbody registry its body and
/// movement state, the arena layout its root; the target lookup table maps a team base to its team
/// and any other target to itself, and that slot back to the id).
/// </summary>
internal abstract class TargetStartCommand
{
    [Inject]
    internal FactoryRegistry Cubes { private protected get; set; }

    [Inject]
    internal RigidbodyRegistry Bodies { private get; set; }

    [Inject]
    internal TargetLookupTable Targets { private get; set; }

    [Inject]
    internal ArenaLayout Arena { private protected get; set; }

    [Inject]
    internal GameplayRules Rules { private get; set; }

    protected void Register(TargetType targetType, int id, int team, CubeEventBus cubes, Rigidbody root, MovementState state, GameObject compoundCollider)
    {
        Rules.SetTeam(targetType, id, team);
        Cubes.Register(targetType, id, cubes);
        Bodies.Register(targetType, id, root);
        Bodies.Register(targetType, id, state);
        Arena.Register(targetType, id, compoundCollider);
        int slot = targetType == TargetType.TeamBase ? team : id;
        Targets.AddToGroup(targetType, slot, id);
        Targets.SetValue(targetType, slot, id);
    }
}
