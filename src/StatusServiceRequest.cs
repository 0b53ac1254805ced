/// <summary>
/// Serves StatusRequest in ServiceRelationRegistry; nothing in this part sends it.
/// </summary>
internal sealed class StatusServiceRequest : StatusRequest
{
}
