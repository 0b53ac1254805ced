/// <summary>
/// One item a node of a tree of boxes holds.
/// </summary>
internal sealed class BoundsEntry
{
}
