/// <summary>
/// The rules of play about the players of the match.
/// </summary>
internal sealed class GameplayRules
{
}
