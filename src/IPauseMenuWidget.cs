/// <summary>
/// The view of the pause menu.
/// </summary>
internal interface IPauseMenuWidget
{
}
