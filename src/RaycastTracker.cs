using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Follows the aim of an AI machine's weapons for as long as the machine lives.
/// </summary>
internal sealed class RaycastTracker : MachineTracker
{
    public void Inject(GameObject machine, ITicker ticker)
    {
        Follow(machine, ticker);
    }
}
