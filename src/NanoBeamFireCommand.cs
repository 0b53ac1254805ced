/*
 * Command that keeps its injected value as an ItemSink, with any other type becoming null, and on
 * Execute sends it as a NanoBeamFireState network event.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class NanoBeamFireCommand:IInjectableCommand<object>,Svelto.Command.Dispatcher.IInjectableCommand,ICommand
{
  ItemSink payload;
  [Inject]
  public NetworkEventSender EventBus
  {
    private get { return eventBus; }
    set { eventBus=value; }
  }
  NetworkEventSender eventBus;
  public ICommand Inject(object value)
  {
    payload=value as ItemSink;
    return this;
  }
  public void Execute()
  {
    EventBus.SendEvent(NetworkEvents.NetworkEvent.NanoBeamFireState,payload);
  }
}
