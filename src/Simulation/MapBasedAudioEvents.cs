/*
 * Exposes an inspector-set game start event name read-only through GameStart.
 */
using UnityEngine;

namespace Simulation
{
    internal class MapBasedAudioEvents : MonoBehaviour
    {
        [SerializeField]
        string gameStart;

        public string GameStart { get { return gameStart; } }

        void Start()
        {
        }
    }
}
