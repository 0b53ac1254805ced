/// <summary>
/// A node of a tree of boxes (ShipBoundsAggregate is one that holds a whole machine and takes no
/// children).
/// </summary>
internal interface BoundsNode
{
}
