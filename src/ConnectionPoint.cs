using UnityEngine;

/// <summary>
/// Where a cube type joins its neighbour: a cell offset and the outward direction, both in the
/// cube's own space.
/// </summary>
internal sealed class ConnectionPoint
{
    public Vector3 offset;
    public Vector3 direction;

    public ConnectionPoint(Vector3 offset, Vector3 direction)
    {
        this.offset = offset;
        this.direction = direction;
    }
}
