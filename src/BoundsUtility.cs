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
    /// <summary>
    /// The cube in the machine's cell, destroyed or not; null for an empty cell or no machine.
    /// </summary>
    public static CubeEntity FindCube(Byte3 cell, CubeEventBus cubes)
    {
        if (cubes == null || cubes.GetGameObject(cell) == null)
            return null;
        return cubes.GetChunkBlock(cell).GetPlacedCube();
    }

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
