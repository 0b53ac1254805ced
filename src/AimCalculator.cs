using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns between world space and the cube grid. A cell is centred on its grid position times the
/// cube size; every target type uses the same grid.
/// </summary>
internal static class AimCalculator
{
    /// <summary>
    /// Edge length of one grid cell in world units.
    /// </summary>
    internal const float CubeSize = 0.5f;

    /// <summary>
    /// The centre of a cell in its machine's own space.
    /// </summary>
    public static Vector3 GetRelativePosition(Byte3 cell, TargetType targetType)
    {
        return new Vector3(cell.x, cell.y, cell.z) * CubeSize;
    }

    /// <summary>
    /// The cell whose centre is at the point, in its machine's own space.
    /// </summary>
    public static Int3 twc(Vector3 relativePosition, TargetType targetType)
    {
        return new Int3(relativePosition / CubeSize);
    }

    /// <summary>
    /// The centre of a cell in the world, for a machine placed as the transform.
    /// </summary>
    public static Vector3 GetWorldPosition(Transform machine, Byte3 cell, TargetType targetType)
    {
        return machine.position + machine.rotation * GetRelativePosition(cell, targetType);
    }

    /// <summary>
    /// The centre of a cell in the world, for the machine the body moves; a target with no body
    /// keeps the cell's place in its own space.
    /// </summary>
    public static Vector3 LocalToWorld(Byte3 cell, Rigidbody body, TargetType targetType)
    {
        return body != null ? GetWorldPosition(body.transform, cell, targetType) : GetRelativePosition(cell, targetType);
    }

    /// <summary>
    /// The lowest and the highest corner of the box around the entries' cells, in their machine's
    /// own space. No entries give an empty box at the origin.
    /// </summary>
    public static Vector3[] ArrangeBoundsPoints(IEnumerable<IPlayerEntry> entries, TargetType targetType)
    {
        Vector3 half = Vector3.one * (CubeSize * 0.5f);
        Vector3[] points = new Vector3[2];
        bool first = true;
        foreach (IPlayerEntry entry in entries)
        {
            Vector3 centre = GetRelativePosition(entry.GetGridPosition(), targetType);
            points[0] = first ? centre - half : Vector3.Min(points[0], centre - half);
            points[1] = first ? centre + half : Vector3.Max(points[1], centre + half);
            first = false;
        }
        return points;
    }

    /// <summary>
    /// The first and last cell a box covers. A cell counts when the box reaches more than halfway
    /// into it, so a box smaller than a cell still gives the cell holding its centre.
    /// </summary>
    public static void twb(Bounds bounds, TargetType targetType, out Int3 min, out Int3 max)
    {
        min = new Int3(bounds.min / CubeSize + Vector3.one * 0.5f);
        max = new Int3(bounds.max / CubeSize - Vector3.one * 0.5f);
    }

    /// <summary>
    /// The room left under a machine's lowest cube centre when it is put down: that many half
    /// cubes, so 2 leaves the lowest cube's lower half and as much again of free fall.
    /// </summary>
    public static float GetGroundClearance(float halfCubes, TargetType targetType)
    {
        return halfCubes * CubeSize * 0.5f;
    }
}
