/// <summary>
/// Serves GroupRequest in ServiceRelationRegistry; nothing in this part sends it.
/// </summary>
internal sealed class GroupServiceRequest : GroupRequest
{
}
