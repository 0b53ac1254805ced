using Svelto.ES.Legacy;
using UnityEngine;

/// <summary>
/// A screen that is one panel: the router opens and closes it, and no shortcut switches away from
/// it while it is open.
/// </summary>
internal abstract class PanelScreen : ScreenController, IComponent
{
    private readonly GameObject _panel;

    protected PanelScreen(GameObject panel)
    {
        _panel = panel;
    }

    public abstract GuiScreens GetGuiScreen();

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyGUINoSwitching;
    }

    public virtual ActivationResult Show()
    {
        _panel.SetActive(true);
        return ActivationResult.Success;
    }

    public bool Close()
    {
        _panel.SetActive(false);
        return true;
    }

    public bool IsOpen()
    {
        return _panel.activeSelf;
    }
}
