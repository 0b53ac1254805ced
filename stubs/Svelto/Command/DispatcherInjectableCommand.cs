// Stand-in for Svelto.Command.Dispatcher (outside framework): marks a command that a dispatcher
// hands its data before it runs.
namespace Svelto.Command.Dispatcher
{
    public interface IInjectableCommand : ICommand
    {
    }
}
