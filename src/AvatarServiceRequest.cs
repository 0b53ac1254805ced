/// <summary>
/// Serves AvatarRequest in ServiceRelationRegistry; nothing in this part sends it.
/// </summary>
internal sealed class AvatarServiceRequest : AvatarRequest
{
}
