using UnityEngine;

/// <summary>
/// One cube's world box, and whether it counts towards its machine's box.
/// </summary>
internal sealed class CubeBoundsInfo
{
    public Bounds bounds;
    public bool isIgnored;
    public bool isDetached;
    public bool isHidden;
    /// <summary>
    /// Marks the cube that makes the machine's node a root.
    /// </summary>
    public bool isRootMarker;
}
