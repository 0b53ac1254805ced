/*
 * Command that keeps its injected value as an ElementMessage and on Execute passes its vns to the
 * state service's elt. An ElementMessage must be injected first, because any other value leaves
 * the message null.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class ProcessMessageCommand:IInjectableCommand<object>,Svelto.Command.Dispatcher.IInjectableCommand,ICommand
{
  ElementMessage message;
  [Inject]
  public IStateService StateService
  {
    private get { return stateService; }
    set { stateService=value; }
  }
  IStateService stateService;
  public ICommand Inject(object value)
  {
    message=value as ElementMessage;
    return this;
  }
  public void Execute()
  {
    StateService.elt(message.vns);
  }
}
