using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Sends the nano beam's batch of hits on players (the damage on enemies' cubes and the heal on
/// allies') with the injected serializer. Damage on players is dealt as the beam hits, so nothing
/// waits on the server here, unlike the team base and fusion tower batches.
/// </summary>
internal sealed class NanoBeamFireCommand2 : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private MachineStateSerializer _hits;

    [Inject]
    public NetworkEventSender EventBus { private get; set; }

    public ICommand Inject(object value)
    {
        _hits = value as MachineStateSerializer;
        return this;
    }

    public void Execute()
    {
        EventBus.SendEvent(NetworkEvents.NetworkEvent.NanoBeamFireAtPlayer, _hits);
    }
}
