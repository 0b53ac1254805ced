/// <summary>
/// Serves NameRemovalRequest in ServiceRelationRegistry; nothing in this part sends it.
/// </summary>
internal sealed class NameRemovalServiceRequest : NameRemovalRequest
{
}
