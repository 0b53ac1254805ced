/// <summary>
/// What opening a screen or state did. CloseScreen: the screen handed off and closed itself;
/// KeepScreenOpen: it stays open as it was.
/// </summary>
internal enum ActivationResult
{
    None,
    Success,
    CloseScreen,
    KeepScreenOpen
}
