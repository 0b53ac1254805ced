using System.Collections.Generic;

/// <summary>
/// The current game's shared state: the records of the machines loaded into it, by name.
/// </summary>
internal static class ImpactContext
{
    private static readonly Dictionary<string, MachineRecord> machines = new Dictionary<string, MachineRecord>();

    public static Dictionary<string, MachineRecord> xpx()
    {
        return machines;
    }
}
