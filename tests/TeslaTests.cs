using System;
using System.Collections.Generic;
using System.Linq;
using Fabric;
using UnityEngine;
using Xunit;
using NetworkEvent = NetworkEvents.NetworkEvent;
using static BattleContext;

public class TeslaTests
{
    const int Tesla = 20;

    // A chassis cube with the tesla ram in front of it (eight bytes a cube: type, cell, turn);
    // the target a row of three chassis cubes across the ram's way.
    static readonly byte[] Rammer = { 1, 0, 0, 0, 0, 0, 0, 0, Tesla, 0, 0, 0, 0, 0, 1, 0 };

    // Main connected to the game server, with the colour palette answered, this client's player
    // named and the main camera, which shakes, in the scene.
    internal static Main Battle()
    {
        Main main = BattleContext.Start();
        GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();
        return main;
    }

    // The local player's machine on team 0, its ram's blades reaching from z + 0.5 to z + 0.8.
    internal static MachineContext SpawnMine(Main main, Vector3 position)
    {
        return BattleContext.SpawnMine(main, Rammer, position);
    }

    // A row of cubes spawned with its underside and middle at the point: an AI's machine, a team
    // base or a fusion tower (which stands at the world's origin).
    internal static MachineContext SpawnRow(Main main, TargetType targetType, int id, int team, Vector3 position, byte[] model = null)
    {
        MachineContext row = new MachineContext { Model = new MachineModel(model ?? Row), Info = new MachineInfo(), Bodies = new List<CompoundBody>() };
        row.Model.SetColorData(new byte[] { 0, 0, 0 });
        CubeAssembly assembly;
        CompoundBody body;
        if (targetType == TargetType.Player)
        {
            main.Get<MachineSpawner>().SpawnMachine(ref row, position, Quaternion.identity, out assembly, out body);
            row.Weapons = assembly.Weapons;
            row.Bodies.Add(body);
            row.CompoundCollider = body.CompoundCollider;
            ImpactContext.Add(new MachineRecord("bot", WeaponCategory.None, (uint)id, RobotClass.PlasmaTank), "bot");
            main.Get<CommandBuilder>().Build<MachineStartCommand>().Setup(id, team, "bot", row).Execute();
            return row;
        }
        if (targetType == TargetType.TeamBase)
            main.Get<MachineSpawner>().SpawnTeamBaseMachine(ref row, position, Quaternion.identity, out assembly);
        else
            main.Get<MachineSpawner>().SpawnFusionTower(ref row, out assembly, out body);
        body = row.Bodies[row.Bodies.Count - 1];
        main.Get<CommandBuilder>().Build<StructureStartCommand>().Setup(targetType, id, team, row.Registry, body, assembly.Weapons).Execute();
        return row;
    }

    internal static List<HitReport> Sent(NetworkEvent networkEvent)
    {
        return BattleContext.Sent(networkEvent, b => new HitReport(b));
    }

    static Simulation.CubeTeslaRam Ram(MachineContext machine)
    {
        return machine.Registry.GetGameObject(machine.Cubes.Single(c => c.GetCubeData().weaponCategory == WeaponCategory.TeslaRam).GridPosition)
            .GetComponentInChildren<Simulation.CubeTeslaRam>();
    }

    internal static int Shown(string effect)
    {
        return UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == effect && p.gameObject.activeInHierarchy);
    }

    static int Blades(Simulation.CubeTeslaRam ram)
    {
        return ram.renderers.blades.Count(b => b.activeSelf);
    }

    static void Shift(MachineContext machine, Vector3 offset)
    {
        machine.CompoundCollider.transform.position += offset;
    }

    [Fact]
    public void TheRamTouchingAnEnemyMachineDamagesTheCubeItStrikesAndReportsTheHit()
    {
        Main main = Battle();
        MachineContext mine = SpawnMine(main, Vector3.zero);
        MachineContext bot = SpawnRow(main, TargetType.Player, Bot, 1, new Vector3(0f, 0f, 1f));
        main.Get<IStateService>().elr();
        FrameLoop.Run(2);

        // The middle cube of the row takes the ram's damage; the ram's cube, whole until now,
        // pays a tenth of its health; both hits go to the server as the local player's.
        Assert.Empty(FrameLoop.Exceptions);
        Assert.Equal(new[] { 0, 500, 0 }, bot.Cubes.Select(Lost));
        Assert.Equal(new[] { 0, 100 }, mine.Cubes.Select(Lost));
        Assert.Equal(new[] { Me + ":" + Me + ":100", Me + ":" + Bot + ":500" },
            Sent(NetworkEvent.FireWeaponAtPlayer).Select(r => r.shooterId + ":" + string.Join(",", r.hits.Select(h => h.ownerID + ":" + h.damage))));

        // The local player's ram loses a blade, sparks and sounds at the ram and shakes the camera.
        Assert.Equal(2, Blades(Ram(mine)));
        Assert.Equal(1, Shown("TeslaImpact"));
        Assert.Contains("TeslaImpact", EventManager.Instance.PostedEvents);
        Assert.NotEqual(Quaternion.identity, Camera.main.transform.localRotation);
    }

    [Fact]
    public void OneContactStrikesOnceAndTheRamWaitsASecondBeforeTheNext()
    {
        Main main = Battle();
        MachineContext mine = SpawnMine(main, Vector3.zero);
        MachineContext bot = SpawnRow(main, TargetType.Player, Bot, 1, new Vector3(0f, 0f, 1f));
        FrameLoop.Run(2);
        Assert.Equal(500, Lost(bot.Cubes[1]));

        // Staying in touch, or touching again within the second, does nothing more.
        FrameLoop.Run(10);
        Shift(bot, Vector3.forward * 2f);
        FrameLoop.Run(1);
        Shift(bot, Vector3.back * 2f);
        FrameLoop.Run(10);
        Assert.Equal(500, Lost(bot.Cubes[1]));

        // After it, a new touch strikes; the ram's cube is no longer whole, so it pays nothing.
        Shift(bot, Vector3.forward * 2f);
        FrameLoop.Run(40);
        Shift(bot, Vector3.back * 2f);
        FrameLoop.Run(1);
        Assert.Equal(1000, Lost(bot.Cubes[1]));
        Assert.Equal(100, Lost(mine.Cubes[1]));
        Assert.Equal(3, Sent(NetworkEvent.FireWeaponAtPlayer).Count);
        Assert.Equal(1, Blades(Ram(mine)));
    }

    [Fact]
    public void ABaseHitGoesToTheServerWhileATowerHitIsAppliedHereToo()
    {
        Main main = Battle();
        MachineContext mine = SpawnMine(main, new Vector3(0f, 0f, -1f));
        MachineContext tower = SpawnRow(main, TargetType.FusionTower, 0, 1, Vector3.zero);
        MachineContext teamBase = SpawnRow(main, TargetType.TeamBase, 7, 1, new Vector3(10f, 0f, 0f));
        FrameLoop.Run(2);

        // Protonium takes half the ram's damage; the tower's hit is applied and reported.
        Assert.Equal(new[] { 0, 250, 0 }, tower.Cubes.Select(Lost));
        HitReport towerHit = Sent(NetworkEvent.FireWeaponAtFusionTower).Single();
        Assert.Equal(new[] { "0:250" }, towerHit.hits.Select(h => h.ownerID + ":" + h.damage));
        Assert.Equal(1, Shown("TeslaProtoniumImpact"));

        // The base's hit only goes to the server, which sends the damage back.
        FrameLoop.Run(50);
        Shift(mine, Vector3.right * 10f);
        FrameLoop.Run(1);
        Assert.Empty(FrameLoop.Exceptions);
        Assert.All(teamBase.Cubes, c => Assert.Equal(0, Lost(c)));
        HitReport baseHit = Sent(NetworkEvent.FireWeaponAtBase).Single();
        Assert.Equal(new[] { "7:250" }, baseHit.hits.Select(h => h.ownerID + ":" + h.damage));
        Assert.Equal(Me, baseHit.shooterId);
    }

    [Fact]
    public void AFriendOnlySparksWhileTouchedAndTheRamIsOffWithItsCube()
    {
        Main main = Battle();
        MachineContext mine = SpawnMine(main, Vector3.zero);
        MachineContext friend = SpawnRow(main, TargetType.Player, Bot, 0, new Vector3(0f, 0f, 1f));
        FrameLoop.Run(2);
        Assert.All(friend.Cubes, c => Assert.Equal(0, Lost(c)));
        Assert.Empty(Sent(NetworkEvent.FireWeaponAtPlayer));
        // One spark for each half of the blade in use.
        Assert.Equal(2, Shown("TeslaSparks"));
        Shift(friend, Vector3.forward * 2f);
        FrameLoop.Run(1);
        Assert.Equal(0, Shown("TeslaSparks"));

        // The ram goes with its cube's object, and comes back with all its blades, powering up.
        Simulation.CubeTeslaRam ram = Ram(mine);
        GameObject cube = ram.transform.parent.gameObject;
        cube.SetActive(false);
        Assert.Equal(0, Blades(ram));
        cube.SetActive(true);
        Assert.Equal(3, Blades(ram));
        Assert.True(ram.animation.isPlaying);
        Assert.Contains("TeslaEnabled", EventManager.Instance.PostedEvents);
    }
}
