/// <summary>
/// What GroupServiceRequest is made with, in ServiceRelationRegistry.
/// </summary>
internal sealed class GroupDependency
{
}
