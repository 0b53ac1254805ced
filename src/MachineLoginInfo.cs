/// <summary>
/// A newly registered machine: its id, its object limit and whether it is full.
/// </summary>
internal sealed class MachineLoginInfo
{
    public readonly uint machineId;

    public readonly uint maxObjects;

    public readonly bool isFull;

    public MachineLoginInfo(uint machineId, uint maxObjects, bool isFull)
    {
        this.machineId = machineId;
        this.maxObjects = maxObjects;
        this.isFull = isFull;
    }
}
