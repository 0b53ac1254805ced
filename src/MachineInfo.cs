/// <summary>
/// Facts about a machine.
/// </summary>
internal sealed class MachineInfo
{
    /// <summary>
    /// A machine with a mega module needs a mega spawn point.
    /// </summary>
    public bool hasMegaModule;
}
