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
