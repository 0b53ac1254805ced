using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using Fabric;
using PlayerIOClient;
using Svelto.ServiceLayer;
using Svelto.Factories;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Stores the simulation flag as it is when the switching task runs, so the test can see which
    /// world the task ran in, then yields once.
    /// </summary>
    static IEnumerator Record(List<bool> worlds)
    {
        worlds.Add(GameFlags.IsSimulation);
        yield return null;
    }

    /// <summary>
    /// The flag is set only after Main has started, so start-up itself sees the earlier value.
    /// </summary>
    static Main StartInSimulation()
    {
        Main main = MainContext.Start();
        GameFlags.IsSimulation = true;
        return main;
    }

    [Fact]
    public void PauseMenuOpensThroughTheRouterAndResumeClosesIt()
    {
        Main main = StartInSimulation();
        ScreenRouter router = main.Get<ScreenRouter>();
        PauseMenuController2 pause = main.Get<PauseMenuController2>();
        GameObject lobbyButton = main.Get<ReturnToLobbyButtonController>().gameObject;
        int opened = 0;
        // Counts each opening, so the assert below shows the router's switch opened the menu
        // exactly once.
        pause.AddOnPauseOpened(() => opened++);

        // Toggling from no screen opens the pause menu.
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
        Assert.Equal(GuiScreens.PauseMenu, router.GetCurrentScreen());
        PauseMenuWidgetSimulation widget = UnityEngine.Object.FindObjectOfType<PauseMenuWidgetSimulation>();
        Assert.True(widget.IsActive());
        Assert.Equal(PauseMenuWidgetSimulation.MenuType.TestMode, widget.menuType);
        Assert.True(lobbyButton.activeSelf);
        Assert.Equal(1, opened);
        Assert.Equal(ShortCutMode.OnlyEsc, router.GetShortCutMode());

        // Remembers the count, so the index below is the first event the click posts.
        int posted = EventManager.Instance.PostedEvents.Count;
        main.Get<IPauseMenuController>().Clicked(ButtonType.Cancel);
        Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
        Assert.False(widget.IsActive());
        Assert.False(lobbyButton.activeSelf);
        Assert.Equal(ShortCutMode.AllShortCuts, router.GetShortCutMode());
        // Resuming plays the button select sound.
        Assert.Equal("UIButtonSelect", EventManager.Instance.PostedEvents[posted]);
        // Resume leaves the simulation running; only Confirm ends it.
        Assert.True(GameFlags.IsSimulation);
    }

    [Fact]
    public void TogglingAnOpenScreenClosesItAndOpeningAnotherClosesTheCurrent()
    {
        Main main = MainContext.Start();
        ScreenRouter router = main.Get<ScreenRouter>();
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
        // A second toggle of the screen already open closes it.
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
        Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
        Assert.False(main.Get<PauseMenuController2>().IsOpen());

        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Show);
        // Showing another screen closes the pause menu first.
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.BuyPremium, GuiInputType.Show);
        Assert.False(main.Get<PauseMenuController2>().IsOpen());
        Assert.Equal(GuiScreens.BuyPremium, router.GetCurrentScreen());
    }

    [Fact]
    public void ConfirmAbortsTheTestRunBackToTheWorkshopAndBlocksShortcuts()
    {
        Main main = StartInSimulation();
        ScreenRouter router = main.Get<ScreenRouter>();
        List<bool> worlds = new List<bool>();
        // Only this test's task (the hint tracker's would run first, a frame each).
        main.Get<IDispatchWorldSwitching>().OnWorldIsSwitching.Clear();
        main.Get<IDispatchWorldSwitching>().OnWorldIsSwitching.Add(Record(worlds));
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);

        // Confirm closes the menu and blocks the keyboard until the switch has run.
        main.Get<IPauseMenuController>().Clicked(ButtonType.Confirm);
        Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
        Assert.Equal(ShortCutMode.NoKeyboardInputAllowed, router.GetShortCutMode());
        // The switch runs on the next frame, not inside the click.
        FrameLoop.RunFrame();
        Assert.False(GameFlags.IsSimulation);
        // The switching tasks of the simulation ran once, in the workshop.
        Assert.Equal(new[] { false }, worlds);
        Assert.Empty(main.Get<IDispatchWorldSwitching>().OnWorldIsSwitching);
    }

    [Fact]
    public void TeleportRestartsTheRunAndLocksFurtherTeleportsForTwoAndAHalfSeconds()
    {
        Main main = StartInSimulation();
        ScreenRouter router = main.Get<ScreenRouter>();
        IPauseMenuController pause = main.Get<IPauseMenuController>();
        WorldSwitcher switcher = main.Get<WorldSwitcher>();
        List<bool> worlds = new List<bool>();
        Action teleport = () =>
        {
            // Each press adds a task; it runs only if the press is allowed to switch.
            switcher.OnWorldIsSwitching.Add(Record(worlds));
            router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
            pause.Clicked(ButtonType.Teleport);
            Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
            FrameLoop.RunFrame();
        };

        // Drops the hint tracker's tasks, so only this test's tasks are recorded.
        switcher.OnWorldIsSwitching.Clear();
        teleport();
        // A teleport restarts the run inside the simulation, so the task sees the flag still set.
        Assert.Equal(new[] { true }, worlds);

        // Counting the frame inside each teleport, this press comes 120 frames after the first and
        // still falls inside the lock.
        FrameLoop.Run(119);
        teleport();
        Assert.Single(worlds);

        // The second press holds the lock 2.5 s from when it was made.
        FrameLoop.Run(122);
        // A refused press leaves its task unrun in the list; clearing it keeps that task out of
        // the record when a later press switches.
        switcher.OnWorldIsSwitching.Clear();
        // 123 frames after the second press: still locked.
        teleport();
        Assert.Single(worlds);

        // 131 frames after the second press the lock has passed and the switch runs.
        FrameLoop.Run(130);
        switcher.OnWorldIsSwitching.Clear();
        teleport();
        Assert.Equal(new[] { true, true }, worlds);
    }

    [Fact]
    public void PremiumScreenOpensItsViewAndTellsItsListenersEachTime()
    {
        Main main = MainContext.Start();
        ScreenRouter router = main.Get<ScreenRouter>();
        PremiumScreenComponent premium = main.Get<PremiumScreenComponent>();
        bool openWhenTold = false;
        int shown = 0;
        // Records whether the view was already open when the listener was called.
        premium.AddShownListener(() => { shown++; openWhenTold = premium.IsOpen(); });

        router.CloseCurrentScreenAndSwitchTo(GuiScreens.BuyPremium, GuiInputType.Toggle);
        Assert.True(openWhenTold);
        Assert.Equal(ShortCutMode.OnlyGUINoSwitching, router.GetShortCutMode());
        // Toggling to no screen closes the premium view.
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.None, GuiInputType.Toggle);
        Assert.False(premium.view.IsActive());
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.BuyPremium, GuiInputType.Show);
        // Both the toggle and the show count as a showing.
        Assert.Equal(2, shown);
    }

    [Fact]
    public void ModeStatusViewDisablesTheButtonsAndShowsTheReasonOfARegisteredState()
    {
        UIButton[] buttons = { new GameObject("a").AddComponent<UIButton>(), new GameObject("b").AddComponent<UIButton>() };
        GameObject overlay = new GameObject("disabled");
        UILabel reason = new GameObject("reason").AddComponent<UILabel>();
        // Only "cpu_low" has a translation.
        Localization.Set(Localization.language, new Dictionary<string, string> { { "cpu_low", "Not enough CPU" } });
        GameModeStatusView view = new GameModeStatusView(buttons, overlay, reason);
        view.AddStateMessage(GameModeAvailabilityState.MegabotCpuTooLow, "cpu_low");
        view.AddStateMessage(GameModeAvailabilityState.RankingTooLowLocked, "rank_low");

        view.Refresh(GameModeAvailabilityState.MegabotCpuTooLow);
        Assert.All(buttons, b => Assert.False(b.isEnabled));
        Assert.All(buttons, b => Assert.Equal(UIButtonColor.State.Disabled, b.state));
        Assert.True(overlay.activeSelf);
        Assert.Equal("Not enough CPU", reason.text);
        view.Refresh(GameModeAvailabilityState.RankingTooLowLocked);
        // A key with no translation is shown as the key itself.
        Assert.Equal("rank_low", reason.text);

        view.Refresh(GameModeAvailabilityState.Enabled);
        Assert.All(buttons, b => Assert.True(b.isEnabled));
        Assert.All(buttons, b => Assert.Equal(UIButtonColor.State.Normal, b.state));
        Assert.False(overlay.activeSelf);
        // A state can be given a message only once.
        Assert.Throws<ArgumentException>(() => view.AddStateMessage(GameModeAvailabilityState.MegabotCpuTooLow, "other"));
        // Localization is shared, so the table is emptied for the other tests.
        Localization.Set(Localization.language, new Dictionary<string, string>());
    }

    sealed class Popup : Toggleable
    {
        /// <summary>
        /// Records the calls in the order they arrive.
        /// </summary>
        public readonly List<string> calls = new List<string>();
        public void xml() { calls.Add("on"); }
        public void xmn() { calls.Add("off"); }
    }

    [Fact]
    public void ToggleSwitchesItsPresenterAndTracksWhetherItIsOn()
    {
        Popup popup = new Popup();
        ToggleBase toggle = new ToggleBehaviour(popup);
        // Activating returns None and turns the toggle on.
        Assert.Equal(ActivationResult.None, toggle.Activate());
        Assert.True(toggle.IsEnabled());
        // Deactivating reports true and turns it off.
        Assert.True(toggle.Deactivate());
        Assert.False(toggle.IsEnabled());
        Assert.Equal(new[] { "on", "off" }, popup.calls);
    }

    static Main StartWithReply(string type, params object[] fields)
    {
        // The reply is read while Main starts, so it must be queued first.
        PlayerIOServer.Reset();
        PlayerIOServer.Answer(type, Message.Create(type, fields));
        return MainContext.Start();
    }

    static Main StartConnected()
    {
        Main main = MainContext.Start();
        PhotonServer.Reset();
        // Queues the answer to the join operation the connect sends.
        PhotonServer.Answer(OperationCode.JoinGame, new OperationResponse());
        NetworkConnector.GetInstance().Connect(peer => { }, e => throw e);
        // Two frames let the connect and its join answer complete before the caller uses the
        // connection.
        FrameLoop.Run(2);
        return main;
    }

    static string[] Labels(Component panel)
    {
        // Includes labels on inactive children, so hidden labels still show as empty text.
        return panel.GetComponentsInChildren<UILabel>(true).Select(label => label.text).ToArray();
    }

    [Fact]
    public void LeagueScreenShowsTheLeagueDataOfTheServerReplyAndLaterChanges()
    {
        Main main = StartWithReply("GetLeagueData", 4u, 12u, true);
        ScreenRouter router = main.Get<ScreenRouter>();
        // The reply arrived during start, so the controller is ready before the screen opens.
        Assert.True(main.Get<LeagueScreenController>().IsReady());

        router.CloseCurrentScreenAndSwitchTo(GuiScreens.LeagueScreen, GuiInputType.Toggle);
        LeagueScreen screen = UnityEngine.Object.FindObjectOfType<LeagueScreen>();
        // The two numbers of the reply fill the first two labels; the third stays empty and its
        // object hidden.
        Assert.Equal(new[] { "4", "12", "" }, Labels(screen));
        Assert.False(screen.transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal(ShortCutMode.OnlyGUINoSwitching, router.GetShortCutMode());

        // A change after opening updates the open screen.
        main.Get<LeagueChangeNotifier>().PlayerStarsChanged(13);
        Assert.Equal("13", Labels(screen)[1]);
        // Toggling the open screen again closes it.
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.LeagueScreen, GuiInputType.Toggle);
        Assert.False(screen.IsActive());
    }

    [Fact]
    public void WithoutAReplyTheLeagueScreenStaysNotReadyAndShowsOnlyChanges()
    {
        PlayerIOServer.Reset();
        Main main = MainContext.Start();
        // With no reply the controller is not ready, but change notifications still fill the
        // labels.
        Assert.False(main.Get<LeagueScreenController>().IsReady());
        main.Get<LeagueChangeNotifier>().PlayerLeagueChanged(2);
        main.Get<ScreenRouter>().CloseCurrentScreenAndSwitchTo(GuiScreens.LeagueScreen, GuiInputType.Show);
        Assert.Equal(new[] { "2", "", "" }, Labels(UnityEngine.Object.FindObjectOfType<LeagueScreen>()));
    }

    [Fact]
    public void ErrorDialogueShowsTheCodesTextsBlocksShortcutsAndItsOkLeavesTheLobby()
    {
        Main main = StartConnected();
        ScreenRouter router = main.Get<ScreenRouter>();
        // Keys are the error code followed by "_header" and "_body".
        Localization.Set(Localization.language, new Dictionary<string, string> { { "7_header", "Lost" }, { "7_body", "The connection was lost" } });
        main.Get<CommandBuilder>().Build<ShowErrorDialogueCommand>().WithDialogueFactory(main.Get<IGameObjectFactory>())
            .Inject(new ErrorContext(7)).Execute();

        GenericErrorDialogue dialogue = UnityEngine.Object.FindObjectOfType<GenericErrorDialogue>();
        Assert.Equal(new[] { "Lost", "The connection was lost", StringDecoder.GetString(-1602810691) }, Labels(dialogue));
        Assert.Equal(ShortCutMode.NoKeyboardInputAllowed, router.GetShortCutMode());

        // OK disconnects, destroys the dialogue and lets the shortcuts through again.
        dialogue.OnOkClicked();
        Assert.False(NetworkConnector.GetInstance().GetConnection().IsConnected());
        // Unity's equality makes a destroyed object equal null.
        Assert.True(dialogue == null);
        Assert.Equal(ShortCutMode.AllShortCuts, router.GetShortCutMode());
        Localization.Set(Localization.language, new Dictionary<string, string>());
    }

    [Fact]
    public void StartupErrorShowsTheDialogueOverTheLoadingScreenAndItsOkRestartsTheGame()
    {
        Main main = StartWithReply("GetStartupMessage", "Servers are down");
        GenericErrorDialogue dialogue = UnityEngine.Object.FindObjectOfType<GenericErrorDialogue>();
        Assert.Equal(new[] { StringDecoder.GetString(-1602774467), "Servers are down", StringDecoder.GetString(-1602811865) }, Labels(dialogue));
        // The dialogue appears with the loading screen still present.
        Assert.NotNull(GameObject.Find("LoadingScreen"));
        Assert.True(StartupErrorHandler.IsReady());

        dialogue.OnOkClicked();
        // OK destroys Main and the dialogue; a new Main is started in their place.
        Assert.True(main == null && dialogue == null);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Main>());
    }

    [Fact]
    public void AnErrorTheLobbyPushesOpensADialogueUntilTheSessionCloses()
    {
        Main main = StartConnected();
        // Parameter 1 of the pushed event becomes the dialogue's body.
        EventData error = new EventData { Code = 6, Parameters = { { 1, "Kicked" } } };
        PhotonServer.Push(MainContext.LobbyServer, error);
        FrameLoop.RunFrame();
        Assert.Equal("Kicked", Labels(UnityEngine.Object.FindObjectOfType<GenericErrorDialogue>())[1]);

        // Once Main is gone, a second push opens no second dialogue; the first one is still there.
        UnityEngine.Object.Destroy(main.gameObject);
        PhotonServer.Push(MainContext.LobbyServer, error);
        FrameLoop.RunFrame();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GenericErrorDialogue>());
    }

    [Fact]
    public void ModeCheckerReportsCpuTooLowOnlyForTheMegabotPreferenceWithoutTheSessionFlag()
    {
        Main main = MainContext.Start();
        GameModeAvailabilityChecker2 checker = main.Get<GameModeAvailabilityChecker2>();
        Assert.Equal(GameModeAvailabilityState.Enabled, checker.GetAvailability());

        // Nothing in this part loads the preferences and session flags yet.
        Set(main.Get<Preferences>(), "_ksb");
        Assert.Equal(GameModeAvailabilityState.MegabotCpuTooLow, checker.GetAvailability());
        // The session flag overrides the preference and the modes are enabled again.
        Set(main.Get<SessionStore>(), "_secondFlag");
        Assert.Equal(GameModeAvailabilityState.Enabled, checker.GetAvailability());
    }

    // The reason a mode of the picker gives for being closed; null while it is open.
    static string Reason(GameObject picker, int mode)
    {
        // The mode's first child holds its button; the second shows the reason it is closed.
        Transform modeObject = picker.transform.GetChild(mode);
        // The reason is visible exactly when the button is disabled.
        Assert.Equal(!modeObject.GetChild(1).gameObject.activeSelf, modeObject.GetChild(0).GetComponent<UIButton>().isEnabled);
        return modeObject.GetChild(1).gameObject.activeSelf ? modeObject.GetChild(1).GetComponent<UILabel>().text : null;
    }

    [Fact]
    public void TheModePickerShowsEachModesAvailabilityFromItsChecker()
    {
        // A megabot whose current garage slot is of tier 2.
        Main main = GarageTests.Start();
        // Marks the preference that makes the checker report megabot CPU too low.
        Set(main.Get<Preferences>(), "_ksb");
        GameObject picker = null;
        List<string> whileShowing = new List<string>();
        // Runs while the screen is being shown, before the checkers have answered.
        main.Get<EnterPlanetDialogueScreen>().AddShowCallback(() =>
        {
            picker = GameObject.Find("EnterPlanetDialogue");
            for (int mode = 0; mode < 4; mode++)
                whileShowing.Add(Reason(picker, mode));
        });

        main.Get<IScreenRouter>().CloseCurrentScreenAndSwitchTo(GuiScreens.EnterPlanetDialogue, GuiInputType.Show);

        // Every mode shows locked until its checker answers: battle online keeps megabots out,
        // classic opens at ranking 1, pit at 2, ranked at 3.
        Assert.Equal(new[] { "MegabotCpuTooLow", "RankingTooLowLocked", "RankingTooLowLocked", "RankingTooLowLocked" }, whileShowing);
        // Once the checkers answer, the battle mode gives a different reason and classic and pit
        // open.
        Assert.Equal(new[] { "MegabotNotAllowed", null, null, "RankingTooLowLocked" }, Enumerable.Range(0, 4).Select(mode => Reason(picker, mode)));
        Assert.Equal(GuiScreens.EnterPlanetDialogue, main.Get<IScreenRouter>().GetCurrentScreen());
    }

    static void Set(object target, string flag)
    {
        // If the field is renamed, GetField returns null and the test fails with a
        // NullReferenceException.
        target.GetType().GetField(flag, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, true);
    }

    // Main with the client on the game server and its player known: the battle's pause menu is
    // the router's.
    static Main InBattle()
    {
        GameServer.Reset();
        Main main = MainContext.Start();
        main.Get<INetworkConnectionClient>().Connect("localhost", 25000);
        // Id 3 is the player killed below.
        main.Get<GameplayRules>().SetLocalPlayerId(3);
        return main;
    }

    [Fact]
    public void BattlePauseOpensInPitModeOnlyWhileTheGameRunsForALivePlayerAndResumeClosesIt()
    {
        Main main = InBattle();
        ScreenRouter router = main.Get<ScreenRouter>();
        PauseMenuController pause = main.Get<PauseMenuController>();
        Func<bool> widgetShown = () => GameObject.Find("BattlePauseMenu") != null;
        int opened = 0;
        // The counts below show this listener fires on opening: the resume click leaves it at 1.
        pause.AddCloseListener(() => opened++);

        // Before the round starts the menu does not open.
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
        Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
        Assert.False(widgetShown());

        // A round start lets the menu open.
        GameServer.Send("ReceiveEventFromServer", (int)NetworkEvents.NetworkEvent.RoundStart, Convert.ToBase64String(new ElementMessage(0f).Serialize()));
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
        Assert.Equal(GuiScreens.PauseMenu, router.GetCurrentScreen());
        Assert.Equal(PauseMenuWidgetSimulation.MenuType.PitMode, GameObject.Find("BattlePauseMenu").GetComponent<PauseMenuWidgetSimulation>().menuType);
        Assert.Equal(1, opened);
        Assert.Equal(ShortCutMode.OnlyEsc, router.GetShortCutMode());
        // The return-to-lobby button stays hidden in battle.
        Assert.False(main.Get<ReturnToLobbyButtonController>().gameObject.activeSelf);

        // Remembers the count, so the index below is the first event the click posts.
        int posted = EventManager.Instance.PostedEvents.Count;
        pause.Clicked(ButtonType.Cancel);
        Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
        Assert.False(widgetShown());
        Assert.Equal("UIButtonSelect", EventManager.Instance.PostedEvents[posted]);

        // A dead player's pause menu does not open, and the open screen stays open.
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.BattleStatsScreen, GuiInputType.Show);
        // Kills the local player, id 3.
        main.Get<GameRules>().aefe(TargetType.Player, 3);
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
        Assert.Equal(GuiScreens.BattleStatsScreen, router.GetCurrentScreen());
        Assert.False(widgetShown());
        // The refused opening did not call the listener.
        Assert.Equal(1, opened);
    }

    [Fact]
    public void BattleQuitDisconnectsClosesAndTellsTheQuitSignalWhileALostConnectionIsReported()
    {
        Main main = InBattle();
        ScreenRouter router = main.Get<ScreenRouter>();
        Func<bool> widgetShown = () => GameObject.Find("BattlePauseMenu") != null;
        int quits = 0;
        main.Get<GameObservable>().Notify += () => quits++;
        main.Get<IStateService>().elr();
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
        // Kept to tell whether a lost connection gets reported.
        ServiceBehaviour shown = ErrorWindow.Shown;

        main.Get<PauseMenuController>().Clicked(ButtonType.Confirm);
        // Confirm disconnects from the game server.
        Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
        Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
        Assert.False(widgetShown());
        Assert.Equal(1, quits);
        // The player's own exit is no lost connection.
        Assert.Same(shown, ErrorWindow.Shown);

        // Off the game server the test-mode pause menu is the router's again.
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
        Assert.True(main.Get<PauseMenuController2>().IsOpen());
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.None, GuiInputType.Toggle);

        // A dropped connection closes the open battle pause menu and is reported.
        main.Get<INetworkConnectionClient>().Connect("localhost", 25000);
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
        // The drop happens with the battle pause menu open.
        GameServer.DropClient();
        Assert.NotSame(shown, ErrorWindow.Shown);
        Assert.False(widgetShown());
        Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
        // A dropped connection is not counted as a quit.
        Assert.Equal(1, quits);
    }

    [Fact]
    public void BattleTeleportAsksForAHomeBaseSpawnPointAndLocksFurtherTeleportsForTwoAndAHalfSeconds()
    {
        Main main = InBattle();
        // A spawn point for the data center "ann" on a machine with the mega module.
        main.Get<SpawnPointDirectory>().Register("ann", new MachineContext { Info = new MachineInfo { hasMegaModule = true } });
        SessionContext.GetInstance().SetDataCenter("ann");
        main.Get<IStateService>().elr();
        ScreenRouter router = main.Get<ScreenRouter>();
        Func<int> teleport = () =>
        {
            router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
            main.Get<PauseMenuController>().Clicked(ButtonType.Teleport);
            Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
            // Counts every spawn request received so far, so an unchanged count means the press
            // was refused.
            return GameServer.Received.Count(c => c.Method == "ReceiveEventFromClient" && (int)c.Args[0] == (int)NetworkEvents.NetworkEvent.RequestSpawnPoint);
        };

        Assert.Equal(1, teleport());
        // The request carries the data center and the mega module flag.
        Assert.Equal(new SpawnPointRequestData("ann", true).Serialize(), Convert.FromBase64String((string)GameServer.Received.Last().Args[2]));
        // 120 frames after the first press: still locked.
        FrameLoop.Run(120);
        Assert.Equal(1, teleport());
        // The second press holds the lock 2.5 s from when it was made.
        FrameLoop.Run(122);
        Assert.Equal(1, teleport());
        // 130 frames after the second press the lock has passed.
        FrameLoop.Run(130);
        Assert.Equal(2, teleport());
    }
}
