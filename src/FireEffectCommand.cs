using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Tells the server that a shot left a weapon, so the other players' clients show it.
/// </summary>
internal sealed class FireEffectCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private FireEffectData _data;

    [Inject]
    internal NetworkEventSender NetworkSender { private get; set; }

    public ICommand Inject(object payload)
    {
        _data = payload as FireEffectData;
        return this;
    }

    public void Execute()
    {
        NetworkSender.SendEvent(NetworkEvents.NetworkEvent.FireEffect, _data);
    }
}
