using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Follows the shield of a machine that is not the local player's for as long as it lives.
/// </summary>
internal sealed class ShieldTracker : MachineTracker
{
    public void Inject(Rigidbody body, ITicker ticker)
    {
        Follow(body.gameObject, ticker);
    }
}
