/// <summary>
/// The buttons of the pause menu.
/// </summary>
internal enum ButtonType
{
    Confirm,
    Cancel,
    Teleport
}
