using System;
using System.Collections;
using System.Collections.Generic;
using Fabric;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    static IEnumerator Record(List<bool> worlds)
    {
        worlds.Add(GameFlags.IsSimulation);
        yield return null;
    }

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
        pause.AddOnPauseOpened(() => opened++);

        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
        Assert.Equal(GuiScreens.PauseMenu, router.GetCurrentScreen());
        PauseMenuWidgetSimulation widget = UnityEngine.Object.FindObjectOfType<PauseMenuWidgetSimulation>();
        Assert.True(widget.IsActive());
        Assert.Equal(PauseMenuWidgetSimulation.MenuType.TestMode, widget.menuType);
        Assert.True(lobbyButton.activeSelf);
        Assert.Equal(1, opened);
        Assert.Equal(ShortCutMode.OnlyEsc, router.GetShortCutMode());

        int posted = EventManager.Instance.PostedEvents.Count;
        main.Get<IPauseMenuController>().Clicked(ButtonType.Cancel);
        Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
        Assert.False(widget.IsActive());
        Assert.False(lobbyButton.activeSelf);
        Assert.Equal(ShortCutMode.AllShortCuts, router.GetShortCutMode());
        Assert.Equal("UIButtonSelect", EventManager.Instance.PostedEvents[posted]);
        Assert.True(GameFlags.IsSimulation);
    }

    [Fact]
    public void TogglingAnOpenScreenClosesItAndOpeningAnotherClosesTheCurrent()
    {
        Main main = MainContext.Start();
        ScreenRouter router = main.Get<ScreenRouter>();
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
        Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
        Assert.False(main.Get<PauseMenuController2>().IsOpen());

        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Show);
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
        main.Get<IDispatchWorldSwitching>().OnWorldIsSwitching.Add(Record(worlds));
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);

        main.Get<IPauseMenuController>().Clicked(ButtonType.Confirm);
        Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
        Assert.Equal(ShortCutMode.NoKeyboardInputAllowed, router.GetShortCutMode());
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
            switcher.OnWorldIsSwitching.Add(Record(worlds));
            router.CloseCurrentScreenAndSwitchTo(GuiScreens.PauseMenu, GuiInputType.Toggle);
            pause.Clicked(ButtonType.Teleport);
            Assert.Equal(GuiScreens.None, router.GetCurrentScreen());
            FrameLoop.RunFrame();
        };

        teleport();
        Assert.Equal(new[] { true }, worlds);

        FrameLoop.Run(119);
        teleport();
        Assert.Single(worlds);

        // The second press holds the lock 2.5 s from when it was made.
        FrameLoop.Run(122);
        switcher.OnWorldIsSwitching.Clear();
        teleport();
        Assert.Single(worlds);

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
        premium.AddShownListener(() => { shown++; openWhenTold = premium.IsOpen(); });

        router.CloseCurrentScreenAndSwitchTo(GuiScreens.BuyPremium, GuiInputType.Toggle);
        Assert.True(openWhenTold);
        Assert.Equal(ShortCutMode.OnlyGUINoSwitching, router.GetShortCutMode());
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.None, GuiInputType.Toggle);
        Assert.False(premium.view.IsActive());
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.BuyPremium, GuiInputType.Show);
        Assert.Equal(2, shown);
    }

    [Fact]
    public void ModeStatusViewDisablesTheButtonsAndShowsTheReasonOfARegisteredState()
    {
        UIButton[] buttons = { new GameObject("a").AddComponent<UIButton>(), new GameObject("b").AddComponent<UIButton>() };
        GameObject overlay = new GameObject("disabled");
        UILabel reason = new GameObject("reason").AddComponent<UILabel>();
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
        Assert.Equal("rank_low", reason.text);

        view.Refresh(GameModeAvailabilityState.Enabled);
        Assert.All(buttons, b => Assert.True(b.isEnabled));
        Assert.All(buttons, b => Assert.Equal(UIButtonColor.State.Normal, b.state));
        Assert.False(overlay.activeSelf);
        Assert.Throws<ArgumentException>(() => view.AddStateMessage(GameModeAvailabilityState.MegabotCpuTooLow, "other"));
        Localization.Set(Localization.language, new Dictionary<string, string>());
    }

    sealed class Popup : Toggleable
    {
        public readonly List<string> calls = new List<string>();
        public void xml() { calls.Add("on"); }
        public void xmn() { calls.Add("off"); }
    }

    [Fact]
    public void ToggleSwitchesItsPresenterAndTracksWhetherItIsOn()
    {
        Popup popup = new Popup();
        ToggleBase toggle = new ToggleBehaviour(popup);
        Assert.Equal(ActivationResult.None, toggle.Activate());
        Assert.True(toggle.IsEnabled());
        Assert.True(toggle.Deactivate());
        Assert.False(toggle.IsEnabled());
        Assert.Equal(new[] { "on", "off" }, popup.calls);
    }
}
