using Svelto.IoC;

/// <summary>
/// The garage slots and the current one.
/// </summary>
internal sealed class GarageModel
{
    private uint currentSlot;

    private bool machineLoadPending;

    [Inject]
    internal aev MachineLoaded { private get; set; }

    /// <summary>
    /// True while the current slot's machine waits to be loaded again.
    /// </summary>
    public bool dwl()
    {
        return machineLoadPending;
    }

    public void dwm(bool pending)
    {
        machineLoadPending = pending;
    }

    /// <summary>
    /// The builder places the machine's cubes on the SlotCatalog; this tells the machine-loaded
    /// listeners that the current slot's machine is in place.
    /// </summary>
    public void dxp()
    {
        MachineLoaded.RaiseMachineLoaded(currentSlot);
    }
}
