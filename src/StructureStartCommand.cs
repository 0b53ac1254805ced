using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Puts a spawned team base or fusion tower into the battle, as MachineStartCommand does a
/// machine: it joins its team in the rules of play and is found by its id for hits (the factory
/// registry has its cubes, the rigidbody registry its body and movement state, the arena layout
/// its root; the target lookup table maps a team base to its team and a tower to itself).
/// </summary>
internal sealed class StructureStartCommand : ICommand
{
    private TargetType _targetType;
    private int _id;
    private int _team;
    private CubeEventBus _cubes;
    private CompoundBody _body;
    private MovementState _state;

    [Inject]
    internal FactoryRegistry Cubes { private get; set; }

    [Inject]
    internal RigidbodyRegistry Bodies { private get; set; }

    [Inject]
    internal TargetLookupTable Targets { private get; set; }

    [Inject]
    internal ArenaLayout Arena { private get; set; }

    [Inject]
    internal GameplayRules Rules { private get; set; }

    public StructureStartCommand Setup(TargetType targetType, int id, int team, CubeEventBus cubes, CompoundBody body, MovementState state)
    {
        _targetType = targetType;
        _id = id;
        _team = team;
        _cubes = cubes;
        _body = body;
        _state = state;
        return this;
    }

    public void Execute()
    {
        Rules.SetTeam(_targetType, _id, _team);
        Cubes.Register(_targetType, _id, _cubes);
        Bodies.Register(_targetType, _id, _body.Root);
        Bodies.Register(_targetType, _id, _state);
        Arena.Register(_targetType, _id, _body.CompoundCollider);
        Targets.AddToGroup(_targetType, _targetType == TargetType.TeamBase ? _team : _id, _id);
        Targets.SetValue(_targetType, _id, _id);
    }
}
