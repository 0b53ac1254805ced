using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// How an AI machine moves, from the cubes it is made of.
/// </summary>
internal sealed class MachineMovement
{
    private readonly FasterList<Transform> _cubes;

    public MachineMovement(FasterList<Transform> cubes)
    {
        _cubes = cubes;
    }

    /// <summary>
    /// The world box around the colliders of the machine's cubes, as they stand now.
    /// </summary>
    public Bounds GetMachineBoundaries()
    {
        Bounds boundaries = new Bounds();
        bool first = true;
        for (int i = 0; i < _cubes.Count; i++)
        {
            foreach (Collider collider in _cubes[i].GetComponentsInChildren<Collider>())
            {
                if (first)
                    boundaries = collider.bounds;
                else
                    boundaries.Encapsulate(collider.bounds);
                first = false;
            }
        }
        return boundaries;
    }
}
