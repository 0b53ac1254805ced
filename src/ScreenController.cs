/// <summary>
/// A screen the router opens and closes: it names its GuiScreens entry and the shortcuts that work
/// while it is open.
/// </summary>
internal interface ScreenController
{
    GuiScreens GetGuiScreen();

    ShortCutMode GetShortCutMode();

    ActivationResult Show();

    bool Close();

    bool IsOpen();
}
