using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// Sits on a machine's root and holds the machine's weapon manager.
    /// </summary>
    internal sealed class FireTimingMonoBehaviour : MonoBehaviour
    {
        internal IGameStateController weaponManager;
    }
}
