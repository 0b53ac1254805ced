using System;

/// <summary>
/// Tells its listeners which garage slot's machine has just been loaded.
/// </summary>
internal sealed class aev
{
    private Action<uint> onMachineLoaded = delegate { };

    public void mvb(Action<uint> listener)
    {
        onMachineLoaded += listener;
    }

    public void mvc(Action<uint> listener)
    {
        onMachineLoaded -= listener;
    }

    public void RaiseMachineLoaded(uint garageSlot)
    {
        onMachineLoaded(garageSlot);
    }
}
