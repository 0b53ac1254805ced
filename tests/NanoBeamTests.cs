using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fabric;
using Rewired;
using Simulation;
using Svelto.Command;
using Svelto.DataStructures;
using UnityEngine;
using Xunit;
using NetworkEvent = NetworkEvents.NetworkEvent;

public class NanoBeamTests
{
    const int WeaponId = 7;
    const int Me = 1, Bot = 2, FireAxis = 90, SecondFireAxis = 91;

    static BeamHit Hit(int owner, int x, int damage, bool drawn = false)
    {
        // x is cast to byte, so it has to stay within 0 to 255; y and z are always 1 and 2.
        return new BeamHit { ownerID = owner, chunkBlockIndex = new Byte3((byte)x, 1, 2), damage = damage, hitFrame = drawn };
    }

    // A batch entry as the beam controller fills it: aim origin, hit point, struck cell, target
    // index, fusion hit, beam stopped, hit offset, weapon id, weapon cell, armour and heal hits, ratio.
    static PositionedSpawnData Entry(int weaponId, int target, bool fusion, bool stopped, List<BeamHit> armour, List<BeamHit> heal, float ratio)
    {
        PositionedSpawnData entry = new PositionedSpawnData();
        entry.Initialize(Vector3.zero, new Vector3(0f, 1f, 20f), new Byte3(1, 2, 3), target, fusion, stopped, new Vector3(0.25f, -0.5f, 12f), weaponId, new Byte3(4, 5, 6), armour, heal, ratio);
        return entry;
    }

    static MachineStateSerializer Batch(params PositionedSpawnData[] entries)
    {
        MachineStateSerializer batch = new MachineStateSerializer();
        batch.SetEntries(new FasterList<PositionedSpawnData>(entries));
        return batch;
    }

    [Fact]
    public void ABatchOfBeamHitsReadsBackAsTheSameHits()
    {
        // Hits run in groups of one owner; an owner coming back starts a new group.
        List<BeamHit> armour = new List<BeamHit> { Hit(3, 0, 15), Hit(3, 1, 15, true), Hit(9, 4, 32767), Hit(3, 2, 1) };
        List<BeamHit> heal = new List<BeamHit> { Hit(5, 6, 40, true) };
        // Both entries share one armour list; the first is a fusion hit still firing, the second
        // has stopped and has no heal list.
        MachineStateSerializer batch = Batch(Entry(WeaponId, 2, true, false, armour, heal, 0.75f), Entry(WeaponId, 8, false, true, armour, null, 0.75f));

        MachineStateSerializer read = new MachineStateSerializer(batch.Serialize());

        Assert.Equal(WeaponId, read.Level);
        Assert.Equal(0.75f, read.Timestamp);
        Assert.Equal(2, read.GetEntries().Count);
        PositionedSpawnData first = read.GetEntries()[0];
        // Read back, legs holds the armour hits, spareLegs the heal hits, targetCode the struck
        // cell, positionCode the weapon cell, teamId the target index, isActive the fusion hit and
        // isLocked the stopped flag.
        Assert.Equal(armour, first.legs);
        Assert.Equal(heal, first.spareLegs);
        Assert.Equal(new Byte3(1, 2, 3), first.targetCode);
        Assert.Equal(new Byte3(4, 5, 6), first.positionCode);
        Assert.Equal(2, first.teamId);
        Assert.True(first.isActive);
        Assert.False(first.isLocked);
        // The offset travels in 16 bits over +-1024 m.
        Assert.True(Vector3.Distance(new Vector3(0.25f, -0.5f, 12f), first.origin) < 0.04f);
        PositionedSpawnData second = read.GetEntries()[1];
        Assert.Equal(8, second.teamId);
        Assert.True(second.isLocked);
        // A null heal list goes out as no hits and reads back as an empty list, not null.
        Assert.Empty(second.spareLegs);
    }

    [Fact]
    public void TheBatchCarriesTheFirstEntrysWeaponAndRatioForAllAndRejectsShortData()
    {
        MachineStateSerializer batch = Batch(Entry(WeaponId, 2, false, false, new List<BeamHit> { Hit(3, 0, 15) }, null, 0.5f), Entry(11, 4, false, false, new List<BeamHit>(), null, 0.9f));
        // The ratio is taken from the first entry as soon as the entries are set, before any
        // serialization.
        Assert.Equal(0.5f, batch.Timestamp);

        MachineStateSerializer read = new MachineStateSerializer(batch.Serialize());
        // The second entry's weapon id 11 and ratio 0.9 are dropped: every entry reads back with
        // the first entry's, in legCount and weight.
        Assert.All(read.GetEntries(), e => Assert.Equal(WeaponId, e.legCount));
        Assert.All(read.GetEntries(), e => Assert.Equal(0.5f, e.weight));

        // An empty batch is its count alone, keeps the last ratio and reads back as an empty list.
        batch.SetEntries(new FasterList<PositionedSpawnData>());
        Assert.Equal(0.5f, batch.Timestamp);
        Assert.Equal(BitConverter.GetBytes(0), batch.Serialize());
        Assert.Empty(new MachineStateSerializer(batch.Serialize()).GetEntries());

        // A count that the bytes cannot hold is refused before anything is read.
        byte[] bytes = Batch(Entry(WeaponId, 2, false, false, null, null, 1f)).Serialize();
        // The count is the first four bytes; this claims 3 entries against the data of 1.
        BitConverter.GetBytes(3).CopyTo(bytes, 0);
        Assert.Throws<InvalidDataException>(() => new MachineStateSerializer(bytes));
    }

    // Main with the client connected to the game server.
    static Main Connected()
    {
        GameServer.Reset();
        Main main = MainContext.Start();
        main.Get<INetworkConnectionClient>().Connect("localhost", 25000);
        return main;
    }

    static byte[] Sent(NetworkEvent networkEvent)
    {
        // Last picks the most recent send of that event; the payload travels base64-encoded as the
        // third argument.
        GameServer.Call call = GameServer.Received.Last(c => (int)c.Args[0] == (int)networkEvent);
        return Convert.FromBase64String((string)call.Args[2]);
    }

    [Fact]
    public void EachTargetTypesBatchGoesOutUnderItsOwnEventAsTheSerializerWroteIt()
    {
        Main main = Connected();
        CommandBuilder commands = main.Get<CommandBuilder>();
        List<BeamHit> hits = new List<BeamHit> { Hit(3, 0, 15), Hit(3, 1, 20, true) };
        MachineStateSerializer batch = Batch(Entry(WeaponId, 2, false, false, hits, null, 1f));

        // The player batch's damage is applied here, for the shooter it names (its weapon id).
        main.Get<TargetLookupTable>().AddToGroup(TargetType.Player, WeaponId, WeaponId);
        // The same batch goes to all three target-type commands.
        ICommand[] send = { commands.Build<NanoBeamFireCommand2>().Inject(batch), commands.Build<TeamBaseNanoBeamCommand>().Inject(batch), commands.Build<FusionTowerFireCommand>().Inject(batch) };
        NetworkEvent[] events = { NetworkEvent.NanoBeamFireAtPlayer, NetworkEvent.NanoBeamFireAtTeamBase, NetworkEvent.NanoBeamFireAtFusionTower };
        int before = GameServer.Received.Count;
        for (int i = 0; i < send.Length; i++)
        {
            send[i].Execute();
            // The bytes sent equal a fresh Serialize of the same batch, so each command sends the
            // serializer's output unchanged.
            Assert.Equal(batch.Serialize(), Sent(events[i]));
            Assert.Equal(hits, new MachineStateSerializer(Sent(events[i])).GetEntries()[0].legs);
        }
        // One call per command and no other traffic while sending.
        Assert.Equal(before + 3, GameServer.Received.Count);
    }

    [Fact]
    public void TheBeamUpdatesGoOutAsTheBufferHoldsThemWhenSent()
    {
        Main main = Connected();
        FasterList<BeamUpdateData> updates = new FasterList<BeamUpdateData>();
        ICommand send = main.Get<CommandBuilder>().Build<NanoBeamFireCommand>().Inject(new ItemSink(updates));

        // The buffer fills after the command got it, as the scheduler does each frame.
        BeamUpdateData update = new BeamUpdateData();
        // The six flags fill bits 0 to 5 of one byte in the order given, so true, false, false,
        // true, true, false reads back as 1 | 8 | 16 = 25.
        update.Set(WeaponId, new Byte3(4, 5, 6), new Vector3(0f, 1f, 20f), true, false, false, true, true, false, TargetType.TeamBase, 0.5f);
        updates.Add(update);
        send.Execute();

        byte[] sent = Sent(NetworkEvent.NanoBeamFireState);
        // The count is 1 although the update was added after Inject, so Execute sends what the
        // list holds at that moment.
        Assert.Equal(1, BitConverter.ToInt32(sent, 0));
        // After the 4-byte count come the weapon id and the weapon cell, a byte each, then the hit
        // point as three 16-bit values, so z sits at offset 12 and the flags at 14.
        Assert.Equal(new byte[] { WeaponId, 4, 5, 6 }, sent.Skip(4).Take(4));
        // The last argument is decimal places, so 20 m only has to come back through compression
        // to within rounding at one place.
        Assert.Equal(20f, DataCompressor.DecompressFloat(BitConverter.ToInt16(sent, 12), DataCompressor.CompressionType.MachinePosition), 1);
        // hasHit, hitTarget and started; then the target type and the ratio.
        Assert.Equal(new byte[] { 1 | 8 | 16, (byte)TargetType.TeamBase }, sent.Skip(14).Take(2));
        Assert.Equal(0.5f, BitConverter.ToSingle(sent, 16));
    }

    static GameObject Effect(Dictionary<string, GameObject> effects, string name)
    {
        GameObject effect = new GameObject(name);
        effect.AddComponent<ParticleSystem>();
        // Effects start inactive so a test can see which one the beam switches on.
        effect.SetActive(false);
        effects[name] = effect;
        return effect;
    }

    static T Beam<T>(GameObject root, string name) where T : NanoBeamLaserGfx
    {
        GameObject beamObject = new GameObject(name);
        beamObject.transform.parent = root.transform;
        T beam = beamObject.AddComponent<T>();
        beam.beam = new GameObject("Mesh").transform;
        beam.beam.parent = beamObject.transform;
        return beam;
    }

    // The beam prefab as the beam controller sets it up, with a range of 20 m, after its Start.
    static NanoBeamGfxController BeamVisuals(Dictionary<string, GameObject> effects)
    {
        MainContext.Start();
        // Tagged MainCamera, the tag Unity's Camera.main looks for.
        GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0f, 5f, -5f);
        camera.AddComponent<Camera>();
        GameObject root = new GameObject("NanoBeam");
        NanoBeamGfxController gfx = root.AddComponent<NanoBeamGfxController>();
        gfx.NormalBeam = Beam<NanoBeamLaserGfx>(root, "Laser");
        gfx.AttackingBeam = Beam<NanoBeamGfx>(root, "Disruptor");
        gfx.Effects = new BeamEffects { LaserStart = "LaserStart", LaserLoop = "LaserLoop", LaserEnd = "LaserEnd", DisruptorStart = "DisruptorStart", DisruptorLoop = "DisruptorLoop", DisruptorEnd = "DisruptorEnd", AudioHitGround = "HitGround", AudioHitFusionShield = "HitShield", AudioHitElectroPlateLoop = "HitElectroplate" };
        gfx.MaxRange = 20f;
        gfx.HealingEffect = Effect(effects, "Heal");
        gfx.AttackingEffect = Effect(effects, "Attack");
        gfx.ProtoniumEffect = Effect(effects, "Protonium");
        gfx.DustImpactEffect = Effect(effects, "Dust");
        gfx.HitSelfEffect = Effect(effects, "HitSelf");
        gfx.FusionShieldEffect = Effect(effects, "Shield");
        gfx.MuzzleFlash = Effect(effects, "Muzzle");
        gfx.MuzzleFlashAttack = Effect(effects, "MuzzleAttack");
        // One frame runs the controller's Start; the events posted so far are then cleared so each
        // test's list of posted events starts empty.
        FrameLoop.RunFrame();
        EventManager.Instance.PostedEvents.Clear();
        return gfx;
    }

    [Fact]
    public void TheBeamGrowsToTheHitDistanceOverFramesFollowsItAndShrinksAwayWhenStopped()
    {
        Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();
        NanoBeamGfxController gfx = BeamVisuals(effects);
        NanoBeamLaserGfx laser = gfx.NormalBeam;
        Assert.False(laser.gameObject.activeSelf);

        BeamState state = new BeamState { started = true, hasHit = true, hitTargetType = TargetType.Environment };
        gfx.StartBeam(new Vector3(0f, 0f, 10f), 10f, ref state, Vector3.up);
        Assert.True(laser.gameObject.activeSelf);
        Assert.True(laser.IsTweening);
        Assert.True(effects["Muzzle"].activeSelf);

        // Half the range grows in 0.05 s: 2.5 local units a metre, from the prefab's 1.
        FrameLoop.RunFrame();
        // Partway through the grow, anywhere between the prefab's 1 and the full 25.
        Assert.InRange(laser.transform.localScale.z, 2f, 24f);
        Assert.False(effects["Dust"].activeSelf);
        FrameLoop.Run(2);
        // Fully grown: 10 m at 2.5 local units a metre gives 25.
        Assert.Equal(25f, laser.transform.localScale.z, 3);
        Assert.False(laser.IsTweening);
        // Grown, it shows the impact where it meets the ground.
        Assert.True(effects["Dust"].activeSelf);
        Assert.Equal(new Vector3(0f, 0f, 10f), effects["Dust"].transform.position);

        state.started = false;
        gfx.UpdateBeam(new Vector3(0f, 0f, 4f), 4f, ref state, Vector3.up);
        // With started cleared the update sets the length at once, with no tween: 4 m gives 10.
        Assert.Equal(10f, laser.transform.localScale.z, 3);
        Assert.Equal(new Vector3(0f, 0f, 4f), effects["Dust"].transform.position);

        gfx.StopBeam();
        Assert.False(laser.IsActive);
        Assert.False(effects["Dust"].activeSelf);
        FrameLoop.Run(2);
        // Two frames into the shrink the length lies between 10 and 0 and the object is still
        // shown.
        Assert.InRange(laser.transform.localScale.z, 0.5f, 9.5f);
        Assert.True(laser.gameObject.activeSelf);
        FrameLoop.Run(4);
        Assert.Equal(0f, laser.transform.localScale.z, 3);
        // The object switches off only once the shrink reaches 0.
        Assert.False(laser.gameObject.activeSelf);
        Assert.Equal(new[] { "LaserLoop", "LaserStart", "HitGround", "HitGround", "LaserLoop", "LaserEnd" }, EventManager.Instance.PostedEvents);
    }

    [Fact]
    public void ABeamDisabledWhileGrowingFollowsItsHitAgainOnceEnabled()
    {
        NanoBeamGfxController gfx = BeamVisuals(new Dictionary<string, GameObject>());
        BeamState state = new BeamState { started = true, hasHit = true, hitTargetType = TargetType.Environment };
        gfx.StartBeam(new Vector3(0f, 0f, 10f), 10f, ref state, Vector3.up);
        gfx.gameObject.SetActive(false);
        gfx.gameObject.SetActive(true);
        // Disabling the object ends the grow tween, so the next update sets the length directly: 4
        // m gives 10.
        Assert.False(gfx.NormalBeam.IsTweening);
        gfx.UpdateBeam(new Vector3(0f, 0f, 4f), 4f, ref state, Vector3.up);
        Assert.Equal(10f, gfx.NormalBeam.transform.localScale.z, 3);
    }

    [Fact]
    public void OnATargetTheDisruptorTakesOverAndTheImpactShowsWhatTheBeamDoesThere()
    {
        Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();
        NanoBeamGfxController gfx = BeamVisuals(effects);
        Vector3 point = new Vector3(0f, 0f, 10f);
        BeamState state = new BeamState { started = true };
        gfx.StartBeam(point, 10f, ref state, Vector3.up);
        FrameLoop.Run(3);

        // An ally's cube, electroplated: the disruptor grows, then the laser goes.
        state = new BeamState { hasHit = true, hitTarget = true, isFusionHit = true, hitLiveCube = true, hitTargetType = TargetType.Player };
        gfx.UpdateBeam(point, 10f, ref state, Vector3.up);
        // The disruptor grows while the laser stays on; the laser goes only once the disruptor has
        // grown.
        Assert.True(gfx.AttackingBeam.IsTweening);
        Assert.True(gfx.NormalBeam.gameObject.activeSelf);
        FrameLoop.Run(3);
        Assert.False(gfx.NormalBeam.gameObject.activeSelf);
        Assert.Equal(25f, gfx.AttackingBeam.transform.localScale.z, 3);
        // A fusion hit on the cube shows the heal impact; without the fusion hit the attack impact
        // shows instead.
        Assert.True(effects["Heal"].activeSelf);
        Assert.True(effects["MuzzleAttack"].activeSelf);
        Assert.Contains("HitElectroplate", EventManager.Instance.PostedEvents);

        state.isFusionHit = false;
        gfx.UpdateBeam(point, 10f, ref state, Vector3.up);
        Assert.True(effects["Attack"].activeSelf);
        Assert.False(effects["Heal"].activeSelf);

        state.hitTargetType = TargetType.TeamBase;
        gfx.UpdateBeam(point, 10f, ref state, Vector3.up);
        Assert.True(effects["Protonium"].activeSelf);

        // A protected target turns the laser back on, with the beam bouncing back on itself.
        state.isProtected = true;
        gfx.UpdateBeam(point, 10f, ref state, Vector3.up);
        // Protected, the disruptor stops at once and shrinks away over the following frames.
        Assert.False(gfx.AttackingBeam.IsActive);
        FrameLoop.Run(6);
        Assert.False(gfx.AttackingBeam.gameObject.activeSelf);
        Assert.True(effects["HitSelf"].activeSelf);

        // Off the target, a fusion shield shows its own impact.
        state = new BeamState { hasHit = true, hitTargetType = TargetType.FusionShield };
        gfx.UpdateBeam(point, 10f, ref state, Vector3.up);
        Assert.True(effects["Shield"].activeSelf);
        Assert.False(effects["HitSelf"].activeSelf);
    }

    // A battle with a camera (the beam aims from it), the second fire button mapped too and both
    // released.
    static Main BeamBattle()
    {
        Main main = BattleContext.Battle();
        // The action is added only when absent, so building a second battle does not map it twice.
        if (ReInput.mapping.GetAction(WeaponManager.Fire2Action) == null)
            ReInput.mapping.AddAction(new InputAction(SecondFireAxis, WeaponManager.Fire2Action, 0));
        // Released at the start, so the second button fires only while a test holds it.
        ReInput.players.GetPlayer(0).SetAxis(SecondFireAxis, 0f);
        GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0f, 5f, -5f);
        camera.AddComponent<Camera>();
        return main;
    }

    static string Hits(List<MachineStateSerializer> batches, Func<PositionedSpawnData, List<BeamHit>> hits)
    {
        // Hits print as owner:x:damage, joined by commas within a batch and by spaces between
        // batches; " " means two batches with no hits of that kind.
        return string.Join(" ", batches.Select(b => string.Join(",", b.GetEntries().SelectMany(hits).Select(h => h.ownerID + ":" + h.chunkBlockIndex.x + ":" + h.damage))));
    }

    static void Hold(int frames, int axis = FireAxis)
    {
        ReInput.players.GetPlayer(0).SetAxis(axis, 1f);
        FrameLoop.Run(frames);
        ReInput.players.GetPlayer(0).SetAxis(axis, 0f);
        // Two frames after release let the stopping batch go out before the checks.
        FrameLoop.Run(2);
        Assert.Empty(FrameLoop.Exceptions);
    }

    static List<MachineStateSerializer> PlayerBatches()
    {
        return BattleContext.Sent(NetworkEvent.NanoBeamFireAtPlayer, b => new MachineStateSerializer(b));
    }

    [Fact]
    public void HeldOnAnEnemyTheBeamDamagesTheCubeOverTheSecondsOfContactAndSendsTheHitsInBatches()
    {
        Main main = BeamBattle();
        MachineContext bot = BattleContext.SpawnBot(main, new Vector3(0f, 0f, 10f));
        WeaponTests.SpawnMine(main, 11, new Vector3(0f, 0.25f, 0f));
        FrameLoop.Run(1);
        Hold(12);

        // 500 a second: contact counts from the frame after the start, and a batch goes out once
        // more than 0.1 s has built up (0.12 s, truncated to 59), the rest when the beam stops.
        Assert.Equal(new[] { 119, 0, 0 }, bot.Cubes.Select(BattleContext.Lost));
        List<MachineStateSerializer> batches = PlayerBatches();
        Assert.Equal("2:0:59 2:0:60", Hits(batches, e => e.legs));
        // Level reads back as 1, the local player's id in Me.
        Assert.All(batches, b => Assert.Equal(1, b.Level));
        Assert.False(batches[0].GetEntries()[0].isLocked);
        // Only the last batch, sent on release, is marked stopped in isLocked.
        Assert.True(batches[1].GetEntries()[0].isLocked);
        // The start goes out as a beam update (hasHit, hitTarget, started); batches replace them.
        byte[] update = BattleContext.Sent(NetworkEvent.NanoBeamFireState, b => b).Single();
        // Offsets 14 and 15 are the flags byte and the target type, laid out as in the update
        // buffer test.
        Assert.Equal(1 | 8 | 16, update[14]);
        Assert.Equal((byte)TargetType.Player, update[15]);
        // Not firing, nothing goes out.
        FrameLoop.Run(10);
        Assert.Equal(2, PlayerBatches().Count);
    }

    [Fact]
    public void OnAnAllyTheBeamHealsItsDamagedCubeByTheLargerOfItsBoostAndTheMachinesMultiplier()
    {
        Main main = BeamBattle();
        MachineContext ally = BattleContext.SpawnBot(main, new Vector3(0f, 0f, 10f));
        // The bot joins team 0, making it an ally for this test.
        main.Get<GameplayRules>().SetTeam(TargetType.Player, Bot, 0);
        WeaponTests.SpawnMine(main, 11, new Vector3(0f, 0.25f, 0f));
        BeamHit hit = new BeamHit { ownerID = Bot, chunkBlockIndex = ally.Cubes[0].GridPosition, damage = 600, hitFrame = true };
        // The ally's first cube is damaged by 600 beforehand so there is something to heal.
        main.Get<CubeDestructionEffects>().ApplyHits(new List<BeamHit> { hit }, Me, 0f, TargetType.Player);
        FrameLoop.Run(1);

        // 400 a second over 0.12 s, rounded up; the heals ride on the player batch.
        Hold(12);
        // 400 × 0.12 = 48 per batch, two batches: 96 healed.
        Assert.Equal(600 - 96, BattleContext.Lost(ally.Cubes[0]));
        Assert.Equal("2:0:48 2:0:48", Hits(PlayerBatches(), e => e.spareLegs));
        Assert.Equal(" ", Hits(PlayerBatches(), e => e.legs));

        main.Get<HealModifiers>().SetHealMultiplier(Bot, 2f);
        Hold(12);
        // Twice as fast over the same contact, each batch rounded up.
        Assert.Equal(504 - 193, BattleContext.Lost(ally.Cubes[0]));
    }

    [Fact]
    public void TheSecondButtonAutoAimsAtTheEnemyInRangeAndTheBeamTurnsOntoIt()
    {
        Main main = BeamBattle();
        MachineContext side = BattleContext.SpawnBot(main, new Vector3(8f, 0f, 4f));
        // The far bot is sqrt(40² + 40²) ≈ 56.6 m off, beyond the 50 m range.
        MachineContext far = BattleContext.SpawnBot(main, new Vector3(-40f, 0f, 40f), 3);
        MachineContext mine = WeaponTests.SpawnMine(main, 11, new Vector3(0f, 0.25f, 0f));
        FrameLoop.Run(1);

        // Nothing lies ahead; the enemy 57 m off is out of the 50 m range.
        Hold(12, SecondFireAxis);
        Transform beam = mine.Registry.GetGameObject(mine.Cubes[1].GridPosition).transform;
        Vector3 toTarget = side.Bodies[0].Root.worldCenterOfMass - beam.position;
        // A dot product over 0.999 means within about 2.6 degrees of the target's centre of mass.
        Assert.True(Vector3.Dot(beam.forward, toTarget.normalized) > 0.999f);
        Assert.True(BattleContext.Lost(side.Cubes[0]) + BattleContext.Lost(side.Cubes[1]) + BattleContext.Lost(side.Cubes[2]) > 0);
        Assert.All(far.Cubes, c => Assert.Equal(0, BattleContext.Lost(c)));
        // Hits on the side bot carry owner Bot.
        Assert.Equal(Bot, PlayerBatches()[0].GetEntries()[0].legs[0].ownerID);
    }

    [Fact]
    public void AutoAimPrefersTheEnemyAheadOfTheCameraToANearerOneBehind()
    {
        Main main = BeamBattle();
        MachineContext ahead = BattleContext.SpawnBot(main, new Vector3(6f, 0f, 12f));
        // This bot is nearer, about 8.9 m against 13.4 m, but lies behind the camera at z = -5.
        MachineContext behind = BattleContext.SpawnBot(main, new Vector3(-4f, 0f, -8f), 3);
        WeaponTests.SpawnMine(main, 11, new Vector3(0f, 0.25f, 0f));
        FrameLoop.Run(1);

        Hold(12, SecondFireAxis);
        Assert.True(ahead.Cubes.Sum(BattleContext.Lost) > 0);
        Assert.Equal(0, behind.Cubes.Sum(BattleContext.Lost));
    }

    [Fact]
    public void ATeamBasesHitsGoOutUnderItsOwnEventAndWaitOnTheServer()
    {
        Main main = BeamBattle();
        GameObject root = new GameObject("Base");
        root.transform.position = new Vector3(0f, 0f, 10f);
        Rigidbody body = root.AddComponent<Rigidbody>();
        // A one-cube team base, registered under id 5 in each registry below.
        CubeEntity cube = new CubeEntity(main.Get<CubeTypeProvider>().CubeTypeDataOf(new CubeTypeID(1)).cubeData, new Byte3(0, 0, 0), 0);
        GameObject cubeObject = new GameObject("Cube");
        cubeObject.transform.SetParent(root.transform, false);
        cubeObject.AddComponent<BoxCollider>().size = Vector3.one;
        CubeEventBus cubes = new CubeEventBus();
        cubes.AddCube(cube, cubeObject);
        main.Get<FactoryRegistry>().Register(TargetType.TeamBase, 5, cubes);
        main.Get<TargetLookupTable>().AddToGroup(TargetType.TeamBase, 5, 5);
        main.Get<RigidbodyRegistry>().Register(TargetType.TeamBase, 5, body);
        main.Get<ArenaLayout>().Register(TargetType.TeamBase, 5, root);
        WeaponTests.SpawnMine(main, 11, new Vector3(0f, 0.25f, 0f));
        FrameLoop.Run(1);

        Hold(12);
        List<MachineStateSerializer> batches = BattleContext.Sent(NetworkEvent.NanoBeamFireAtTeamBase, b => new MachineStateSerializer(b));
        Assert.Equal("5:0:59 5:0:60", Hits(batches, e => e.legs));
        // The hits go out but the cube loses nothing; team base damage waits on the server.
        Assert.Equal(0, BattleContext.Lost(cube));
        Assert.Empty(PlayerBatches());
    }
}
