using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// Sends lock-on data over the network as a LockOnNotification event.
/// </summary>
internal sealed class LockOnNotificationCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
    public LockOnNotificationCommand()
    {
    }

    [Inject]
    public NetworkEventSender NetworkSender
    {
        private get
        {
            return this.networkSender;
        }

        set
        {
            this.networkSender = value;
        }
    }

    /// <summary>
    /// If the argument is not LockOnData, null is what gets sent.
    /// </summary>
    public ICommand Inject(object A_0)
    {
        this.lockOnData = (A_0 as LockOnData);
        return this;
    }

    public void Execute()
    {
        this.NetworkSender.SendEvent(NetworkEvents.NetworkEvent.LockOnNotification, this.lockOnData);
    }

    private LockOnData lockOnData;

    private NetworkEventSender networkSender;
}
