/*
 * Command that fires a nano beam at a team base. It activates the delayed-effect ticker with the
 * machine state payload and the TeamBase target, and then sends the NanoBeamFireAtTeamBase network
 * event with the same payload.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class TeamBaseNanoBeamCommand : IInjectableCommand<object>
{
    private NetworkEventSender _eventSystemDispatcher;
    private FactoryRegistry _teamRegistry;
    private DelayedEffectTicker _teamBaseSystem;

    [Inject]
    public NetworkEventSender EventDispatcher
    {
        private get { return _eventSystemDispatcher; }
        set { _eventSystemDispatcher = value; }
    }

    [Inject]
    public FactoryRegistry TeamRegistry
    {
        private get { return _teamRegistry; }
        set { _teamRegistry = value; }
    }

    [Inject]
    public DelayedEffectTicker TeamBaseSystem
    {
        private get { return _teamBaseSystem; }
        set { _teamBaseSystem = value; }
    }

    private MachineStateSerializer _machineStateSerializer;

    public ICommand Inject(object data)
    {
        // The "as" cast makes any other data type arrive as null.
        _machineStateSerializer = data as MachineStateSerializer;
        return this;
    }

    public void Execute()
    {
        // The local activation runs before the network event is sent.
        TeamBaseSystem.Activate(_machineStateSerializer, TargetType.TeamBase);
        EventDispatcher.SendEvent(NetworkEvents.NetworkEvent.NanoBeamFireAtTeamBase, _machineStateSerializer);
    }
}
