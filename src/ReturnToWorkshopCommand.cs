using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Aborts a test run: the player leaves the simulation for the workshop.
/// </summary>
internal sealed class ReturnToWorkshopCommand : IAbortMissionActionRequest
{
    private bool _playerAsked;

    [Inject]
    public WorldSwitcher WorldSwitcher { private get; set; }

    public ICommand Inject(bool playerAsked)
    {
        _playerAsked = playerAsked;
        return this;
    }

    public void Execute()
    {
        Utility.Console.Log("Test run aborted" + (_playerAsked ? " by the player" : string.Empty));
        WorldSwitcher.SwitchWorld(false);
    }
}
