using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// A mech leg cube, with the tier its sounds are chosen by.
    /// </summary>
    internal sealed class CubeMechLeg : CubeLeg
    {
        public int tier = 1;

        public Transform T
        {
            get { return transform; }
        }
    }
}
