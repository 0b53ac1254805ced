/*
 * Mutable tree node holding a cube's type, ids, grid position, weight, selection flag and version,
 * plus child nodes.
 */
using System.Collections.Generic;

internal sealed class CubeNode
{
    public CubeTypeID CubeType;
    public uint Id;
    public uint ParentId;
    public Int3 Position;
    public float Weight;
    public bool IsSelected;
    public uint Version;
    public List<CubeNode> Children = new List<CubeNode>();
}
