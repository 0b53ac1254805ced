using System;
using Svelto.ES.Legacy;
using UnityEngine;

/// <summary>
/// A screen of the garage: a panel the router opens and closes, which tells its shown listeners
/// each time it opens.
/// </summary>
internal abstract class GarageScreen : ScreenController, IComponent
{
    private readonly GameObject _panel;
    private Action _onShown = delegate { };

    protected GarageScreen(GameObject panel)
    {
        _panel = panel;
    }

    public void AddShownListener(Action listener)
    {
        _onShown += listener;
    }

    public void RemoveShownListener(Action listener)
    {
        _onShown -= listener;
    }

    public abstract GuiScreens GetGuiScreen();

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyGUINoSwitching;
    }

    public ActivationResult Show()
    {
        _panel.SetActive(true);
        _onShown();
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
