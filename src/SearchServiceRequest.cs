/// <summary>
/// Serves SearchRequest in ServiceRelationRegistry; nothing in this part sends it.
/// </summary>
internal sealed class SearchServiceRequest : SearchRequest
{
}
