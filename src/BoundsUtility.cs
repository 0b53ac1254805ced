using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// Box helpers over a machine's cubes.
/// </summary>
internal static class BoundsUtility
{
    /// <summary>
    /// The lowest and highest corner of the box around the transforms' positions: [0] is the
    /// minimum, [1] the maximum. With no transforms both are zero.
    /// </summary>
    public static Vector3[] GetBounds(FasterList<Transform> transforms)
    {
        if (transforms.Count == 0)
            return new[] { Vector3.zero, Vector3.zero };
        Vector3 min = transforms[0].position;
        Vector3 max = min;
        for (int i = 1; i < transforms.Count; i++)
        {
            min = Vector3.Min(min, transforms[i].position);
            max = Vector3.Max(max, transforms[i].position);
        }
        return new[] { min, max };
    }
}
