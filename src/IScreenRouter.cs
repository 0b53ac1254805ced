/// <summary>
/// Opens the GUI screens: one screen is current at a time, and the shortcut mode says which keys
/// work meanwhile. It also shows the loading screen behind them.
/// </summary>
internal interface IScreenRouter
{
    void CloseCurrentScreenAndSwitchTo(GuiScreens screen, GuiInputType inputType);

    void RequestShortCutChange(ShortCutMode mode);

    GuiScreens GetCurrentScreen();

    void SetVisible(bool visible);

    /// <summary>
    /// The listeners hear each time the current screen changes.
    /// </summary>
    void AddScreenChangedListener(System.Action listener);

    void RemoveScreenChangedListener(System.Action listener);
}
