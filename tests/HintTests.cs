using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using Xunit;

public class HintTests
{
    // The input actions the input engine reads, each named after its axis.
    // The fire button keeps the id the weapon tests give it.
    static readonly string[] Actions = { "HORIZONTAL", "JUMP", "MULTIPLIER_AND_TOGGLE_CURSOR", InputEngine.MouseWheelAction, WeaponManager.Fire1Action, "CROUCH", "MOUSE_X" };

    static Main Start()
    {
        GameFlags.IsSimulation = false;
        for (int i = 0; i < Actions.Length; i++)
        {
            if (ReInput.mapping.GetAction(Actions[i]) == null)
                ReInput.mapping.AddAction(new InputAction(Actions[i] == WeaponManager.Fire1Action ? 90 : 200 + i, Actions[i], 0));
        }
        Release();
        return MainContext.Start();
    }

    static void Hold(string action, float value)
    {
        ReInput.players.GetPlayer(0).SetAxis(ReInput.mapping.GetActionId(action), value);
    }

    static void Release()
    {
        foreach (string action in Actions)
            Hold(action, 0f);
    }

    // What the hints still listed ask the player for.
    static List<HintType> Pending(Main main)
    {
        return main.Get<HintManager>().HintList.Select(h => h.DisplayUntilEvent).ToList();
    }

    [Fact]
    public void InputAndCubeEventsBecomeHints()
    {
        Main main = Start();
        Assert.All(main.Get<HintManager>().HintList, h => Assert.True(h.IsActive));

        // Moving ends the character and machine move hints; the wheel turned back rotates a cube.
        Hold("HORIZONTAL", 1f);
        Hold(InputEngine.MouseWheelAction, -1f);
        FrameLoop.Run(1);
        Release();
        SlotCatalog garage = main.Get<SlotCatalog>();
        garage.PlaceCube(new CubeTypeID(1), new Byte3(1, 0, 1), 0);
        garage.DeleteCube(new Byte3(1, 0, 1));

        List<HintType> pending = Pending(main);
        Assert.DoesNotContain(HintType.CharacterMove, pending);
        Assert.DoesNotContain(HintType.MachineMove, pending);
        Assert.DoesNotContain(HintType.RotateCube, pending);
        Assert.DoesNotContain(HintType.PlaceAnyCube, pending);
        Assert.DoesNotContain(HintType.DeleteAnyCube, pending);
        Assert.Contains(HintType.CharacterJump, pending);
        Assert.Empty(FrameLoop.Exceptions);
    }

    [Fact]
    public void OnceTheCursorHintIsDoneTheTrackerStillHearsTheMovementHints()
    {
        Main main = Start();
        Hold("MULTIPLIER_AND_TOGGLE_CURSOR", 1f);
        FrameLoop.Run(1);
        Release();
        Assert.DoesNotContain(HintType.ShowCursorInBuildMode, Pending(main));

        Hold("JUMP", 1f);
        Hold(InputEngine.MouseWheelAction, 1f);
        FrameLoop.Run(1);
        Release();
        Assert.DoesNotContain(HintType.CharacterJump, Pending(main));
        Assert.DoesNotContain(HintType.RotateCube, Pending(main));
    }

    [Fact]
    public void OnceTheMovementHintsAreDoneTheTrackerStillHearsTheCursorHint()
    {
        Main main = Start();
        foreach (string action in new[] { "HORIZONTAL", "JUMP", "CROUCH", "MOUSE_X", InputEngine.MouseWheelAction })
            Hold(action, 1f);
        FrameLoop.Run(1);
        Release();
        Hold("MULTIPLIER_AND_TOGGLE_CURSOR", 1f);
        FrameLoop.Run(1);
        Release();
        Assert.DoesNotContain(HintType.ShowCursorInBuildMode, Pending(main));
    }

    [Fact]
    public void OnlyACubeThatTurnsEndsTheRotatableSelectionHint()
    {
        Main main = Start();
        CubeSelectorController selector = main.Get<CubeSelectorController>();
        selector.SelectCube(new CubeTypeID(2));
        List<HintType> pending = Pending(main);
        Assert.DoesNotContain(HintType.SelectACube, pending);
        Assert.DoesNotContain(HintType.SelectRotateableCube, pending);
        Assert.Contains(HintType.SelectNonRotateableCube, pending);

        selector.SelectCube(new CubeTypeID(1));
        Assert.DoesNotContain(HintType.SelectNonRotateableCube, Pending(main));
    }

    [Fact]
    public void OpeningGarageScreensAndTheTopBarMakeHintsAndClosingTheLastScreenEntersBuildMode()
    {
        Main main = Start();
        IScreenRouter router = main.Get<IScreenRouter>();
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.Depot, GuiInputType.Show);
        router.CloseCurrentScreenAndSwitchTo(GuiScreens.Garage, GuiInputType.Show);
        Assert.True(main.Get<Mothership.GarageView>().gameObject.activeSelf);
        main.Get<TopBarController>().Open();
        List<HintType> pending = Pending(main);
        Assert.DoesNotContain(HintType.OpenDepot, pending);
        Assert.DoesNotContain(HintType.OpenGarage, pending);
        Assert.DoesNotContain(HintType.OpenTopBar, pending);
        Assert.Contains(HintType.CloseTopBar, pending);
        Assert.Contains(HintType.EnterBuildMode, pending);
        // No store runs: a purchase stays unpaid.
        Assert.Contains(HintType.PurchaseCube, pending);

        router.CloseCurrentScreenAndSwitchTo(GuiScreens.None, GuiInputType.Show);
        Assert.DoesNotContain(HintType.EnterBuildMode, Pending(main));
    }

    [Fact]
    public void TheFirstWorldSwitchCountsOnlyForTheWorldItEnters()
    {
        Main main = Start();
        main.Get<WorldSwitcher>().SwitchWorld(true);
        FrameLoop.Run(2);
        GameFlags.IsSimulation = false;
        List<HintType> pending = Pending(main);
        Assert.DoesNotContain(HintType.EnterSimulation, pending);
        Assert.Contains(HintType.ReturnToWorkshop, pending);
    }

    [Fact]
    public void OnlyTheLocalPlayersShotEndsTheShootHint()
    {
        GameServer.Reset();
        ImpactContext.xpx().Clear();
        PlayerIOClient.PlayerIOServer.Reset();
        PlayerIOClient.PlayerIOServer.Answer("GetColorPalette", PlayerIOClient.Message.Create("GetColorPalette", 1u, 1f, 0f, 0f, 0f));
        Main main = Start();
        main.Get<INetworkConnectionClient>().Connect("localhost", 25000);
        main.Get<GameplayRules>().SetLocalPlayerId(1);

        // A plasma launcher in front of a chassis cube, started in the battle as the local
        // player's machine.
        BattleContext.SpawnMine(main, new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 6, 0, 0, 0, 0, 0, 1, 0 }, new Vector3(0f, 0.25f, 0f));

        main.Get<HintTrackerComponent>().OnShootWeapon(2);
        Assert.Contains(HintType.ShootWeapon, Pending(main));

        Hold(WeaponManager.Fire1Action, 1f);
        FrameLoop.Run(3);
        Release();
        Assert.DoesNotContain(HintType.ShootWeapon, Pending(main));
        Assert.Empty(FrameLoop.Exceptions);
    }
}
