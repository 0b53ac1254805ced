using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Takes the player from the battle back to the lobby.
/// </summary>
internal sealed class LobbyCommand : ICommand
{
    [Inject] internal WorldSwitcher WorldSwitcher { private get; set; }

    public void Execute()
    {
        WorldSwitcher.SwitchWorld(false);
    }
}
