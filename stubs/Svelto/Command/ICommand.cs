// Stand-in for Svelto.Command (outside framework): a command that runs when executed.
namespace Svelto.Command
{
    public interface ICommand
    {
        void Execute();
    }
}
