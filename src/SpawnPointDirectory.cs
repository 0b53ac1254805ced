using System.Collections.Generic;

/// <summary>
/// The battle's machines by their player's name and id.
/// </summary>
internal sealed class SpawnPointDirectory
{
    private readonly Dictionary<string, MachineContext> _machines = new Dictionary<string, MachineContext>();
    private readonly Dictionary<int, MachineContext> _machinesById = new Dictionary<int, MachineContext>();

    public void Register(string playerName, MachineContext machine)
    {
        _machines[playerName] = machine;
    }

    public void Register(int playerId, MachineContext machine)
    {
        _machinesById[playerId] = machine;
    }

    /// <summary>
    /// The machine of the player id; an empty one (no Info) for an id with none.
    /// </summary>
    public MachineContext ozo(int playerId)
    {
        MachineContext machine;
        _machinesById.TryGetValue(playerId, out machine);
        return machine;
    }

    /// <summary>
    /// A name with no machine throws KeyNotFoundException.
    /// </summary>
    public MachineContext ozo(string playerName)
    {
        return _machines[playerName];
    }
}
