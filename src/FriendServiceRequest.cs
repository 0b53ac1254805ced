/// <summary>
/// Serves FriendRequest in ServiceRelationRegistry; nothing in this part sends it.
/// </summary>
internal sealed class FriendServiceRequest : FriendRequest
{
}
