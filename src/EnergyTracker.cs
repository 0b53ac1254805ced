using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Follows an AI machine's energy for as long as the machine lives.
/// </summary>
internal sealed class EnergyTracker : MachineTracker
{
    public void Inject(Rigidbody body, Bounds bounds, ITicker ticker)
    {
        Follow(body.gameObject, ticker);
    }
}
