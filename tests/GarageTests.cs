using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using Mothership;
using Svelto.ES.Legacy;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class GarageTests
{
    static readonly CubeTypeID Cube = new CubeTypeID(1);
    static readonly CubeTypeID Wheel = new CubeTypeID(3);
    static readonly CubeTypeID Laser = new CubeTypeID(4);

    /// <summary>
    /// Starts Main with a lobby that lets the client in and lists slots 1 "Tank" and 2 "Hover", the
    /// server's current one being 1 until a selection changes it; then shows the garage.
    /// </summary>
    internal static Main Start()
    {
        Main main = MainContext.Start();
        PhotonServer.Reset();
        PhotonServer.Answer(OperationCode.JoinGame, new OperationResponse());
        int current = 1;
        PhotonServer.Answer(44, request => { current = (int)request.Parameters[48]; return new OperationResponse(); });
        PhotonServer.Answer(40, request => new OperationResponse
        {
            Parameters = { { 44, new Dictionary<int, Hashtable> { { 1, Slot("Tank", 1) }, { 2, Slot("Hover", 3) } } }, { 43, current } }
        });
        main.Get<GarageView>().gameObject.SetActive(true);
        FrameLoop.Run(2);
        return main;
    }

    static Hashtable Slot(string name, int roboClass)
    {
        return new Hashtable
        {
            { "Name", name }, { "RobotTier", 2 }, { "NumberCubes", 12 }, { "CanBeRewarded", true }, { "CRFId", 5 }, { "HasBeenRated", false },
            { "SunkCubes", new Dictionary<string, int> { { "ff", 3 } } }, { "RoboClass", roboClass }, { "LeagueSlotIdHigh", 7L }, { "LeagueSlotIdLow", 9L },
            { "ThumbnailVersion", 4 }, { "RobotSynergyScore", 0.5 }
        };
    }

    static int SentCount(byte code) { return PhotonServer.Received.Count(r => r.OperationCode == code); }

    static OperationRequest Sent(byte code) { return PhotonServer.Received.Last(r => r.OperationCode == code); }

    [Fact]
    public void ShownGarageLoadsItsSlotsAndTheServersCurrentSlotBecomesCurrent()
    {
        Main main = Start();

        Assert.Equal(new uint[] { 1, 2 }, GameState.adlo.Keys.OrderBy(k => k));
        Assert.Equal("Hover", GameState.adlo[2].name);
        Assert.Equal((RobotClass)3, GameState.adlo[2].roboclass);
        Assert.Equal(9u, GameState.adlo[2].uniqueId.low);
        Assert.Equal(1u, main.Get<GarageModel>().dvt());
        Assert.False(main.Get<GarageModel>().dvz());
    }

    [Fact]
    public void SelectingASlotMakesItCurrentOnTheServerAndSwapsTheMachineInTheGarage()
    {
        Main main = Start();
        GarageSlotController slots = main.Get<GarageView>().garageSlotEdit;
        SlotCatalog machine = main.Get<SlotCatalog>();
        HashSet<CubeEntity> cubes = main.Get<CubeEventBus>().GetReplacementBlocks();
        List<uint> loaded = new List<uint>();
        main.Get<aev>().mvb(loaded.Add);
        machine.PlaceCube(Cube, new Byte3(1, 0, 1), 0);
        machine.PlaceCube(Laser, new Byte3(1, 1, 1), 5);

        slots.SelectSlot(2);
        Assert.Equal(2u, main.Get<GarageModel>().dvt());
        Assert.Empty(cubes);
        Assert.Equal(new[] { 2u }, loaded);
        // The slot list reloads; until it is in, no other slot can be chosen.
        Assert.True(main.Get<GarageModel>().dvz());
        slots.SelectSlot(1);
        Assert.Equal(2u, main.Get<GarageModel>().dvt());
        FrameLoop.Run(2);
        Assert.Equal(2, Sent(44).Parameters[48]);
        Assert.Equal(new[] { 2u }, GameState.adln);
        Assert.Equal(2, SentCount(40));
        Assert.Equal(2u, main.Get<GarageModel>().dvt());

        // Back on the first slot, its machine is in the garage again.
        slots.SelectSlot(1);
        Assert.Equal(new[] { 2u, 1u }, loaded);
        Assert.Equal(2, cubes.Count);
        Assert.Contains(cubes, c => c.GetCubeData().cubeType.Equals(Laser) && c.aazz == 5);
        FrameLoop.Run(2);

        // The current slot again: nothing happens.
        slots.SelectSlot(1);
        FrameLoop.Run(2);
        Assert.Equal(2, SentCount(44));
        Assert.Equal(2, loaded.Count);
    }

    [Fact]
    public void RenamingSendsTheNameAndRenamesTheSlotOnceTheServerReplies()
    {
        Main main = Start();
        PhotonServer.Answer(46, new OperationResponse());
        GarageSlotController slots = main.Get<GarageView>().garageSlotEdit;

        slots.RenameSlot("Walker");
        Assert.Equal("Tank", GameState.adlo[1].name);
        FrameLoop.Run(2);
        Assert.Equal(1, Sent(46).Parameters[45]);
        Assert.Equal("Walker", Sent(46).Parameters[42]);
        Assert.Equal("Walker", GameState.adlo[1].name);

        // A blank name or the slot's own name is not sent.
        slots.RenameSlot(" ");
        slots.RenameSlot("Walker");
        FrameLoop.Run(2);
        Assert.Equal(1, SentCount(46));
    }

    [Fact]
    public void ARejectedRenameShowsTheErrorAndReloadsTheSlots()
    {
        Main main = Start();
        PhotonServer.Answer(46, new OperationResponse { ReturnCode = 3, DebugMessage = "name taken" });
        Svelto.ServiceLayer.ServiceBehaviour before = ErrorWindow.Shown;

        main.Get<GarageView>().garageSlotEdit.RenameSlot("Walker");
        FrameLoop.Run(2);

        Assert.NotSame(before, ErrorWindow.Shown);
        Assert.Equal(StringDecoder.GetString(-1602755791), ErrorWindow.Shown.errorBody);
        Assert.Equal("name taken", ErrorWindow.Shown.exceptionThrown.Message);
        Assert.Equal(2, SentCount(40));
        Assert.Equal("Tank", GameState.adlo[1].name);
    }

    [Fact]
    public void TheBuildMetersCountFromZeroOnTheSlotTheGarageStartsWith()
    {
        Main main = Start();
        List<string> meters = new List<string>();
        main.Get<ProgressTracker>().AddProgressListener((value, units) => meters.Add(value + "/" + units));

        main.Get<SlotCatalog>().PlaceCube(Cube, new Byte3(1, 0, 1), 0);
        main.Get<SlotCatalog>().PlaceCube(Wheel, new Byte3(2, 0, 1), 0);
        Assert.Equal(new[] { "0/0", "1.5/1", "7.85/4" }, meters);
    }

    [Fact]
    public void RemovingASlotSendsItsIdAndARefusalShowsTheError()
    {
        Main main = Start();
        GarageSlotController slots = main.Get<GarageView>().garageSlotEdit;
        PhotonServer.Answer(45, new OperationResponse());
        slots.RemoveSlot(2);
        FrameLoop.Run(2);
        Assert.Equal(2, Sent(45).Parameters[45]);
        Assert.Equal(new uint[] { 1 }, GameState.adlo.Keys);

        PhotonServer.Answer(45, new OperationResponse { ReturnCode = 3, DebugMessage = "last slot" });
        slots.RemoveSlot(1);
        FrameLoop.Run(2);
        Assert.Equal(StringDecoder.GetString(-1602755791), ErrorWindow.Shown.errorBody);
        Assert.Equal("last slot", ErrorWindow.Shown.exceptionThrown.Message);
        Assert.Equal(new uint[] { 1 }, GameState.adlo.Keys);
    }

    [Fact]
    public void NewSlotButtonShowsThePriceOfAnotherSlot()
    {
        Main main = Start();

        UILabel[] labels = main.Get<GarageView>().newGarageButton.newGaragePriceLabel;
        Assert.NotEmpty(labels);
        Assert.All(labels, label => Assert.Equal("1500", label.text));
    }

    [Fact]
    public void ChairIndicatorShowsWhileAChairIsNearOrAheadOfTheLauncher()
    {
        Main main = MainContext.Start();
        EnginesRoot engines = main.Get<EnginesRoot>();
        string indicator = StringDecoder.GetString(-1602771645);
        CubeLauncher launcher = new GameObject("Launcher").AddComponent<CubeLauncher>();
        CubeChair chair = new GameObject("Chair").AddComponent<CubeChair>();
        chair.nearDistanceCheck = 2f;
        chair.farDistanceCheck = 10f;
        chair.cosineAngleCheck = 0.5f;
        chair.transform.position = new Vector3(0f, 0f, 5f);
        engines.AddComponent(chair);
        FrameLoop.Run(1);
        Assert.Null(GameObject.Find(indicator));

        engines.AddComponent(launcher);
        FrameLoop.Run(1);
        Assert.NotNull(GameObject.Find(indicator));

        // Behind the launcher only the near distance counts.
        chair.transform.position = new Vector3(0f, 0f, -5f);
        FrameLoop.Run(1);
        Assert.Null(GameObject.Find(indicator));
        chair.transform.position = new Vector3(0f, 0f, -1.5f);
        FrameLoop.Run(1);
        Assert.NotNull(GameObject.Find(indicator));

        engines.RemoveComponent(chair);
        FrameLoop.Run(1);
        Assert.Null(GameObject.Find(indicator));
    }
}
