/// <summary>
/// Serves BlockRequest in ServiceRelationRegistry; nothing in this part sends it.
/// </summary>
internal sealed class BlockServiceRequest : BlockRequest
{
}
