/*
 * Runs the full-screen pause menu: it reports its screen settings to the screen router, shows or
 * hides the injected widget, and turns widget button clicks into actions. Confirm prepares
 * pit-mode exit, disconnects from the server, closes the screen and dispatches the game
 * observable, in that order. Teleport marks an attempt as started, warps home only if the cooldown
 * allows it, closes the screen, and ends the attempt 2.5 seconds later. Collaborators arrive
 * through setter-only [Inject] properties, and the widget must be set before Show or Close are
 * called.
 */
using Fabric;
using UnityEngine;
using System;
using System.Collections;
using Svelto.IoC;
using Svelto.ES.Legacy;

internal sealed class PauseMenuController : ScreenController, IPauseMenuController, IComponent
{
    private GameObservable _gameObservable;
    private PauseMenuWidgetSimulation _widget;
    /// <summary>
    /// Starting from an empty delegate means invoking the listeners never hits null, even after
    /// every added listener has been removed.
    /// </summary>
    private Action _closeListeners = delegate { };
    private CommandBuilder _commandBuilder;
    private ITeleportCooldownController _teleportCooldown;
    private IScreenRouter _guiScreenController;
    private GameplayRules _playerDataProvider;
    private GameRules _targetPermissions;
    private IStateService _teleportRules;
    private PitModeManager _pitModeService;

    public PauseMenuController(GameObservable gameObservable)
    {
        _gameObservable = gameObservable;
    }

    /// <summary>
    /// Synchronized locks on the instance, so adding and removing listeners from different threads
    /// do not race.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddCloseListener(Action listener)
    {
        _closeListeners += listener;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveCloseListener(Action listener)
    {
        _closeListeners -= listener;
    }

    /// <summary>
    /// Each injected property exposes only a public setter for the container, and its getter is
    /// private to this class.
    /// </summary>
    [Inject]
    public CommandBuilder CommandBuilder
    {
        private get { return _commandBuilder; }
        set { _commandBuilder = value; }
    }

    [Inject]
    public ITeleportCooldownController TeleportCooldown
    {
        private get { return _teleportCooldown; }
        set { _teleportCooldown = value; }
    }

    [Inject]
    public IScreenRouter GuiScreenController
    {
        private get { return _guiScreenController; }
        set { _guiScreenController = value; }
    }

    [Inject]
    public GameplayRules PlayerDataProvider
    {
        private get { return _playerDataProvider; }
        set { _playerDataProvider = value; }
    }

    [Inject]
    public GameRules TargetPermissions
    {
        private get { return _targetPermissions; }
        set { _targetPermissions = value; }
    }

    [Inject]
    public IStateService TeleportRules
    {
        private get { return _teleportRules; }
        set { _teleportRules = value; }
    }

    [Inject]
    public PitModeManager PitModeService
    {
        private get { return _pitModeService; }
        set { _pitModeService = value; }
    }

    public void SetPauseWidget(PauseMenuWidgetSimulation widget)
    {
        _widget = widget;
    }

    #region ScreenController

    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.PauseMenu;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return global::TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return global::ShortCutMode.OnlyEsc;
    }

    public bool IsFullscreen()
    {
        return true;
    }

    public bool IsSticky()
    {
        return false;
    }

    public void OnVisibilityChanged(bool interactingWithControlsBeyondGame)
    {
    }

    public ActivationResult Show()
    {
        // The pit-mode menu opens only when the state service reports active and the local
        // player's target is not disabled; in that case close listeners are notified and the
        // router is told to close this screen.
        if (TeleportRules.IsActive() && !TargetPermissions.IsTargetDisabled(TargetType.Player, PlayerDataProvider.GetLocalPlayerId()))
        {
            _widget.Show(PauseMenuWidgetSimulation.MenuType.PitMode);
            _closeListeners();

            return ActivationResult.CloseScreen;
        }

        return ActivationResult.KeepScreenOpen;
    }

    public bool Close()
    {
        _widget.Hide();
        return true;
    }

    public bool IsOpen()
    {
        // Without a widget, the menu counts as closed rather than failing.
        if (_widget == null)
            return false;

        return _widget.IsActive();
    }

    #endregion

    public void SetWidget(IPauseMenuWidget widget)
    {
        // The "as" cast yields null for any other widget type, after which IsOpen reports false.
        SetPauseWidget(widget as PauseMenuWidgetSimulation);
    }

    /// <summary>
    /// Button types other than Confirm, Cancel and Teleport are ignored.
    /// </summary>
    public void Clicked(ButtonType buttonType)
    {
        if (buttonType == ButtonType.Confirm)
            OnConfirm();
        else if (buttonType == ButtonType.Cancel)
            OnCancel();
        else if (buttonType == ButtonType.Teleport)
            OnTeleport();
    }

    private void OnCancel()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        GuiScreenController.CloseCurrentScreenAndSwitchTo(GuiScreens.None, GuiInputType.Toggle);
    }

    private void OnConfirm()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        // Pit-mode exit is prepared before the disconnect command runs, and the observable is
        // dispatched only after the screen has been switched away.
        PitModeService.PrepareExit();
        CommandBuilder.Build<DisconnectFromServerCommand>().Inject(true).Execute();
        GuiScreenController.CloseCurrentScreenAndSwitchTo(GuiScreens.None, GuiInputType.Toggle);
        _gameObservable.Dispatch();
    }

    private void OnTeleport()
    {
        Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
        // The attempt is marked as started before the cooldown check, so the lock applies whether
        // or not the warp is allowed.
        TeleportCooldown.TeleportAttemptStarted();

        if (TeleportCooldown.TeleportIsAllowed())
        {
            var command = CommandBuilder.Build<WarpBackToHomeBaseCommand>();
            command.Execute();
        }

        GuiScreenController.CloseCurrentScreenAndSwitchTo(GuiScreens.None, GuiInputType.Toggle);
        // Always schedules the unlock, so TeleportAttemptEnded follows every started attempt,
        // including refused ones.
        TaskRunner.Instance.Run(UndoLockAfterTime(), true);
    }

    /// <summary>
    /// Waits 2.5 seconds and then releases the teleport attempt lock.
    /// </summary>
    private IEnumerator UndoLockAfterTime()
    {
        yield return new UnityEngine.WaitForSeconds(2.5f);
        TeleportCooldown.TeleportAttemptEnded();
    }
}
