using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Follows an AI machine's weapons for as long as the machine lives.
/// </summary>
internal sealed class WeaponTracker : MachineTracker
{
    public void Inject(Rigidbody body, Bounds bounds, ITicker ticker)
    {
        Follow(body.gameObject, ticker);
    }
}
