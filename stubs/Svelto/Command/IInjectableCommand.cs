// Stand-in for Svelto.Command (outside framework): a command that is handed its data before it
// runs.
namespace Svelto.Command
{
    public interface IInjectableCommand<T> : ICommand
    {
        ICommand Inject(T dependency);
    }
}
