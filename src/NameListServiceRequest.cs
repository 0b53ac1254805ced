/// <summary>
/// Serves NameListRequest in ServiceRelationRegistry; nothing in this part sends it.
/// </summary>
internal sealed class NameListServiceRequest : NameListRequest
{
}
