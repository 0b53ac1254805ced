using Svelto.ES.Legacy;
using UnityEngine;

/// <summary>
/// The battle's end screen with its stats: a panel the router opens and closes.
/// </summary>
internal sealed class BattleStatsScreen : ScreenController, IComponent
{
    private readonly GameObject _panel;

    public BattleStatsScreen(GameObject panel)
    {
        _panel = panel;
    }

    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.BattleStatsScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyGUINoSwitching;
    }

    public ActivationResult Show()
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
