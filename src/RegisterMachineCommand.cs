/*
 * Command that sends the RegisterNewMachine network event with its injected registration data and
 * then writes a log line.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class RegisterMachineCommand : IInjectableCommand<object>
{
    private RegisterMachineData _registerMachineData;
    private NetworkEventSender _eventDispatcher;

    [Inject]
    public NetworkEventSender EventDispatcher
    {
        private get { return _eventDispatcher; }
        set { _eventDispatcher = value; }
    }

    public ICommand Inject(object data)
    {
        // The "as" cast makes any other data type arrive as null, and that null is what gets sent.
        _registerMachineData = data as RegisterMachineData;
        return this;
    }

    public void Execute()
    {
        EventDispatcher.SendEvent(NetworkEvents.NetworkEvent.RegisterNewMachine, _registerMachineData);
        Utility.Console.Log(StringDecoder.GetString(-1602757295));
    }
}
