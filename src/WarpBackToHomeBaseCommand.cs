using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Takes the player's machine back to its team's base: the server is asked for a spawn point there,
/// and its answer moves the machine.
/// </summary>
internal sealed class WarpBackToHomeBaseCommand : ICommand
{
    [Inject]
    public CommandBuilder Commands { private get; set; }

    public void Execute()
    {
        Commands.Build<RequestSpawnPointCommand>().Execute();
    }
}
