/// <summary>
/// The player's session, as the hint tracker is given it; nothing of it is read yet.
/// </summary>
internal sealed class SessionController
{
}
