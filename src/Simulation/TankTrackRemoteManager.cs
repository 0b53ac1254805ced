using Svelto.Ticker;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The tank tracks of a machine that is not the local player's.
    /// </summary>
    internal sealed class TankTrackRemoteManager : MachineTracker
    {
        public void InitialiseMachineTankTracks(Rigidbody body, ITicker ticker)
        {
            Follow(body.gameObject, ticker);
        }
    }
}
