using Svelto.DataStructures;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// Sets up the controls of a machine no player sets up: each of its weapons fires on the first
    /// button.
    /// </summary>
    internal sealed class AutomaticButtonAssignment
    {
        public const int FireButton = 1;

        public void PopulateCubeControls(FasterList<Transform> cubes)
        {
            for (int i = 0; i < cubes.Count; i++)
            {
                GameObject cube = cubes[i].gameObject;
                WeaponManager manager = cube.GetComponentInParent<WeaponManager>();
                if (manager != null && manager.weapons.Contains(cube))
                    manager.buttons[cube] = FireButton;
            }
        }
    }
}
