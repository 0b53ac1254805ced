/// <summary>
/// Something that can be switched on and off, such as a mothership state or a popup.
/// </summary>
internal interface ToggleBase
{
    ActivationResult Activate();

    bool Deactivate();

    bool IsEnabled();
}
