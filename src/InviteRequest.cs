/// <summary>
/// Registered in ServiceRelationRegistry; nothing in this part sends it.
/// </summary>
internal interface InviteRequest
{
}
