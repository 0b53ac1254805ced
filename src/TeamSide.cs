/// <summary>
/// The two sides of a battle as the local player sees them: its own team (Team0) and the other.
/// </summary>
internal enum TeamSide
{
    Team0,
    Team1
}
