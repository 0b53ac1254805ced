using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using NetworkEvent = NetworkEvents.NetworkEvent;

public class RemoteHitTests
{
    const int Me = 1, Bot = 2, Base = 7;

    // Another player's machine (eight bytes a cube: type, cell, turn): a chassis cube with a tesla
    // ram, a rail gun, a plasma launcher, a laser and a nano beam around it.
    static readonly byte[] Shooter = { 1, 0, 0, 0, 1, 0, 0, 0, 20, 0, 0, 0, 0, 0, 0, 0, 8, 0, 0, 0, 1, 0, 1, 0, 6, 0, 0, 0, 2, 0, 0, 0,
                                       5, 0, 0, 0, 1, 1, 0, 0, 11, 0, 0, 0, 2, 0, 1, 0 };
    static readonly Byte3 Ram = new Byte3(0, 0, 0), Rail = new Byte3(1, 0, 1), Plasma = new Byte3(2, 0, 0), Laser = new Byte3(1, 1, 0), Nano = new Byte3(2, 0, 1);

    // The battle (with the main camera, which rams shake) and the other player's machine on team
    // 1, away from this player's team base on team 0.
    static Main Battle(out MachineContext shooter, out MachineContext teamBase)
    {
        Main main = BattleContext.Battle();
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>().gameObject.AddComponent<CameraShake>();
        main.Get<GameplayRules>().SetTeam(TargetType.Player, Me, 0);
        teamBase = TeslaTests.SpawnRow(main, TargetType.TeamBase, Base, 0, Vector3.zero);
        shooter = TeslaTests.SpawnRow(main, TargetType.Player, Bot, 1, new Vector3(20f, 0f, 0f), Shooter);
        FrameLoop.Run(1);
        return main;
    }

    static void Push(NetworkEvent networkEvent, SerializablePayload payload)
    {
        BattleContext.Push(networkEvent, payload);
        FrameLoop.Run(1);
    }

    static FireCommandData Miss(int shooter, Byte3 weapon, Vector3 point, bool blocked)
    {
        FireCommandData miss = new FireCommandData();
        miss.Set(shooter, weapon, point, Vector3.up, false, blocked, TargetType.Environment);
        return miss;
    }

    static TeamBaseData BaseHit(int shooter, Byte3 weapon, CubeEntity cube, Vector3 offset)
    {
        BeamHit hit = new BeamHit { ownerID = Base, chunkBlockIndex = cube.GridPosition, damage = 300, hitFrame = true };
        return new TeamBaseData { vsf = shooter, vsg = weapon, vsh = offset, vsi = Vector3.forward, vsj = { hit }, vsk = 2f };
    }

    static List<Vector3> Shown(string effect)
    {
        return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == effect && g.activeInHierarchy)
            .Select(g => g.transform.position).ToList();
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
    }

    static Vector3 Centre(MachineContext machine, CubeEntity cube)
    {
        return machine.Registry.GetGameObject(cube.GridPosition).transform.position;
    }

    [Fact]
    public void AnotherPlayersMissIsReplayedWithItsWeaponsEffectAndABaseHitDamagesTheCubesItNames()
    {
        MachineContext shooter, teamBase;
        Battle(out shooter, out teamBase);

        // The rail's shot that missed lands where it was sent: the miss shows there, and the beam
        // flies to it from the enemy rail's muzzle.
        Vector3 point = new Vector3(20f, 0f, 30f);
        Push(NetworkEvent.FireWeapon, Miss(Bot, Rail, point, false));
        Assert.Empty(FrameLoop.Exceptions);
        Assert.Equal(new[] { point }, Shown("RailGunMiss"));
        Assert.Single(Shown("RailGunProjectile_E"));

        // The plasma's shot that struck its shooter (or a shield) shows the self-hit blast.
        Push(NetworkEvent.FireWeapon, Miss(Bot, Plasma, point + Vector3.right, true));
        Assert.Equal(new[] { point + Vector3.right }, Shown("PlasmaHitSelf"));

        // The laser's lands where it was sent too.
        Push(NetworkEvent.FireWeapon, Miss(Bot, Laser, point + Vector3.left, false));
        Assert.Empty(FrameLoop.Exceptions);
        Near(point + Vector3.left, Shown("LaserMiss").Single());

        // A shot's hits on the base, passed on by the server: the cube named takes them, and the
        // rail's enemy impact and the protonium's show on it, shifted as sent.
        Push(NetworkEvent.TeamBaseHit, BaseHit(Bot, Rail, teamBase.Cubes[1], Vector3.up * 0.25f));
        Assert.Equal(new[] { 0, 300, 0 }, teamBase.Cubes.Select(BattleContext.Lost));
        Vector3 struck = Centre(teamBase, teamBase.Cubes[1]) + Vector3.up * 0.25f;
        Assert.Equal(new[] { struck }, Shown("RailGunImpact_E"));
        Assert.Equal(new[] { struck }, Shown("RailGunProtoniumHit_E"));
    }

    [Fact]
    public void AnUnknownMachinesRailChargeIsPassedOverAndABeamOnABaseWhoseIdIsNotItsTeamReplaysItsImpact()
    {
        MachineContext shooter, teamBase;
        Main main = Battle(out shooter, out teamBase);
        Push(NetworkEvent.RailGunState, new RailGunStatePayload(99, 99, Rail, RailGunController.ChargeState.Charged));
        Assert.Empty(FrameLoop.Exceptions);

        // The beam batch names the base by its team (0); the impact finds the base of id 7.
        List<Vector3> impacts = new List<Vector3>();
        main.Get<IZoneService>().AddImpactListener((beam, state, at) => impacts.Add(at));
        PositionedSpawnData entry = new PositionedSpawnData();
        entry.Initialize(Vector3.zero, Vector3.forward, teamBase.Cubes[1].GridPosition, 0, false, false, Vector3.zero, Bot, Nano,
            new List<BeamHit> { new BeamHit { ownerID = Base, chunkBlockIndex = teamBase.Cubes[1].GridPosition, damage = 200, hitFrame = true } }, new List<BeamHit>(), 1f);
        MachineStateSerializer beams = new MachineStateSerializer();
        beams.SetEntries(new Svelto.DataStructures.FasterList<PositionedSpawnData>(new[] { entry }));
        Push(NetworkEvent.TeamBaseNanoBeamHit, beams);
        Assert.Equal(new[] { 0, 200, 0 }, teamBase.Cubes.Select(BattleContext.Lost));
        Assert.Equal(new[] { Centre(teamBase, teamBase.Cubes[1]) }, impacts);
    }

    [Fact]
    public void AnotherPlayersRamOnTheBaseSparksAtTheCubeAndLosesABlade()
    {
        MachineContext shooter, teamBase;
        Battle(out shooter, out teamBase);
        Simulation.CubeTeslaRam ram = shooter.Registry.GetGameObject(Ram).GetComponentInChildren<Simulation.CubeTeslaRam>();
        Assert.Equal(3, ram.renderers.blades.Count(b => b.activeSelf));

        Push(NetworkEvent.TeamBaseHit, BaseHit(Bot, Ram, teamBase.Cubes[0], Vector3.forward));
        Assert.Empty(FrameLoop.Exceptions);
        Assert.Equal(new[] { 300, 0, 0 }, teamBase.Cubes.Select(BattleContext.Lost));
        Assert.Equal(new[] { Centre(teamBase, teamBase.Cubes[0]) }, Shown("TeslaProtoniumImpact_E"));
        Assert.Equal(2, ram.renderers.blades.Count(b => b.activeSelf));
    }

    [Fact]
    public void NoReplayForAShooterOutOfTheBattleOrOutOfPlayAWeaponDestroyedOrTheLocalPlayersOwnShot()
    {
        MachineContext shooter, teamBase;
        Main main = Battle(out shooter, out teamBase);
        MachineContext mine = WeaponTests.SpawnMine(main, 8, new Vector3(-20f, 0.25f, 0f));
        Vector3 point = new Vector3(20f, 0f, 30f);

        // A shooter no player of the battle, then one out of play.
        Push(NetworkEvent.FireWeapon, Miss(9, Rail, point, false));
        main.Get<GameRules>().aefe(TargetType.Player, Bot);
        Push(NetworkEvent.FireWeapon, Miss(Bot, Rail, point, false));
        main.Get<GameRules>().EnableTarget(TargetType.Player, Bot);

        // A rail whose cube is destroyed.
        CubeEntity rail = shooter.Cubes.Single(c => c.GridPosition.Equals(Rail));
        main.Get<CubeDestructionEffects>().ApplyHits(new List<BeamHit> { new BeamHit { ownerID = Bot, chunkBlockIndex = Rail, damage = 1000, hitFrame = true } }, Me, 1f, TargetType.Player);
        Assert.True(rail.IsDestroyed());
        Push(NetworkEvent.FireWeapon, Miss(Bot, Rail, point, false));
        Assert.Empty(FrameLoop.Exceptions);
        Assert.Empty(Shown("RailGunMiss"));

        // The local player's own hit on the base, shown when it was fired, is only applied.
        Push(NetworkEvent.TeamBaseHit, BaseHit(Me, mine.Cubes[1].GridPosition, teamBase.Cubes[2], Vector3.zero));
        Assert.Equal(new[] { 0, 0, 300 }, teamBase.Cubes.Select(BattleContext.Lost));
        Assert.Empty(Shown("RailGunImpact"));
    }
}
