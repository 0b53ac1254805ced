/// <summary>
/// Serves InviteRequest in ServiceRelationRegistry; nothing in this part sends it.
/// </summary>
internal sealed class InviteServiceRequest : InviteRequest
{
}
