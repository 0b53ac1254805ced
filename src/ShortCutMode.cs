/// <summary>
/// Which keyboard shortcuts work while a screen is open.
/// </summary>
internal enum ShortCutMode
{
    AllShortCuts,
    OnlyEsc,
    OnlyGUINoSwitching,
    NoKeyboardInputAllowed
}
