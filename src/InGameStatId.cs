/// <summary>
/// The stats a player gathers in a match.
/// </summary>
internal enum InGameStatId
{
    Score
}
