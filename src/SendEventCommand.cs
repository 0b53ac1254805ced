using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Sends its payload to the server under one network event.
/// </summary>
internal abstract class SendEventCommand<T> : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand where T : SerializablePayload
{
    private readonly NetworkEvents.NetworkEvent _networkEvent;

    protected SendEventCommand(NetworkEvents.NetworkEvent networkEvent)
    {
        _networkEvent = networkEvent;
    }

    /// <summary>
    /// Set by the container; Execute needs it set first.
    /// </summary>
    [Inject]
    internal NetworkEventSender NetworkSender { private get; set; }

    protected T Data { get; private set; }

    public ICommand Inject(object payload)
    {
        // A payload that is not a T, or null, leaves Data null, and Execute then sends null.
        Data = payload as T;
        return this;
    }

    public virtual void Execute()
    {
        NetworkSender.SendEvent(_networkEvent, Data);
    }
}
