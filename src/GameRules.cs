/// <summary>
/// The rules of the match about its targets.
/// </summary>
internal sealed class GameRules
{
}
