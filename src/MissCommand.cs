using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Tells the server where a shot that damaged nothing ended, so the other players' clients replay
/// its effect there.
/// </summary>
internal sealed class MissCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private FireCommandData _data;

    [Inject]
    internal NetworkEventSender NetworkSender { private get; set; }

    public ICommand Inject(object payload)
    {
        _data = payload as FireCommandData;
        return this;
    }

    public void Execute()
    {
        NetworkSender.SendEvent(NetworkEvents.NetworkEvent.FireWeapon, _data);
    }
}
