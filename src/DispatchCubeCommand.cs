/*
 * Command that keeps the CubeCommandData given to Inject and, on Execute, dispatches that data's
 * Id through the injected dispatcher.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class DispatchCubeCommand :
    IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private CubeCommandData _commandData;

    [Inject]
    public CommandDispatcher2 Dispatcher
    {
        private get; set;
    }

    public ICommand Inject(object param)
    {
        _commandData = param as CubeCommandData;
        return this;
    }

    public void Execute()
    {
        // Inject must run before Execute, since the Id comes from the stored data.
        Dispatcher.Dispatch(_commandData.Id);
    }
}
