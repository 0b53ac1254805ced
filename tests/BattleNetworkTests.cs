using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using Fabric;
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using UnityEngine;
using Xunit;
using NetworkEvent = NetworkEvents.NetworkEvent;
using static BattleContext;

public class BattleNetworkTests
{
    const int Me = 3;

    // Main with the client connected to the game server and its player known.
    static Main Connected()
    {
        // The fake server is static, so it is reset before Main starts; otherwise calls from an
        // earlier test would show up in Received.
        GameServer.Reset();
        ImpactContext.xpx().Clear();
        Main main = MainContext.Start();
        main.Get<INetworkConnectionClient>().Connect("localhost", 25000);
        main.Get<GameplayRules>().SetLocalPlayerId(Me);
        return main;
    }

    // The built event of a player's machine: one body, nothing to draw.
    static EntityBuildArgs Built(int player)
    {
        // One body whose root is a Rigidbody on its compound collider's object. There are no cubes
        // or renderers, so nothing is drawn.
        CompoundBody body = new CompoundBody(new FasterList<Transform>(), new GameObject("machine"));
        body.Root = body.CompoundCollider.AddComponent<Rigidbody>();
        MachineContext machine = new MachineContext { Info = new MachineInfo(), Cubes = new FasterList<CubeEntity>(), Renderers = new FasterList<Renderer>(), Bodies = new List<CompoundBody> { body } };
        return new EntityBuildArgs(player, machine, false);
    }

    // The bytes of the last event of that kind the client sent.
    static byte[] Sent(NetworkEvent networkEvent)
    {
        // Only the last call for that event counts, so earlier sends of the same kind are ignored.
        // Args[1] holds the target and Args[2] holds the Base64 payload.
        GameServer.Call call = GameServer.Received.Last(c => (int)c.Args[0] == (int)networkEvent);
        Assert.Equal("ReceiveEventFromClient", call.Method);
        return Convert.FromBase64String((string)call.Args[2]);
    }

    static List<string> Record(NetworkEventDispatcher2 events, params NetworkEvent[] kinds)
    {
        List<string> heard = new List<string>();
        foreach (NetworkEvent kind in kinds)
            events.AddListener(kind, data => heard.Add(kind + (data == null ? "" : ":" + data)));
        return heard;
    }

    [Fact]
    public void ConnectingAndDisconnectingRaiseTheirNetworkEventsOncePerChange()
    {
        GameServer.Reset();
        Main main = MainContext.Start();
        List<string> heard = Record(main.Get<NetworkEventDispatcher2>(), (NetworkEvent[])Enum.GetValues(typeof(NetworkEvent)));
        INetworkConnectionClient client = main.Get<INetworkConnectionClient>();

        client.Connect("localhost", 25000);
        // Connecting again while already connected must raise no second pair of events.
        client.Connect("localhost", 25000);
        Assert.Equal(new[] { "OnConnectingToServer", "OnConnectingToRoom" }, heard);
        Assert.Equal("localhost", GameServer.Address);
        Assert.True(GameServer.HasClient);

        heard.Clear();
        // Both the command and the Disconnect call run, yet each of the four events is expected
        // exactly once.
        main.Get<CommandBuilder>().Build<DisconnectFromServerCommand>().Inject(true).Execute();
        client.Disconnect();
        Assert.Equal(new[] { "OnDisconnectingFromRoom", "OnDisconnectedFromRoom", "OnDisconnectingFromServer", "OnDisconnectedFromServer" }, heard);
        Assert.False(GameServer.HasClient);
    }

    [Fact]
    public void ARefusedConnectAndALostConnectionReachTheBusThroughTheStatusHandler()
    {
        GameServer.Reset();
        Main main = MainContext.Start();
        List<string> heard = Record(main.Get<NetworkEventDispatcher2>(), NetworkEvent.OnFailedToConnectToServer, NetworkEvent.OnConnectionLost, NetworkEvent.OnDisconnectedFromServer);

        GameServer.AcceptsConnections = false;
        main.Get<INetworkConnectionClient>().Connect("localhost", 25000);
        // A refused connect is reported only as a failure with its reason.
        // OnDisconnectedFromServer is not raised.
        Assert.Equal(new[] { "OnFailedToConnectToServer:ConnectionFailed" }, heard);

        GameServer.AcceptsConnections = true;
        main.Get<INetworkConnectionClient>().Connect("localhost", 25000);
        GameServer.DropClient();
        Assert.Equal("OnConnectionLost", heard.Last());
    }

    [Fact]
    public void ACommandsPayloadReachesTheServerWithTheBytesItsSerializeWrote()
    {
        Main main = Connected();
        main.Get<CommandBuilder>().Build<SurrenderVoteCastCommand>().Inject(true).Execute();
        Assert.Equal(new VoteCastEvent(true).Serialize(), Sent(NetworkEvent.SurrenderVoteCast));
        // The surrender vote goes to target 0.
        Assert.Equal(0, GameServer.Received.Last().Args[1]);

        MachineStatus ping = new MachineStatus(1.5f, 2) { Variant = 4 };
        main.Get<CommandBuilder>().Build<SetClientPingCommand>().Inject(ping).Execute();
        // The expected bytes are Kind (2), then Variant (4), then the 4 bytes of 1.5f in
        // BitConverter's machine byte order.
        Assert.Equal(new byte[] { 2, 4 }.Concat(BitConverter.GetBytes(1.5f)), Sent(NetworkEvent.SetClientPing));
        // Addressed to the player the command names.
        Assert.Equal(4, GameServer.Received.Last().Args[1]);

        main.Get<CommandBuilder>().Build<RegisterMachineCommand>().Inject(new RegisterMachineData(Me, "scout")).Execute();
        Assert.Equal(new RegisterMachineData(Me, "scout").Serialize(), Sent(NetworkEvent.RegisterNewMachine));

        // With no connection nothing goes out.
        int count = GameServer.Received.Count;
        // The count is taken before disconnecting, so any send after that point would raise it.
        main.Get<INetworkConnectionClient>().Disconnect();
        main.Get<CommandBuilder>().Build<SurrenderVoteCastCommand>().Inject(false).Execute();
        Assert.Equal(count, GameServer.Received.Count);
    }

    [Fact]
    public void AnEventPushedByTheServerRunsItsBoundCommandWithThePayloadRebuilt()
    {
        Main main = Connected();
        Push(NetworkEvent.PlayerRotation, new RotationPacket(2, 90f, 10f));
        // Player 2's yaw is set from the packet's 90.
        Assert.Equal(90f, main.Get<TransferService>().GetYaw(2));

        // An event with no command, or one pushed while disconnected, changes nothing.
        Push(NetworkEvent.SetClientPing, new MachineStatus(1f, 1));
        main.Get<INetworkConnectionClient>().Disconnect();
        Push(NetworkEvent.PlayerRotation, new RotationPacket(2, 180f, 10f));
        Assert.Equal(90f, main.Get<TransferService>().GetYaw(2));
        // Any exception raised while handling an event during the frame loop would be collected in
        // FrameLoop.Exceptions.
        Assert.Empty(FrameLoop.Exceptions);
    }

    [Fact]
    public void ASpawnPointIsRequestedAnsweredByTheHostAndReachesThePlayer()
    {
        Main main = Connected();
        main.Get<SpawnPointDirectory>().Register("ann", new MachineContext { Info = new MachineInfo { hasMegaModule = true } });

        SessionContext.GetInstance().SetDataCenter("ann");
        main.Get<CommandBuilder>().Build<RequestSpawnPointCommand>().Execute();
        main.Get<CommandBuilder>().Build<PitSpawnPointCommand>().Execute();
        byte[] request = Sent(NetworkEvent.RequestSpawnPoint);
        // The request carries the data centre name and the mega-module flag from the registered
        // machine.
        Assert.Equal(new SpawnPointRequestData("ann", true).Serialize(), request);
        Assert.Equal(request, Sent(NetworkEvent.RequestPitSpawnPoint));

        // As the host: the request is answered with a free mega spawn point of team 0, in turns.
        ImpactContext.Add(new MachineRecord("ann", WeaponCategory.None, Me, RobotClass.PlasmaTank), "ann");
        // This point has no mega module, so it is never chosen even though it exists first.
        new GameObject("small").AddComponent<SpawningPoint>().transform.position = new Vector3(9f, 0f, 9f);
        foreach (float x in new[] { 10f, 20f })
        {
            SpawningPoint point = new GameObject("mega").AddComponent<SpawningPoint>();
            point.megaModule = true;
            point.transform.position = new Vector3(x, 0f, 5f);
        }
        GameServer.Send("ReceiveEventFromServer", (int)NetworkEvent.RequestSpawnPoint, Convert.ToBase64String(request));
        PlayerDeathEvent answer = new PlayerDeathEvent(Sent(NetworkEvent.FreeSpawnPoint));
        Assert.Equal(Me, answer.poo);
        // The first request gets the point at x = 10 and the second gets the point at x = 20.
        Assert.Equal(new Vector3(10f, 0f, 5f), answer.position);
        GameServer.Send("ReceiveEventFromServer", (int)NetworkEvent.RequestSpawnPoint, Convert.ToBase64String(request));
        Assert.Equal(new Vector3(20f, 0f, 5f), new PlayerDeathEvent(Sent(NetworkEvent.FreeSpawnPoint)).position);

        // The answer reaches the player: its machine id is mapped and the spawn point handed on.
        List<Vector3> spawns = new List<Vector3>();
        main.Get<PlayerEventSink>().AddSpawnPointListener(spawn => spawns.Add(spawn.position));
        Push(NetworkEvent.FreeSpawnPoint, answer);
        // The player's machine id is mapped to 2 × Me = 6.
        Assert.Equal(2 * Me, main.Get<TargetLookupTable>().GetValue(TargetType.Player, Me));
        Assert.Equal(new[] { new Vector3(10f, 0f, 5f) }, spawns);
    }

    [Fact]
    public void ADeathResetsThePlayerRemapsItsMachineAndStartsTheRespawnWait()
    {
        Main main = Connected();
        Rigidbody body = new GameObject("machine").AddComponent<Rigidbody>();
        main.Get<TargetLookupTable>().SetValue(TargetType.Player, Me, 2 * Me);
        main.Get<RigidbodyRegistry>().Register(TargetType.Player, 2 * Me, body);
        List<int> pairs = new List<int>();
        main.Get<WeaponEventHub>().AddIndexPairChanged((a, b) => { pairs.Add(a); pairs.Add(b); });

        Push(NetworkEvent.PlayerDied, new PlayerDeathPayload(Me, 9));
        // The player is remapped to the machine id from the payload, 9, and is disabled as a
        // target until it respawns.
        Assert.Equal(9, main.Get<TargetLookupTable>().GetValue(TargetType.Player, Me));
        Assert.True(main.Get<GameRules>().IsTargetDisabled(TargetType.Player, Me));
        // The pair is reported as (old player index, new machine id).
        Assert.Equal(new[] { Me, 9 }, pairs);
        Assert.True(GameObject.Find("HUDWaitTime") != null);

        // A new machine id that is the player's left child raises no index pair change.
        main.Get<RigidbodyRegistry>().Register(TargetType.Player, 9, body);
        // 6 = 2 × 3 is the left child of 3, as the table test also shows.
        Push(NetworkEvent.PlayerDied, new PlayerDeathPayload(Me, 2 * Me));
        Assert.Equal(2, pairs.Count);
        Assert.Equal(2 * Me, main.Get<TargetLookupTable>().GetValue(TargetType.Player, Me));
    }

    [Fact]
    public void XpIsGrantedToTheLocalPlayerWithItsBonusAndOnlyRecordedForOthers()
    {
        Main main = Connected();
        main.Get<awz>().SetBonus(25f);
        Push(NetworkEvent.PlayerXpGranted, new bgl(Me, InGameStatId.Score, 40, 10));
        // For the local player the fourth argument (10) becomes the stat. For player 7 its 30 is
        // only recorded.
        Push(NetworkEvent.PlayerXpGranted, new bgl(7, InGameStatId.Score, 40, 30));

        Assert.Equal(10u, main.Get<EffectsDispatcher>().GetStat(Me, InGameStatId.Score));
        Assert.Equal(30u, main.Get<atr>().GetRecordedXp(7));
        // 10 x 1.25 = 12.5 rounds half to even.
        Assert.Equal(12u, main.Get<PlayerLevelAdvancementController>().GetPlayerXP());
    }

    [Fact]
    public void RoundStartAndGameOverRestartTheCountdownAndTheServersCountdownStartsTheGame()
    {
        Main main = Connected();
        int started = 0, cleaned = 0;
        main.Get<IStateService>().elk += () => started++;
        main.Get<CleanupService>().AddListener(() => cleaned++);

        Push(NetworkEvent.GameOver, new ElementMessage(90f));
        FrameLoop.Run(1);
        // One frame of 0.02 s: 90 − 0.02 = 89.98.
        Assert.Equal(89.98f, main.Get<CountdownTimer>().GetRemainingTime(), 3);
        Push(NetworkEvent.RoundStart, new ElementMessage(60f));
        // RoundStart sets the timer to its payload outright, with no frame run in between.
        Assert.Equal(60f, main.Get<CountdownTimer>().GetRemainingTime());
        Assert.Equal(2, started);
        Assert.Equal(2, cleaned);

        Push(NetworkEvent.ProcessMessage, new ElementMessage(3f));
        // A countdown of 3 does not start the game; only 0 does.
        Assert.Equal(2, started);
        Push(NetworkEvent.ProcessMessage, new ElementMessage(0f));
        Assert.Equal(3, started);
    }

    [Fact]
    public void GameWonSetsTheResultMovesOnALevelRemovesTheCubeAndGoesToTheLobby()
    {
        Main main = Connected();
        GameFlags.IsSimulation = true;
        main.Get<SlotCatalog>().PlaceCube(new CubeTypeID(1), new Byte3(1, 0, 1), 0);
        main.Get<CubeCounter>().Add(5);
        // With two levels the win moves play from level 0 to 1, and level 1 is the last.
        main.Get<GameRules>().SetLevelCount(2);

        Push(NetworkEvent.GameWon, new CubeCommandData(new Byte3(1, 0, 1)));
        FrameLoop.Run(1);
        Assert.True(main.Get<GameResultState>().IsResultSet());
        Assert.Equal("Won", main.Get<GameResultState>().GetResultName());
        // The win clears the cube counter and the simulation flag, and empties the replacement
        // blocks.
        Assert.Equal(0, main.Get<CubeCounter>().GetCount());
        Assert.Equal(1, main.Get<GameplayRules>().GetCurrentLevel());
        Assert.Empty(main.Get<CubeEventBus>().GetReplacementBlocks());
        Assert.False(GameFlags.IsSimulation);

        // At the last level the match stays there.
        main.Get<SlotCatalog>().PlaceCube(new CubeTypeID(1), new Byte3(1, 0, 1), 0);
        Push(NetworkEvent.GameWon, new CubeCommandData(new Byte3(1, 0, 1)));
        Assert.Equal(1, main.Get<GameplayRules>().GetCurrentLevel());
    }

    [Fact]
    public void ALostBattleHidesTheHudAndOpensTheStatsScreenWhenTheDefeatAnimationEnds()
    {
        Main main = Connected();
        List<bool> hud = new List<bool>();
        main.Get<BroadcastHub>().ext(hud.Add);
        main.Get<CubeCounter>().Add(4);

        Push(NetworkEvent.GameLost, new SerializablePayload());
        Assert.Equal("Lost", main.Get<GameResultState>().GetResultName());
        // The HUD is hidden once, through a single false.
        Assert.Equal(new[] { false }, hud);
        Assert.Equal(0, main.Get<CubeCounter>().GetCount());
        Assert.Equal(StringDecoder.GetString(-1602784645), EventManager.Instance.PostedEvents.Last());
        FrameLoop.Run(90);
        // After 90 frames (1.8 s) the defeat animation is still running, so no screen is open yet.
        Assert.Equal(GuiScreens.None, main.Get<IScreenRouter>().GetCurrentScreen());
        FrameLoop.Run(15);
        // By 105 frames (2.1 s) it has ended and the stats screen is shown.
        Assert.Equal(GuiScreens.BattleStatsScreen, main.Get<IScreenRouter>().GetCurrentScreen());
        Assert.True(GameObject.Find("BattleStats") != null);
    }

    [Fact]
    public void TheOtherServerEventsDoTheirCommandsJobs()
    {
        Main main = Connected();

        Push(NetworkEvent.InGameStats, new SpawnRequest(new List<SpawnGroup> { new SpawnGroup(7, new List<InGameStat> { new InGameStat(InGameStatId.Score, 15) }) }));
        // Player 7's score is 15 from the stats payload.
        Assert.Equal(15u, main.Get<EffectsDispatcher>().GetStat(7, InGameStatId.Score));

        // Awards add their count (one) to the player named in the payload.
        Push(NetworkEvent.BuildRequest, new CommandPayload(1, 7));
        Push(NetworkEvent.BuildAndExecute, new CommandPayload(1, 7));
        // Two awards of one each: 15 + 2 = 17.
        Assert.Equal(17u, main.Get<EffectsDispatcher>().GetStat(7, InGameStatId.Score));

        Push(NetworkEvent.BuildMatch, new ByteValueData(4));
        // The payload's byte sets the current level directly.
        Assert.Equal(4, main.Get<GameplayRules>().GetCurrentLevel());

        Push(NetworkEvent.CubeAction, new ConditionState(true));
        Assert.True(main.Get<ActionPresenter>().IsSet());
        Push(NetworkEvent.CubeAction, new ConditionState(false));
        Assert.False(main.Get<ActionPresenter>().IsSet());

        List<string> ran = new List<string>();
        main.Get<CommandDispatcher2>().Register(new Byte3(2, 3, 4), () => ran.Add("cube"));
        Push(NetworkEvent.DispatchCube, new CubeCommandData(new Byte3(2, 3, 4)));
        Push(NetworkEvent.ServiceDispatch, new CubeCommandData(new Byte3(2, 3, 4)));
        Push(NetworkEvent.ServiceDispatch, new CubeCommandData(new Byte3(0, 0, 0)));
        // Both events dispatch to the registered grid position. (0,0,0) has no registration, so it
        // runs nothing.
        Assert.Equal(new[] { "cube", "cube" }, ran);
    }

    [Fact]
    public void TheWaitTimerCountsDownForTheLocalPlayerAndHidesWhenItsMachineSpawns()
    {
        Main main = Connected();
        GameEventSource events = main.Get<GameEventSource>();
        events.RaiseWaitTimeStarted(8, 2);
        // Player 8 is not the local player, so no wait-time view is created.
        Assert.True(GameObject.Find("HUDWaitTime") == null);

        int posted = EventManager.Instance.PostedEvents.Count;
        events.RaiseWaitTimeStarted(Me, 2);
        HUDWaitTimeView view = GameObject.Find("HUDWaitTime").GetComponent<HUDWaitTimeView>();
        Assert.Equal(StringDecoder.GetString(-1602750298), view.label.text);
        FrameLoop.Run(49);
        // About half of the 2 s wait has passed.
        Assert.Equal(0.5f, view.fillAmount, 2);
        FrameLoop.Run(60);
        // A tick sound on each new second shown: 2 at the start, then 1.
        Assert.Equal(2, EventManager.Instance.PostedEvents.Skip(posted).Count(e => e == "RespawnCountdownTick"));
        Assert.Equal(StringDecoder.GetString(-1602750253), view.label.text);
        Assert.Equal(0f, view.fillAmount);

        // Only a cancel for the local player stops the countdown; the local machine's spawn hides it.
        events.RaiseWaitTimeStarted(Me, 5);
        FrameLoop.Run(10);
        events.RaiseWaitTimeCancelled(8);
        FrameLoop.Run(20);
        // The cancel for player 8 is ignored. After 30 frames (0.6 s) of a 5 s wait the fill is
        // still above 0.8.
        Assert.True(view.fillAmount > 0.8f);
        events.RaiseWaitTimeCancelled(Me);
        FrameLoop.Run(20);
        Assert.Equal(0f, view.fillAmount);
        events.RaiseEntityBuilt(Built(8));
        // The view hides only when the local player's machine is built.
        Assert.True(view.gameObject.activeSelf);
        events.RaiseEntityBuilt(Built(Me));
        Assert.False(view.gameObject.activeSelf);
    }

    [Fact]
    public void TheStatusTooltipHidesOnSpawnAndShowsThreeSecondsAfterADeathOrAReset()
    {
        Main main = Connected();
        List<string> tooltips = new List<string>();
        main.Get<PlayerStatusController>().AddTooltipListener((player, shown) => tooltips.Add(player + ":" + shown));
        CubeDestructionService destruction = main.Get<CubeDestructionService>();

        int posted = EventManager.Instance.PostedEvents.Count;
        main.Get<GameEventSource>().RaiseEntityBuilt(Built(Me));
        Assert.Equal(new[] { Me + ":False" }, tooltips);
        // On spawn, the local player's tooltip is hidden and its disappear sound is posted.
        Assert.Contains("ToolTipDisappear", EventManager.Instance.PostedEvents.Skip(posted));

        // The subject is the target when it is still registered, else the local player.
        destruction.RaisePlayerDestroyed(8, 9);
        destruction.RaisePlayerDestroyed(Me, 9);
        // 140 frames (2.8 s) is short of three seconds, so only the hide from the spawn has been
        // recorded.
        FrameLoop.Run(140);
        Assert.Single(tooltips);
        // 155 frames (3.1 s) have now passed, so the tooltip is shown.
        FrameLoop.Run(15);
        Assert.Equal(Me + ":True", tooltips.Last());
        // Once 9 is registered, the next destruction names player 9 as the subject.
        main.Get<EntryRegistry>().Register(9, "arena/9");
        destruction.RaisePlayerDestroyed(Me, 9);
        // A reset shows the local player's tooltip after the same delay.
        destruction.RaiseReset();
        FrameLoop.Run(155);
        Assert.Equal(new[] { "9:True", Me + ":True" }, tooltips.Skip(2));
        Assert.Equal("ToolTipAppear", EventManager.Instance.PostedEvents.Last());
    }

    // Hits from the shooter that destroy every cube of the machine.
    static void Finish(Main main, int shooter, int target, MachineContext machine)
    {
        // Each hit deals 1000 damage to one cube's grid position, enough to destroy every cube of
        // the machine.
        List<BeamHit> hits = machine.Cubes.Select(c => new BeamHit { ownerID = target, chunkBlockIndex = c.GridPosition, damage = 1000, hitFrame = true }).ToList();
        main.Get<CubeDestructionEffects>().ApplyHits(hits, shooter, 1f, TargetType.Player);
    }

    [Fact]
    public void AKillByTheLocalPlayerAwardsItAndAsksTheServerForTheKillBonus()
    {
        // Two machines in the battle: one that another finishes, then one the local player does.
        Main main = BattleContext.Start();
        SpawnMine(main, Row, new Vector3(0f, 0f, -20f));
        MachineContext first = SpawnBot(main, new Vector3(0f, 0f, 20f), 5);
        MachineContext second = SpawnBot(main, new Vector3(10f, 0f, 20f), 6);
        Finish(main, 5, 6, second);
        // The kill was made by 5, not the local player, so no bonus is asked for.
        Assert.DoesNotContain(GameServer.Received, c => (int)c.Args[0] == (int)NetworkEvent.KillBonusRequest);

        Finish(main, BattleContext.Me, 5, first);
        // The request carries the id of the killed machine (5), and the killer's score rises by
        // one.
        Assert.Equal(new byte[] { 5 }, Sent(NetworkEvent.KillBonusRequest));
        Assert.Equal(1u, main.Get<EffectsDispatcher>().GetStat(BattleContext.Me, InGameStatId.Score));
    }

    [Fact]
    public void DestroyedCubesAreTalliedAndSentEveryFiveSecondsAndBeforeAWorldSwitch()
    {
        Main main = Connected();
        CubeBonusDispatcher bonus = main.Get<CubeBonusDispatcher>();
        ICubeCatalog catalog = main.Get<ICubeCatalog>();
        FasterList<CubeEntity> cubes = new FasterList<CubeEntity>();
        foreach (uint type in new uint[] { 1, 4, 1 })
            cubes.Add(new CubeEntity(catalog.CubeTypeDataOf(new CubeTypeID(type)).cubeData, new Byte3(0, 0, 0), 0));

        // The bonus is each cube type's CPU: 1 + 12 + 1.
        Assert.Equal(14u, bonus.CountDestroyedCubes(Me, cubes));
        FrameLoop.Run(250);
        // 250 frames is 5 s at 0.02 s per frame, and still nothing has been sent.
        Assert.DoesNotContain(GameServer.Received, c => (int)c.Args[0] == (int)NetworkEvent.DestroyCubesBonusRequest);
        FrameLoop.Run(1);
        // The tally is keyed by player, then cube type, then count: type 1 was destroyed twice and
        // type 4 once.
        Dictionary<int, Dictionary<uint, uint>> tally = new Dictionary<int, Dictionary<uint, uint>> { { Me, new Dictionary<uint, uint> { { 1, 2 }, { 4, 1 } } } };
        Assert.Equal(new CubeBonusPayload(tally).Serialize(), Sent(NetworkEvent.DestroyCubesBonusRequest));

        bonus.CountDestroyedCubes(7, cubes);
        // Switching worlds sends player 7's pending tally without waiting for the five seconds.
        main.Get<WorldSwitcher>().SwitchWorld(false);
        FrameLoop.Run(1);
        Assert.Equal(2, GameServer.Received.Count(c => (int)c.Args[0] == (int)NetworkEvent.DestroyCubesBonusRequest));
    }

    [Fact]
    public void TheRoundTrackerReportsThePlayersShareOfDestructionsForTheCurrentRound()
    {
        // The round info is asked for at the start.
        PhotonServer.Reset();
        PhotonServer.Answer(OperationCode.JoinGame, new OperationResponse());
        // These parameters answer operation 50, the round info request made at start.
        PhotonServer.Answer(50, new OperationResponse { Parameters = { { 0, 1 }, { 1, 0 }, { 2, 3 }, { 3, 0 } } });
        Main main = Connected();
        RoundStateTracker tracker = main.Get<RoundStateTracker>();
        FrameLoop.Run(3);
        // The queue is cleared after start-up, so only the report below is counted.
        Analytics.Queue.Clear();

        CubeDestructionService destruction = main.Get<CubeDestructionService>();
        destruction.RaiseKill(8, Me);
        destruction.RaiseKill(8, Me);
        destruction.RaiseKill(8, Me);
        destruction.RaiseKill(Me, 8);
        destruction.RaiseKill(8, 9);
        // The report goes out when exv(false) is raised, not on each kill.
        main.Get<BroadcastHub>().exv(false);
        GA_Submit.Item report = Assert.Single(Analytics.Queue);
        Assert.Equal("Normal", report.Parameters["mode"]);
        Assert.Equal(2, report.Parameters["round"]);
        Assert.Equal(75, report.Parameters["progress"]);

        // Past the last round nothing is reported.
        PhotonServer.Answer(50, new OperationResponse { Parameters = { { 0, 3 }, { 1, 0 }, { 2, 3 }, { 3, 0 } } });
        ((IWaitForFrameworkInitialization)tracker).OnFrameworkInitialized();
        FrameLoop.Run(3);
        main.Get<BroadcastHub>().exv(false);
        Assert.Single(Analytics.Queue);
    }

    [Fact]
    public void ThePitPlayerListSplitsTheTeamsAndColoursPlayersByWhoTheyAreAndWhetherTheyJoined()
    {
        Main main = Connected();
        LobbyPlayerListViewSimulationPit view = main.Get<LobbyPlayerListViewSimulationPit>();
        view.mePresentColour = Color.green;
        view.teamAbsentColour = Color.blue;
        // Built from components so that the expected colour is compared by value.
        view.enemyPresentColour = new Color(1f, 0f, 0f);
        view.profanityFilter.AddWord("darn");
        main.Get<PlayerNameRegistry>().Join(Me);
        main.Get<PlayerNameRegistry>().Join(9);
        MachineRecord me = new MachineRecord("darnMe", WeaponCategory.None, Me, RobotClass.PlasmaTank) { team = 1 };
        MachineRecord mate = new MachineRecord("DarnMate", WeaponCategory.None, 8, RobotClass.RailHover) { team = 1 };
        MachineRecord enemy = new MachineRecord("foe", WeaponCategory.None, 9, RobotClass.NanoWalker) { team = 0 };

        view.ShowPlayers(new[] { mate, enemy, me }, 20, 16);
        // The filter ignores case: "Darn" is starred in a teammate's name.
        Assert.Equal("****Mate", view.myTeam.GetRow(8).name);
        // Player 8 never joined, so it gets the team's absent colour.
        Assert.Equal(Color.blue, view.myTeam.GetRow(8).colour);
        // The local player's own name is left unfiltered.
        Assert.Equal("darnMe", view.myTeam.GetRow(Me).name);
        Assert.Equal(Color.green, view.myTeam.GetRow(Me).colour);
        Assert.True(view.myTeam.GetRow(Me).isMe);
        // The local row sits at the first top value passed to ShowPlayers.
        Assert.Equal(20, view.myTeam.GetRow(Me).top);
        Assert.Equal(new Color(1f, 0f, 0f), view.enemyTeam.GetRow(9).colour);
        // Player 8 is on the local player's team, so the enemy list has no row for it.
        Assert.Null(view.enemyTeam.GetRow(8));
    }

    [Fact]
    public void MachineSyncDataFromTheServerKeepsOnlyTheNewest()
    {
        Main main = Connected();
        // A record is built from 51 zero bytes, then filled in field by field.
        MachineSyncData data = new MachineSyncData(new MachineSyncData(new byte[51]).Serialize());
        data.sequenceNumber = 5;
        data.health = 80f;
        data.positions[1] = new Vector3(12.5f, -3f, 100f);
        data.rotations[2] = Quaternion.Euler(0f, 90f, 0f);
        data.modes[0] = -2;
        GameServer.Send("ReceiveIndividualMachineDataFromServer", Convert.ToBase64String(data.Serialize()));
        data.sequenceNumber = 4;
        // Sequence 4 is older than the 5 already held, so it is dropped.
        GameServer.Send("ReceiveIndividualMachineDataFromServer", Convert.ToBase64String(data.Serialize()));

        MachineSyncData latest = main.Get<MachineSyncReceiver>().GetLatest();
        Assert.Equal(5, latest.sequenceNumber);
        Assert.Equal(80f, latest.health);
        Assert.Equal(-2, latest.modes[0]);
        // Positions and rotations are quantised on the wire, so only approximate equality holds.
        Assert.True(Vector3.Distance(data.positions[1], latest.positions[1]) < 0.03f);
        Assert.True(Quaternion.Angle(data.rotations[2], latest.rotations[2]) < 0.1f);
    }

    [Fact]
    public void PayloadsComeBackFromTheirBytesWithinTheirWireLimits()
    {
        // Only the low byte survives: 300 − 256 = 44.
        Assert.Equal(44, new ByteValueData(new ByteValueData(300).Serialize()).GetValue());
        Assert.Equal(200, new ByteValueMessage(new ByteValueMessage(200).Serialize()).GetValue());
        // ByteValueMessage rejects a value that does not fit a byte instead of wrapping it.
        Assert.Throws<OverflowException>(() => new ByteValueMessage(256).Serialize());
        // −1 is stored as the byte 255.
        Assert.Equal(255, new SingleByteRecord(new SingleByteRecord(-1).Serialize()).Value);
        DualByteRecord dual = new DualByteRecord(new DualByteRecord(7, 9).Serialize());
        Assert.Equal(new[] { 7, 9 }, new[] { dual.GetPrimaryValue(), dual.GetSecondaryValue() });
        Assert.Equal(new[] { true, false }, new DualFlagSet(new DualFlagSet(new[] { true, false }).Serialize()).flags);
        FlagsMessage flags = new FlagsMessage(new FlagsMessage(6, new FasterList<bool> { true, true, false }).Serialize());
        Assert.Equal(6, flags.GetMessageId());
        Assert.Equal(new[] { true, true, false }, flags.GetFlags());
        IdStampRecord stamp = new IdStampRecord(new IdStampRecord(3, 4000000000u).Serialize());
        Assert.Equal(3, stamp.GetCount());
        // 4000000000 exceeds int.MaxValue and still round-trips as a uint.
        Assert.Equal(4000000000u, stamp.GetStamp());
        IdentityPacket identity = new IdentityPacket(-5);
        identity.ApplyLevel(30);
        identity.UpdateFlags(0x80000001u);
        byte[] identityBytes = identity.Serialize();
        Assert.Equal(9, identityBytes.Length);
        identity = new IdentityPacket(identityBytes);
        // The flags keep their top bit, so 0x80000001 comes back unchanged.
        Assert.Equal(new long[] { -5, 30, 0x80000001u }, new long[] { identity.GetId(), identity.GetLevel(), identity.GetFlags() });
        MachineStatus status = new MachineStatus(new MachineStatus(2.5f, 3) { Variant = 1 }.Serialize());
        Assert.Equal(new[] { 3f, 1f, 2.5f }, new[] { status.Kind, status.Variant, status.Scale });

        // Positions travel in 1024/32767 m steps; angles in 256ths of a turn.
        Assert.Equal(6, new PositionPacket(Vector3.zero).Serialize().Length);
        Vector3 position = new PositionPacket(new PositionPacket(new Vector3(1f, -2000f, 0.01f)).Serialize()).position;
        Assert.Equal(1f, position.x, 4);
        // −2000 is outside the ±1024 range and is clamped to −1024.
        Assert.Equal(-1024f, position.y);
        // 0.01 is below half a step (1024/32767 ≈ 0.031), so it comes back as 0.
        Assert.Equal(0f, position.z);
        RotationPacket rotation = new RotationPacket(new RotationPacket(257, -90f, 45.5f).Serialize());
        // The tool index keeps its low byte: 257 → 1. −90° wraps to 270°. 45.5° is 32.36 of
        // 256ths, stored as 32, which reads back as 45°.
        Assert.Equal(new[] { 1f, 270f, 45f }, new[] { rotation.toolIndex, rotation.Yaw, rotation.cameraPitch });

        TileStateData tile = new TileStateData(new TileStateData(new Dictionary<uint, uint> { { 1, 2 }, { 3, 4 } }, BuildTier.Shark, 0.5f).Serialize());
        Assert.Equal(BuildTier.Shark, tile.GetCellType());
        Assert.Equal(0.5f, tile.GetCellHeat());
        Assert.Equal(4u, tile.GetCellCounts()[3]);
    }

    [Fact]
    public void TheTargetTableKeepsGroupsLiveAndABackupOfRemovedSlots()
    {
        TargetLookupTable table = new TargetLookupTable();
        table.AddToGroup(TargetType.TeamBase, 1, 10);
        table.AddToGroup(TargetType.TeamBase, 1, 11);
        IList<int> members = table.GetGroupMembers(TargetType.TeamBase, 1);
        table.AddToGroup(TargetType.TeamBase, 1, 12);
        // The list taken before the third add already shows 12, because GetGroupMembers returns
        // the live group.
        Assert.Equal(new[] { 10, 11, 12 }, members);
        Assert.Equal(1, table.GetSlot(TargetType.TeamBase, 11));

        table.RemoveGroup(TargetType.TeamBase, 1);
        Assert.False(table.HasSlot(TargetType.TeamBase, 11));
        Assert.False(table.HasSlot(TargetType.Player, 11));
        // After RemoveGroup, HasSlot is false but GetSlot still answers from the backup of removed
        // slots.
        Assert.Equal(1, table.GetSlot(TargetType.TeamBase, 11));
        Assert.Equal(0, table.GetValueCount(TargetType.TeamBase));
        // 6 = 2 × 3 is the left child of 3; 7 is not.
        Assert.True(TargetLookupTable.IsLeftChildOf(3, 6));
        Assert.False(TargetLookupTable.IsLeftChildOf(3, 7));
    }

    [Fact]
    public void TheBinderKeepsTheLastPayloadTypeAndSendsNothingUntargeted()
    {
        Main main = Connected();
        NetworkEventBinder binder = main.Get<NetworkEventBinder>();
        List<object> got = new List<object>();
        binder.BindCommand<ByteValueData>(NetworkEvent.SetClientPing, new TestCommand(got));
        binder.BindCommand<SingleByteRecord>(NetworkEvent.SetClientPing, new TestCommand(got));
        Push(NetworkEvent.SetClientPing, new SingleByteRecord(7));
        // The second binding replaces the payload type for the event, yet both commands run.
        Assert.Equal(2, got.Count);
        // Both commands receive the payload rebuilt as SingleByteRecord.
        Assert.All(got, data => Assert.Equal(7, Assert.IsType<SingleByteRecord>(data).Value));

        int count = GameServer.Received.Count;
        binder.SendPayloadIfTargeted(NetworkEvent.SetClientPing, 0, new SingleByteRecord(1));
        // Target 0 counts as untargeted, so nothing is sent.
        Assert.Equal(count, GameServer.Received.Count);
        binder.SendPayloadIfTargeted(NetworkEvent.SetClientPing, 4, new SingleByteRecord(1));
        Assert.Equal(new byte[] { 1 }, Sent(NetworkEvent.SetClientPing));
        Assert.Equal(4, GameServer.Received.Last().Args[1]);
    }

    sealed class TestCommand : Svelto.Command.IInjectableCommand<object>
    {
        readonly List<object> got;
        object data;

        public TestCommand(List<object> got) { this.got = got; }

        public Svelto.Command.ICommand Inject(object dependency)
        {
            // Only the last injected payload is kept; Execute records it.
            data = dependency;
            return this;
        }

        public void Execute() { got.Add(data); }
    }
}
