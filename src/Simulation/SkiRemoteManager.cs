using Svelto.Ticker;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The skis of a machine that is not the local player's.
    /// </summary>
    internal sealed class SkiRemoteManager : MachineTracker
    {
        public void InitialiseMachineSkis(Rigidbody body, ITicker ticker)
        {
            Follow(body.gameObject, ticker);
        }
    }
}
