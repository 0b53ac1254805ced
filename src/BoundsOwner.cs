/// <summary>
/// Whatever a tree of boxes belongs to; a node keeps its owner.
/// </summary>
internal interface BoundsOwner
{
}
