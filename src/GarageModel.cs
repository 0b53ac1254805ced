using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// The garage slots and the current one. The slot list is what the server last listed
/// (GameState.adlo); the machine being built on the SlotCatalog belongs to the current slot, and
/// each slot left keeps its machine here until the garage comes back to it.
/// </summary>
internal sealed class GarageModel
{
    private uint currentSlot;

    private bool machineLoadPending;

    private bool slotsLoading;

    private readonly Dictionary<uint, List<CubeEntity>> slotMachines = new Dictionary<uint, List<CubeEntity>>();

    [Inject]
    internal aev MachineLoaded { private get; set; }

    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    [Inject]
    internal SlotCatalog Catalog { private get; set; }

    [Inject]
    internal CubeEventBus Machine { private get; set; }

    /// <summary>
    /// The current slot.
    /// </summary>
    public uint dvt()
    {
        return currentSlot;
    }

    /// <summary>
    /// True while the slot list loads: the list the reply brings may no longer hold a slot chosen
    /// now.
    /// </summary>
    public bool dvz()
    {
        return slotsLoading;
    }

    /// <summary>
    /// The current slot's machine leaves the garage: it is kept for the slot and its cubes are
    /// taken off the SlotCatalog.
    /// </summary>
    public void dwa()
    {
        List<CubeEntity> machine = new List<CubeEntity>(Machine.GetReplacementBlocks());
        slotMachines[currentSlot] = machine;
        foreach (CubeEntity cube in machine)
        {
            Catalog.DeleteCube(cube.GridPosition);
        }
    }

    public void dxd(uint slot)
    {
        currentSlot = slot;
    }

    /// <summary>
    /// The current slot's kept machine is built again on the SlotCatalog; a slot never left has
    /// none here.
    /// </summary>
    public void dxm()
    {
        List<CubeEntity> machine;
        if (slotMachines.TryGetValue(currentSlot, out machine))
        {
            foreach (CubeEntity cube in machine)
            {
                Catalog.PlaceCube(cube.GetCubeData().cubeType, cube.GridPosition, cube.aazz);
            }
        }
    }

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

    /// <summary>
    /// Tells the server which slot is current; its reply sets GameState.adln.
    /// </summary>
    public void dwq()
    {
        IPlayerIdRequest request = RequestFactory.Create<IPlayerIdRequest, PlayerIdData>(new PlayerIdData(currentSlot));
        request.SetAnswer(new ServiceAnswer<PlayerIdData>(delegate (PlayerIdData slot)
        {
        }, ErrorWindow.ShowStandardErrorWindow));
        request.Execute();
    }

    /// <summary>
    /// Loads the slot list from the server again. The current slot stays current while the list
    /// still holds it; otherwise the server's current slot becomes current and its machine counts
    /// as loaded (so the slot the garage starts with is loaded once its slots first come in).
    /// </summary>
    public void dwb()
    {
        slotsLoading = true;
        ayq request = RequestFactory.Create<ayq>();
        request.SetAnswer(new ServiceAnswer<GarageSlotsResponse>(OnSlotsLoaded, OnSlotsFailed));
        request.Execute();
    }

    /// <summary>
    /// A new name is worth sending for a listed current slot when it has text and is not the
    /// slot's name already.
    /// </summary>
    public bool dxn(string name)
    {
        GarageSlotData slot;
        if (string.IsNullOrEmpty(name) || name.Trim().Length == 0 || !GameState.adlo.TryGetValue(currentSlot, out slot))
        {
            return false;
        }
        return slot.name != name;
    }

    private void OnSlotsLoaded(GarageSlotsResponse response)
    {
        slotsLoading = false;
        if (!GameState.adlo.ContainsKey(currentSlot))
        {
            currentSlot = response.createdSlotId;
            dxp();
        }
    }

    private void OnSlotsFailed(ServiceBehaviour behaviour)
    {
        slotsLoading = false;
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }
}
