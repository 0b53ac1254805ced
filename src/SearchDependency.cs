/// <summary>
/// What SearchServiceRequest is made with, in ServiceRelationRegistry.
/// </summary>
internal sealed class SearchDependency
{
}
