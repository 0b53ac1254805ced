using Svelto.IoC;

/// <summary>
/// Teleports the machine of a test run back to its start by entering the simulation again.
/// </summary>
internal sealed class RestartSimulationCommand : ITeleportRequest
{
    [Inject]
    public WorldSwitcher WorldSwitcher { private get; set; }

    public void Execute()
    {
        WorldSwitcher.SwitchWorld(true);
    }
}
