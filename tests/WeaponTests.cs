using System;
using System.Collections.Generic;
using System.Linq;
using Fabric;
using Rewired;
using UnityEngine;
using Xunit;
using NetworkEvent = NetworkEvents.NetworkEvent;
using static BattleContext;

public class WeaponTests
{
    // The player's machine in its plainest form, eight bytes a cube (type id, cell x, y, z,
    // rotation): a chassis cube with a weapon in front of it.
    static byte[] Armed(byte weapon)
    {
        return new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, weapon, 0, 0, 0, 0, 0, 1, 0 };
    }

    // The local player's machine with the weapon, spawned at the point facing +z (or as turned)
    // and started in the battle.
    internal static MachineContext SpawnMine(Main main, byte weapon, Vector3 position, float turn = 0f)
    {
        return BattleContext.SpawnMine(main, Armed(weapon), position, turn);
    }

    static GameObject CubeObject(MachineContext machine, int index)
    {
        return machine.Registry.GetGameObject(machine.Cubes[index].GridPosition);
    }

    static void Near(float expected, float actual)
    {
        Assert.True(Math.Abs(expected - actual) < 1e-3f, "expected " + expected + " got " + actual);
    }

    [Fact]
    public void TheRailGunChargesThenItsBeamDamagesTheCubeItHitsAndTheShotAndChargeGoOut()
    {
        Main main = Battle();
        MachineContext bot = SpawnBot(main, new Vector3(0f, 0f, 20f));
        SpawnMine(main, 8, new Vector3(0f, 0.25f, 0f));
        main.Get<IStateService>().elr();

        // The first charge after the game starts takes the rail's second too; charged, the big
        // crosshair shows the one rail's cell charged.
        FrameLoop.Run(3);
        RailGunCrosshairInfo crosshair = main.Get<CrosshairWidget>().RailGunCrosshair;
        Assert.False(crosshair.bigParent.activeSelf);
        FrameLoop.Run(50);
        Assert.True(crosshair.gameObject.activeSelf);
        Assert.True(crosshair.bigParent.activeSelf);
        Assert.Equal(new[] { true, false, false, false }, crosshair.bigInfo.chargedCells.Select(c => c.enabled));
        Assert.Equal(crosshair.chargedColour.g, crosshair.bigInfo.chargedCells[0].color.g);
        Assert.Equal(new[] { "Charging", "Idle", "Charged" }, Sent(NetworkEvent.RailGunState, b => new RailGunStatePayload(b).state.ToString()));

        // Fire: the beam takes the rail's damage off the cube in its line, the hit report and
        // the rail going idle go out, and the rail charges again.
        Fire(true);
        FrameLoop.Run(2);
        Fire(false);
        Assert.Empty(FrameLoop.Exceptions);
        Assert.Equal(new[] { 400, 0, 0 }, bot.Cubes.Select(Lost));
        HitReport report = Sent(NetworkEvent.FireWeaponAtPlayer, b => new HitReport(b)).Single();
        Assert.Equal(Me, report.shooterId);
        Assert.Equal(new[] { Bot + ":400" }, report.hits.Select(h => h.ownerID + ":" + h.damage));
        Assert.Equal(new[] { "Charging", "Idle", "Charged", "Idle", "Charging" }, Sent(NetworkEvent.RailGunState, b => new RailGunStatePayload(b).state.ToString()));
        Assert.Contains("RailGunFire", EventManager.Instance.PostedEvents);
        Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<RailGunProjectile>().Count(p => p.gameObject.activeSelf));

        // Halfway through the second of charge (from the frame after the shot), the little
        // crosshair has turned halfway.
        FrameLoop.Run(26);
        Assert.False(crosshair.bigParent.activeSelf);
        Near(45f, crosshair.littleInfo.chargeParent.transform.localRotation.eulerAngles.z);
    }

    [Fact]
    public void APlasmaShotDamagesTheCubeItStrikesAndItsBlastTheNearestCubeOfAMachineBesideFallingOff()
    {
        Main main = Battle();
        MachineContext struck = SpawnBot(main, new Vector3(0f, 0f, 20f));
        MachineContext beside = SpawnBot(main, new Vector3(2f, 0f, 20f), 3);
        MachineContext far = SpawnBot(main, new Vector3(10f, 0f, 20f), 4);
        SpawnMine(main, 6, new Vector3(0f, 0.25f, 0f));

        // While the alignment rectifier runs the cannon may not fire: the failed-fire sound plays.
        main.Get<AlignmentRectifierComponent>().AlignmentRectifierStarted();
        Fire(true);
        FrameLoop.Run(2);
        Assert.Empty(Sent(NetworkEvent.FireEffect, b => b));
        Assert.Contains("PlasmaFailedFire", EventManager.Instance.PostedEvents);

        main.Get<AlignmentRectifierComponent>().AlignmentRectifierEnded();
        FrameLoop.Run(1);
        Fire(false);
        FrameLoop.Run(15);
        Assert.Empty(FrameLoop.Exceptions);
        FireEffectData shot = Sent(NetworkEvent.FireEffect, b => new FireEffectData(b)).Single();
        Assert.Equal(Me, shot.ShooterId);

        // The struck cube takes the blast's full damage; the other machine's nearest cube, a
        // quarter of the 2 radius away (its edge at x 0.75 against the hit at x 0 is three eighths
        // of it: 100 + (1 - 0.375) * 200), the rest; the machine out of reach nothing.
        Assert.Equal(new[] { 300, 0, 0 }, struck.Cubes.Select(Lost));
        Assert.Equal(225, beside.Cubes.Max(Lost));
        Assert.Equal(1, beside.Cubes.Count(c => Lost(c) > 0));
        Assert.All(far.Cubes, c => Assert.Equal(0, Lost(c)));
        Assert.Equal(2, Sent(NetworkEvent.FireWeaponAtPlayer, b => new HitReport(b)).Single().hits.Count);
    }

    static GameObject Ground(Vector3 top)
    {
        GameObject ground = new GameObject("ground");
        ground.transform.position = top + Vector3.down * 0.5f;
        ground.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 20f);
        return ground;
    }

    [Fact]
    public void AnAeroflakShellStrikesAGroundedMachineAndBurstsBesideAnAirborneOne()
    {
        Main main = Battle();
        MachineContext grounded = SpawnBot(main, new Vector3(10f, 0f, 0f), Bot, new Vector3(0f, 0f, 0f));
        GameObject ground = Ground(new Vector3(10f, 0f, 0f));
        MachineContext airborne = SpawnBot(main, new Vector3(20f, 0f, 2f), 3, new Vector3(10f, 0f, 2f));
        SpawnMine(main, 9, new Vector3(0f, 0.25f, 0f), 90f);

        // A grounded machine in the shell's line takes the direct hit's damage on the cube struck.
        Fire(true);
        FrameLoop.Run(1);
        Fire(false);
        FrameLoop.Run(10);
        Assert.Equal(new[] { 0, 0, 200 }, grounded.Cubes.Select(Lost).OrderBy(d => d));
        Assert.All(airborne.Cubes, c => Assert.Equal(0, Lost(c)));

        // With it gone, the next shell passes the airborne machine two cells off its line and
        // bursts at its closest: the nearest cube, its face 1.75 from the burst, takes the splash
        // falling off over the 4 radius from 300 to 100: 100 + (1 - 1.75 / 4) * 200, rounded up.
        grounded.CompoundCollider.SetActive(false);
        ground.SetActive(false);
        FrameLoop.Run(20);
        Fire(true);
        FrameLoop.Run(1);
        Fire(false);
        FrameLoop.Run(15);
        Assert.Empty(FrameLoop.Exceptions);
        Assert.Equal(new[] { 0, 0, 213 }, airborne.Cubes.Select(Lost).OrderBy(d => d));
        List<HitReport> reports = Sent(NetworkEvent.FireWeaponAtPlayer, b => new HitReport(b));
        Assert.Equal(new[] { Bot, 3 }, reports.Select(r => r.hits.Single().ownerID));
        Assert.Equal(2, Sent(NetworkEvent.FireEffect, b => b).Count);
        Assert.Contains("AeroflakFire", EventManager.Instance.PostedEvents);
    }

    [Fact]
    public void AnAeroflakShellFiredAlongDepthBurstsBesideAMachineAndAnyBlastSplashesThePlayersNearIt()
    {
        Main main = Battle();
        MachineContext airborne = SpawnBot(main, new Vector3(-2f, 0f, 20f), 3, new Vector3(-2f, 0f, 10f));
        MachineContext mine = SpawnMine(main, 9, new Vector3(0f, 0.25f, 0f));

        // Fired along the depth, the shell passes the machine two cells off its line and bursts at
        // its closest, as across: the nearest face 1.75 off takes 213.
        Fire(true);
        FrameLoop.Run(1);
        Fire(false);
        FrameLoop.Run(15);
        Assert.Empty(FrameLoop.Exceptions);
        Assert.Equal(new[] { 0, 0, 213 }, airborne.Cubes.Select(Lost).OrderBy(d => d));

        // A blast reported on the scenery still splashes the players in reach, and sounds on them:
        // the nearest face is 0.75 off, 100 + (1 - 0.75 / 4) * 200, rounded up.
        AeroflakCannonWeapon weapon = (AeroflakCannonWeapon)mine.Bodies[0].Root.GetComponentInChildren<Simulation.AeroflakCannon>().weapon;
        weapon.HandleBlastHit(new Vector3(-1f, 0.5f, 20f), Me, TargetType.Environment);
        Assert.Equal(new[] { 0, 0, 213 + 263 }, airborne.Cubes.Select(Lost).OrderBy(d => d));
        Assert.Contains("AeroflakImpactPlayerCube", EventManager.Instance.PostedEvents);
    }

    [Fact]
    public void AnOverclockLevelUpFromTheServerReachesTheLocalMachinesWeaponsOnly()
    {
        Main main = Battle();
        MachineContext bot = SpawnBot(main, new Vector3(0f, 0f, 20f));
        MachineContext mine = SpawnMine(main, 8, new Vector3(0f, 0.25f, 0f));
        main.Get<IStateService>().elr();

        // The local player's level-up adds a quarter to the rail's damage and shows on its
        // machine; another player's leaves the local weapons as they are.
        Push(NetworkEvent.OverclockLevelUp, new OverclockerLevelData { playerId = Me, level = 2, railgunDamage = 1.25f });
        Push(NetworkEvent.OverclockLevelUp, new OverclockerLevelData { playerId = Bot, level = 2, railgunDamage = 3f });
        FrameLoop.Run(3);
        GameObject effect = UnityEngine.Object.FindObjectsOfType<ParticleSystem>().First(p => p.name == "OverclockLevelUp" && p.gameObject.activeSelf).gameObject;
        Assert.Equal(mine.CompoundCollider.transform.position, effect.transform.position);
        Assert.Contains("OverclockLevelUp", EventManager.Instance.PostedEvents);

        FrameLoop.Run(50);
        Fire(true);
        FrameLoop.Run(2);
        Fire(false);
        Assert.Equal(new[] { 500, 0, 0 }, bot.Cubes.Select(Lost));
    }

    sealed class LevelUps : MonoBehaviour, ILevelUpTarget
    {
        public int count;
        public void LevelUp(OverclockerLevelData data) { count++; }
    }

    [Fact]
    public void ARebuiltMachineLevelsUpOnceAndTheOverclockWidensThePlasmaBlastButNotItsCoreDamage()
    {
        Main main = Battle();
        MachineContext struck = SpawnBot(main, new Vector3(0f, 0f, 20f));
        MachineContext beside = SpawnBot(main, new Vector3(3f, 0f, 20f), 3);
        MachineContext mine = SpawnMine(main, 6, new Vector3(0f, 0.25f, 0f));
        LevelUps levelUps = mine.Bodies[0].Root.gameObject.AddComponent<LevelUps>();
        main.Get<CommandBuilder>().Build<MachineStartCommand>().Setup(Me, 0, "me", mine).Execute();
        main.Get<CommandBuilder>().Build<MachineStartCommand>().Setup(Me, 0, "me", mine).Execute();

        // Built twice more, the machine's parts still take each level-up once.
        Push(NetworkEvent.OverclockLevelUp, new OverclockerLevelData { playerId = Me, level = 2, plasmaBlastRadius = 2f });
        Assert.Equal(1, levelUps.count);

        // The level doubles the blast's reach to 4 but leaves its core damage: the struck cube
        // takes 300, the machine beside (its face 1.75 off) 100 + (1 - 1.75 / 4) * 200, rounded up.
        FrameLoop.Run(1);
        Fire(true);
        FrameLoop.Run(1);
        Fire(false);
        FrameLoop.Run(15);
        Assert.Empty(FrameLoop.Exceptions);
        Assert.Equal(new[] { 300, 0, 0 }, struck.Cubes.Select(Lost));
        Assert.Equal(213, beside.Cubes.Max(Lost));
    }

    [Fact]
    public void AnotherPlayersRailChargeShowsOnItsCopyHere()
    {
        Main main = Battle();
        MachineContext bot = SpawnBot(main, new Vector3(0f, 0f, 20f), model: Armed(8));
        FrameLoop.Run(1);
        Transform muzzle = CubeObject(bot, 1).transform.Find("Muzzle");

        // The charging flash gives way to the charged one.
        Push(NetworkEvent.RailGunState, new RailGunStatePayload(Bot, Bot, bot.Cubes[1].GridPosition, RailGunController.ChargeState.Charging));
        Push(NetworkEvent.RailGunState, new RailGunStatePayload(Bot, Bot, bot.Cubes[1].GridPosition, RailGunController.ChargeState.Charged));
        Assert.Equal(1, muzzle.childCount);
        Assert.Equal("RailGunCharged", muzzle.GetChild(0).name);
        Assert.True(muzzle.GetChild(0).gameObject.activeSelf);
        Push(NetworkEvent.RailGunState, new RailGunStatePayload(Bot, Bot, bot.Cubes[1].GridPosition, RailGunController.ChargeState.Idle));
        Assert.Equal(0, muzzle.childCount);
        // Only the local player's rails send their state.
        Assert.Empty(Sent(NetworkEvent.RailGunState, b => b));
    }

    [Fact]
    public void TheLastRailSwitchedOffWhileChargingStopsItsChargeSounds()
    {
        Main main = Battle();
        MachineContext mine = SpawnMine(main, 8, new Vector3(0f, 0.25f, 0f));
        main.Get<IStateService>().elr();
        Fire(true);
        FrameLoop.Run(5);
        int events = EventManager.Instance.PostedEvents.Count, actions = EventManager.Instance.PostedActions.Count;

        CubeObject(mine, 1).SetActive(false);
        Fire(false);
        Assert.Equal(new[] { "RailGunPowerup", "RailGunHoldLoop" }, EventManager.Instance.PostedEvents.Skip(events));
        Assert.Equal(new[] { EventAction.StopSound, EventAction.StopSound }, EventManager.Instance.PostedActions.Skip(actions));
    }

    [Fact]
    public void AHitDealsTheCubeWhatItHasConductsTheRestAndPassesAShareToTheChassis()
    {
        Main main = Battle();
        MachineContext bot = SpawnBot(main, new Vector3(0f, 0f, 20f));
        MachineContext mine = SpawnMine(main, 8, new Vector3(0f, 0.25f, 0f));
        CubeDamageHandler damage = main.Get<CubeDamageHandler>();
        Rigidbody body = bot.Bodies[0].Root;
        Func<Dictionary<CubeEntity, int>, string> show = d => string.Join(",", d.Select(e => e.Key.GridPosition.x + ":" + e.Value).OrderBy(e => e));

        // 1400 on the row's end: its 1000 hit points, half the other 400 to the one cube beside.
        Assert.Equal("0:1000,1:200", show(damage.CalculateDamage(bot.Cubes[0], 1400, 0f, 0.5f, 1f, bot.Registry, body, TargetType.Player)));
        // In the middle the conducted half is shared by both neighbours.
        Assert.Equal("0:100,1:1000,2:100", show(damage.CalculateDamage(bot.Cubes[1], 1400, 0f, 0.5f, 1f, bot.Registry, body, TargetType.Player)));
        // A weapon passes a quarter of its damage to the chassis it sits on; chassis does not.
        Dictionary<CubeEntity, int> weapon = damage.CalculateDamage(mine.Cubes[1], 400, 0.25f, 0f, 1f, mine.Registry, body, TargetType.Player);
        Assert.Equal(new[] { 100, 400 }, mine.Cubes.Select(c => weapon[c]));
        Assert.Equal("1:400", show(damage.CalculateDamage(bot.Cubes[1], 400, 0.25f, 0f, 1f, bot.Registry, body, TargetType.Player)));
        // Protonium (team bases, towers) takes the scaled damage; nothing is dealt to no cube.
        Assert.Equal("1:800", show(damage.CalculateDamage(bot.Cubes[1], 400, 0f, 0f, 2f, bot.Registry, body, TargetType.TeamBase)));
        Assert.Empty(damage.CalculateDamage(null, 400, 0f, 0f, 1f, bot.Registry, body, TargetType.Player));

        List<BeamHit> hits = new List<BeamHit>();
        damage.CollectHits(Bot, damage.CalculateDamage(bot.Cubes[2], 300, 0f, 0f, 1f, bot.Registry, body, TargetType.Player), ref hits, TargetType.Player, bot.Registry);
        Assert.Equal(new[] { Bot + ":300" }, hits.Select(h => h.ownerID + ":" + h.damage));
        Assert.Equal(bot.Cubes[2].GridPosition, hits[0].chunkBlockIndex);
    }
}
