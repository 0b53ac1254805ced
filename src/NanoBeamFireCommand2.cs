using Svelto.Command;
using Svelto.DataStructures;
using Svelto.IoC;

/// <summary>
/// Sends the nano beam's batch of hits on players (the damage on enemies' cubes and the heal on
/// allies') with the injected serializer. As with any shot's hits on players, the damage is
/// applied here (the beam's owner, which the batch names, is the shooter) and the batch goes to
/// the server; the heal was applied as the beam gave it. Team base and fusion tower batches wait
/// on the server instead.
/// </summary>
internal sealed class NanoBeamFireCommand2 : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private MachineStateSerializer _hits;

    [Inject]
    public NetworkEventSender EventBus { private get; set; }

    [Inject]
    internal CubeDestructionEffects Damage { private get; set; }

    public ICommand Inject(object value)
    {
        _hits = value as MachineStateSerializer;
        return this;
    }

    public void Execute()
    {
        FasterList<PositionedSpawnData> entries = _hits.GetEntries();
        for (int i = 0; i < entries.Count; i++)
        {
            if (entries[i].legs != null)
                Damage.ApplyHits(entries[i].legs, entries[i].legCount, ImpactContext.CurrentTime(), TargetType.Player);
        }
        EventBus.SendEvent(NetworkEvents.NetworkEvent.NanoBeamFireAtPlayer, _hits);
    }
}
