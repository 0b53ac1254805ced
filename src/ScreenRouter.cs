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
    private Action _onScreenChanged = delegate { };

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
        // A screen that leaves while open is closed.
        if (_current == screen)
            CloseCurrentScreenAndSwitchTo(GuiScreens.None, GuiInputType.Show);
    }

    /// <summary>
    /// Opens the asked screen and closes the one that was open (None only closes). A Toggle request
    /// for a screen that is already open only closes it. A screen whose Show answers KeepScreenOpen
    /// did not open, and the screen that was open stays open.
    /// </summary>
    public void CloseCurrentScreenAndSwitchTo(GuiScreens screen, GuiInputType inputType)
    {
        GuiScreens before = GetCurrentScreen();
        SwitchTo(screen, inputType);
        if (GetCurrentScreen() != before)
            _onScreenChanged();
    }

    private void SwitchTo(GuiScreens screen, GuiInputType inputType)
    {
        // Throws for a screen that was never added.
        ScreenController next = screen == GuiScreens.None ? null : _screens[screen];
        ScreenController previous = _current;
        bool toggleOff = next != null && inputType == GuiInputType.Toggle && next.IsOpen();

        if (next == null || toggleOff || previous == next)
        {
            if (previous != null)
                previous.Close();
            previous = null;
            _current = null;
            _shortCutMode = ShortCutMode.AllShortCuts;
        }
        if (toggleOff && next.IsOpen())
            next.Close();
        if (next == null || toggleOff)
            return;

        if (next.Show() == ActivationResult.KeepScreenOpen)
            return;
        if (previous != null)
            previous.Close();
        _current = next;
        _shortCutMode = next.GetShortCutMode();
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

    public void AddScreenChangedListener(Action listener)
    {
        _onScreenChanged += listener;
    }

    public void RemoveScreenChangedListener(Action listener)
    {
        _onScreenChanged -= listener;
    }

    public ShortCutMode GetShortCutMode()
    {
        return _shortCutMode;
    }
}
