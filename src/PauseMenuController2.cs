/*
 * Drives a blocking pause screen that shows a scoreboard widget in test mode. Show opens the
 * widget, notifies subscribers added through AddOnPauseOpened, and activates the injected
 * ReturnToLobbyButtonController; Close hides the widget and deactivates that controller. Clicked
 * routes confirm, cancel and teleport buttons, and each route plays a UI select sound and then
 * closes the screen through the router. SetWidget or SetPauseMenuWidget must run before Show or
 * Close, which use the widget without a null check.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

internal sealed class PauseMenuController2 : ScreenController, IPauseMenuController, IComponent
{
    private PauseMenuWidgetSimulation _scoreboard;

    /// <summary>
    /// Starts as an empty delegate so Show can invoke it with no subscribers and no null check.
    /// </summary>
    Action _changedStateAction = delegate () { };

    /// <summary>
    /// Synchronized locks the instance, so concurrent add and remove calls cannot lose each other's
    /// change to the delegate.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddOnPauseOpened(Action action)
    {
        _changedStateAction += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveOnPauseOpened(Action action)
    {
        _changedStateAction -= action;
    }

    [Inject]
    public ReturnToLobbyButtonController PlayerControl { private get; set; }

    [Inject]
    public CommandBuilder CommandBuilder { private get; set; }

    [Inject]
    public IScreenRouter ScreenManager { private get; set; }

    [Inject]
    public FactoryRegistry ModuleRegistry { private get; set; }

    [Inject]
    public GameRules ProgressTracker { private get; set; }

    [Inject]
    public GameplayRules TeamsContainer { private get; set; }

    [Inject]
    public ITeleportCooldownController TeleportCooldown { private get; set; }

    public void SetPauseMenuWidget(PauseMenuWidgetSimulation widget)
    {
        _scoreboard = widget;
    }

    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.PauseMenu;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool IsPauseBlocking()
    {
        return true;
    }

    public bool CanCloseOnEscape()
    {
        return false;
    }

    public void SetVisibleState(bool show)
    { }

    public ActivationResult Show()
    {
        _scoreboard.Show(PauseMenuWidgetSimulation.MenuType.TestMode);
        _changedStateAction();
        PlayerControl.ToggleActive(true);

        return ActivationResult.None;
    }

    public bool Close()
    {
        _scoreboard.Hide();
        PlayerControl.ToggleActive(false);
        return true;
    }

    public bool IsOpen()
    {
        // Unlike Show and Close, IsOpen tolerates a widget that was never set.
        if (_scoreboard == null)
            return false;
        return _scoreboard.IsActive();
    }

    public void SetWidget(IPauseMenuWidget widget)
    {
        // A widget that is not a PauseMenuWidgetSimulation is stored as null by the as cast.
        SetPauseMenuWidget(widget as PauseMenuWidgetSimulation);
    }

    public void Clicked(ButtonType type)
    {
        if (type == ButtonType.Confirm)
        {
            ReturnToMainMenu();
        }
        else if (type == ButtonType.Cancel)
        {
            Resume();
        }
        else if (type == ButtonType.Teleport)
        {
            TeleportPlayerToMainMenu();
        }
    }

    private void ReturnToMainMenu()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        // The mission abort runs before the screen closes, and shortcuts are then restricted so no
        // keyboard input is accepted.
        CommandBuilder.Build<IAbortMissionActionRequest>().Inject(true).Execute();
        ScreenManager.CloseCurrentScreenAndSwitchTo(GuiScreens.None, GuiInputType.Toggle);
        ScreenManager.RequestShortCutChange(ShortCutMode.NoKeyboardInputAllowed);
    }

    private void Resume()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        ScreenManager.CloseCurrentScreenAndSwitchTo(GuiScreens.None, GuiInputType.Toggle);
    }

    private void TeleportPlayerToMainMenu()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        // The cooldown attempt is always started and always ended later by the coroutine, whether
        // or not the teleport request runs.
        TeleportCooldown.TeleportAttemptStarted();
        if (TeleportCooldown.TeleportIsAllowed())
        {
            ITeleportRequest teleportRequest = CommandBuilder.Build<ITeleportRequest>();
            teleportRequest.Execute();
        }
        ScreenManager.CloseCurrentScreenAndSwitchTo(GuiScreens.None, GuiInputType.Toggle);

        // The screen closes at once, while the attempt ends only after the coroutine's 2.5-second
        // wait.
        TaskRunner.Instance.Run(StartTeleportCooldown(), true);
    }

    IEnumerator StartTeleportCooldown()
    {
        yield return new WaitForSeconds(2.5f);

        TeleportCooldown.TeleportAttemptEnded();
    }
}
