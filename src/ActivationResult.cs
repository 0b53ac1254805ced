/// <summary>
/// What opening a screen or state did. CloseScreen: it opened, and the screen that was open closes;
/// KeepScreenOpen: it did not open, and the screen that was open stays open.
/// </summary>
internal enum ActivationResult
{
    None,
    Success,
    CloseScreen,
    KeepScreenOpen
}
