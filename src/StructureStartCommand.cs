using Svelto.Command;

/// <summary>
/// Puts a spawned team base or fusion tower into the battle, as MachineStartCommand does a
/// machine: it joins its team in the rules of play and is found by its id for hits (the factory
/// registry has its cubes, the rigidbody registry its body and movement state, the arena layout
/// its root; the target lookup table maps a team base to its team and a tower to itself).
/// </summary>
internal sealed class StructureStartCommand : TargetStartCommand, ICommand
{
    private TargetType _targetType;
    private int _id;
    private int _team;
    private CubeEventBus _cubes;
    private CompoundBody _body;
    private MovementState _state;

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
        Register(_targetType, _id, _team, _cubes, _body.Root, _state, _body.CompoundCollider);
    }
}
