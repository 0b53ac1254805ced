using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Puts a spawned machine into the battle: its player's record joins the machine's team, as does
/// the player in the rules of play, the machine is found by its player's name and id (the spawn
/// point directory), and by its player id for
/// hits (the factory registry has its cubes, the rigidbody registry its body and movement state,
/// the arena layout its root, the health tracker its hit points, the target lookup table maps the
/// player to the machine); then the machine-built event and the player-spawned message go out.
/// </summary>
internal sealed class MachineStartCommand : TargetStartCommand, ICommand
{
    private int _playerId;
    private int _team;
    private string _name;
    private MachineContext _machine;

    [Inject]
    internal SpawnPointDirectory Machines { private get; set; }

    [Inject]
    internal GameEventSource MachineEvents { private get; set; }

    [Inject]
    internal MachineHealthTracker Health { private get; set; }

    [Inject]
    internal GameRules Players { private get; set; }

    public MachineStartCommand Setup(int playerId, int team, string name, MachineContext machine)
    {
        _playerId = playerId;
        _team = team;
        _name = name;
        _machine = machine;
        return this;
    }

    /// <summary>
    /// The player's record must have been added to the ImpactContext under the name.
    /// </summary>
    public void Execute()
    {
        ImpactContext.xpx()[_name].team = _team;
        Machines.Register(_name, _machine);
        Machines.Register(_playerId, _machine);
        Register(TargetType.Player, _playerId, _team, _machine.Registry, _machine.Bodies[0].Root, _machine.Weapons, _machine.CompoundCollider);
        Health.Register(_playerId, _machine.Registry);
        MachineEvents.RaiseEntityBuilt(new EntityBuildArgs(_playerId, _machine, false));
        MachineEvents.Publish(new PlayerSpawnedMessage { rules = Players, clientId = _playerId, id = _name, layout = Arena, registry = Cubes });
    }
}
