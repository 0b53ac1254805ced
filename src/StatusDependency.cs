/// <summary>
/// What StatusServiceRequest is made with, in ServiceRelationRegistry.
/// </summary>
internal sealed class StatusDependency
{
}
