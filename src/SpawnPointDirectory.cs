using System.Collections.Generic;

/// <summary>
/// The battle's machines by their player's name.
/// </summary>
internal sealed class SpawnPointDirectory
{
    private readonly Dictionary<string, MachineContext> _machines = new Dictionary<string, MachineContext>();

    public void Register(string playerName, MachineContext machine)
    {
        _machines[playerName] = machine;
    }

    /// <summary>
    /// A name with no machine throws KeyNotFoundException.
    /// </summary>
    public MachineContext ozo(string playerName)
    {
        return _machines[playerName];
    }
}
