// Stand-in for Svelto.Command.Dispatcher (outside framework): the mark of a command that the
// command dispatcher hands its data before it runs.
namespace Svelto.Command.Dispatcher
{
    public interface IInjectableCommand : ICommand
    {
    }
}
