using System;
using System.Collections.Generic;
using Svelto.ES.Legacy;
using UnityEngine;

/// <summary>
/// The screen router: an engine that holds every ScreenController component added to the engines
/// root, opens one at a time and applies its shortcut mode.
/// </summary>
internal sealed class ScreenRouter : IScreenRouter, IEngine
{
    private readonly Dictionary<GuiScreens, ScreenController> _screens = new Dictionary<GuiScreens, ScreenController>();
    private ScreenController _current;
    private ShortCutMode _shortCutMode = ShortCutMode.AllShortCuts;

    /// <summary>
    /// The loading screen's panel.
    /// </summary>
    internal GameObject loadingScreen;

    public Type[] AcceptedComponents()
    {
        return new[] { typeof(ScreenController) };
    }

    public void Add(IComponent component)
    {
        ScreenController screen = (ScreenController)component;
        _screens[screen.GetGuiScreen()] = screen;
    }

    public void Remove(IComponent component)
    {
        ScreenController screen = (ScreenController)component;
        _screens.Remove(screen.GetGuiScreen());
        if (_current == screen)
            _current = null;
    }

    /// <summary>
    /// Closes the current screen, then opens the asked one (None opens nothing). A Toggle request
    /// for a screen that is already open only closes it. A screen whose Show answers CloseScreen
    /// has handed off and does not become current.
    /// </summary>
    public void CloseCurrentScreenAndSwitchTo(GuiScreens screen, GuiInputType inputType)
    {
        // Throws for a screen that was never added.
        ScreenController next = screen == GuiScreens.None ? null : _screens[screen];
        bool toggleOff = next != null && inputType == GuiInputType.Toggle && next.IsOpen();

        if (_current != null)
            _current.Close();
        _current = null;
        if (toggleOff && next.IsOpen())
            next.Close();
        _shortCutMode = ShortCutMode.AllShortCuts;

        if (next == null || toggleOff)
            return;

        if (next.Show() != ActivationResult.CloseScreen)
        {
            _current = next;
            _shortCutMode = next.GetShortCutMode();
        }
    }

    public void RequestShortCutChange(ShortCutMode mode)
    {
        _shortCutMode = mode;
    }

    public GuiScreens GetCurrentScreen()
    {
        return _current == null ? GuiScreens.None : _current.GetGuiScreen();
    }

    public void SetVisible(bool visible)
    {
        loadingScreen.SetActive(visible);
    }

    public ShortCutMode GetShortCutMode()
    {
        return _shortCutMode;
    }
}
