/// <summary>
/// Serves UserLookupRequest in ServiceRelationRegistry; nothing in this part sends it.
/// </summary>
internal sealed class UserLookupServiceRequest : UserLookupRequest
{
}
