/// <summary>
/// One player of a Roster.
/// </summary>
internal sealed class PlayerEntry
{
}
