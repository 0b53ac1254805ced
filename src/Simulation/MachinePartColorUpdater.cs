using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The colour a cube drawn by its own renderers is painted with.
    /// </summary>
    internal sealed class MachinePartColorUpdater : MonoBehaviour
    {
        public Color color;

        public void Initialize(PaletteColor paletteColor)
        {
            color = paletteColor.diffuse;
        }
    }
}
