/*
 * Handles a player's death. It reads the state of the player's rigidbody, runs
 * PlayerInitializationTask for the player, maps the player's lookup entry to the other id, calls
 * aefe on the game rules and publishes a PlayerDeathEvent. When the two ids fail IsLeftChildOf, it
 * also raises an index-pair change. Inject stores the payload and must come before Execute.
 */
using Svelto.Command.Dispatcher;
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

sealed class PlayerDeathCommand : IInjectableCommand<PlayerDeathPayload>, ICommand
{
    public PlayerDeathCommand()
    {
    }

    [Inject]
    public TargetLookupTable Lookup
    {
        private get
        {
            return _lookup;
        }
        set
        {
            _lookup = value;
        }
    }

    [Inject]
    public GameRules Resetter
    {
        private get
        {
            return _resetter;
        }
        set
        {
            _resetter = value;
        }
    }

    [Inject]
    public IRigidbodyProvider Bodies
    {
        private get
        {
            return _bodies;
        }
        set
        {
            _bodies = value;
        }
    }

    [Inject]
    public GameplayRules States
    {
        private get
        {
            return _states;
        }
        set
        {
            _states = value;
        }
    }

    [Inject]
    internal PlayerEventSink EventSink
    {
        private get
        {
            return _eventSink;
        }
        set
        {
            _eventSink = value;
        }
    }

    [Inject]
    public WeaponEventHub Scheduler
    {
        private get
        {
            return _scheduler;
        }
        set
        {
            _scheduler = value;
        }
    }

    [Inject]
    public CommandBuilder Commands
    {
        private get
        {
            return _commands;
        }
        set
        {
            _commands = value;
        }
    }

    public ICommand Inject(PlayerDeathPayload data)
    {
        _payload = data;
        return this;
    }

    public void Execute()
    {
        // ute is the player id, and utd is the id the player's lookup entry is mapped to.
        int playerId = _payload.ute;
        int otherId = _payload.utd;
        // The body's state is copied into value-type locals before the initialization task and
        // SetValue run. The event therefore reports the body as it was when Execute began, read
        // through the entry before it was mapped to otherId.
        int num = Lookup.GetValue(TargetType.Player, playerId);
        Rigidbody rigidbody = Bodies.GetRigidbody(TargetType.Player, num);
        Vector3 worldCenterOfMass = rigidbody.worldCenterOfMass;
        Quaternion rotation = rigidbody.rotation;
        Vector3 velocity = rigidbody.velocity;
        Vector3 angularVelocity = rigidbody.angularVelocity;
        Commands.Build<PlayerInitializationTask>().Inject(playerId).Execute();
        Lookup.SetValue(TargetType.Player, playerId, otherId);
        Resetter.aefe(TargetType.Player, playerId);
        EventSink.jne(new PlayerDeathEvent(worldCenterOfMass, rotation, playerId, velocity, angularVelocity));
        // Runs last, after the lookup already maps playerId to otherId.
        if (!TargetLookupTable.IsLeftChildOf(playerId, otherId))
        {
            Scheduler.RaiseIndexPairChanged(playerId, otherId);
        }
    }

    private PlayerDeathPayload _payload;
    private TargetLookupTable _lookup;
    private GameRules _resetter;
    private IRigidbodyProvider _bodies;
    private GameplayRules _states;
    private PlayerEventSink _eventSink;
    private WeaponEventHub _scheduler;
    private CommandBuilder _commands;
}
