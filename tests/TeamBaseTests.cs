using System;
using System.Collections.Generic;
using System.Linq;
using PlayerIOClient;
using Svelto.DataStructures;
using UnityEngine;
using Xunit;
using NetworkEvent = NetworkEvents.NetworkEvent;

public class TeamBaseTests
{
    const int Me = 1;

    // A fusion tower: its core between two chassis cubes.
    static readonly byte[] Tower = { 1, 0, 0, 0, 0, 0, 0, 0, 21, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 2, 0, 0, 0 };

    static void Push(NetworkEvent networkEvent, SerializablePayload payload)
    {
        BattleContext.Push(networkEvent, payload);
        FrameLoop.Run(1);
    }

    static BeamHit Hit(int owner, CubeEntity cube, int damage)
    {
        return new BeamHit { ownerID = owner, chunkBlockIndex = cube.GridPosition, damage = damage, hitFrame = true };
    }

    [Fact]
    public void ATeamBaseHitBatchFromTheServerIsAppliedToTheBase()
    {
        Main main = TeslaTests.Battle();
        main.Get<TargetLookupTable>().AddToGroup(TargetType.Player, Me, Me);
        MachineContext teamBase = TeslaTests.SpawnRow(main, TargetType.TeamBase, 7, 1, Vector3.zero);

        // A shot's hits, as the server passes them on: the base's cube takes them.
        Push(NetworkEvent.TeamBaseHit, new TeamBaseData { vsf = Me, vsj = { Hit(7, teamBase.Cubes[0], 300) }, vsk = 2f });
        Assert.Empty(FrameLoop.Exceptions);
        Assert.Equal(new[] { 300, 0, 0 }, teamBase.Cubes.Select(BattleContext.Lost));

        // The nano beams' batches too, each group with its hits.
        PositionedSpawnData beam = new PositionedSpawnData();
        beam.Initialize(Vector3.zero, Vector3.forward, teamBase.Cubes[2].GridPosition, 1, true, false, Vector3.zero, Me, new Byte3(0, 0, 1),
            new List<BeamHit> { Hit(7, teamBase.Cubes[2], 200) }, new List<BeamHit>(), 3f);
        MachineStateSerializer beams = new MachineStateSerializer();
        beams.SetEntries(new FasterList<PositionedSpawnData>(new[] { beam }));
        Push(NetworkEvent.TeamBaseNanoBeamHit, beams);
        Assert.Equal(new[] { 300, 0, 200 }, teamBase.Cubes.Select(BattleContext.Lost));

        // A shooter who is no player of the battle is not heard.
        Push(NetworkEvent.TeamBaseHit, new TeamBaseData { vsf = 9, vsj = { Hit(7, teamBase.Cubes[1], 300) } });
        Assert.Equal(new[] { 300, 0, 200 }, teamBase.Cubes.Select(BattleContext.Lost));
    }

    [Fact]
    public void AFusionTowerChangingHandsIsRebuiltRecolouredAndShownWithTheServersSettings()
    {
        Main main = TeslaTests.Battle();
        GameState.FusionTowers = null;
        string settings = StringDecoder.GetString(-1602871274);
        PlayerIOServer.Answer(settings, Message.Create(settings, 2, 1u, 0.5f, 1.5f, 2u, 0.75f, 2.5f, 3f, 8f));
        main.Get<TargetLookupTable>().AddToGroup(TargetType.Player, Me, Me);
        main.Get<GameplayRules>().SetTeam(TargetType.Player, Me, 0);
        MachineContext tower = TeslaTests.SpawnRow(main, TargetType.FusionTower, 0, -1, Vector3.zero, Tower);
        main.Get<CubeDestructionEffects>().ApplyHits(new List<BeamHit> { Hit(0, tower.Cubes[0], 1000), Hit(0, tower.Cubes[1], 400) }, Me, 1f, TargetType.FusionTower);
        Assert.True(tower.Cubes[0].IsDestroyed());

        // The local player's team takes the tower: its core and glow turn to the friendly colours.
        Push(NetworkEvent.FusionTowerState, new bnf(0, 0));
        Assert.Empty(FrameLoop.Exceptions);
        GameObject root = tower.Bodies[0].CompoundCollider;
        CubeFusionTower core = root.GetComponentInChildren<CubeFusionTower>();
        FusionTowerEffect glow = root.GetComponentInChildren<FusionTowerEffect>();
        Assert.Equal(core.allyColour, core.colour);
        Assert.Equal(glow.allyColour, glow.GetComponent<ParticleSystem>().startColor);

        // The battle stats show the tower on the friendly side, and the team's first upgrade with
        // what the server's settings give for it.
        Simulation.NormalModeBattleStatsView view = UnityEngine.Object.FindObjectsOfType<Simulation.NormalModeBattleStatsView>().Single();
        Assert.True(view.fusionTowersPanel.activeSelf);
        Assert.Equal(view.friendColour, view.TowerHexagons[0].color);
        Assert.Equal(new[] { view.friendColour, view.upgradesInactiveColour, view.upgradesInactiveColour }, view.TeamUpgrades.Select(u => u.color));
        Assert.Equal(new[] { "50%", "0%", "1.5s", "0s" },
            new[] { view.protonivityTeamLabel.text, view.protonivityEnemyLabel.text, view.reduceTimeTeamLabel.text, view.reduceTimeEnemyLabel.text });

        // Two frames on, the tower stands whole again, its destroyed cube back too.
        FrameLoop.Run(2);
        Assert.All(tower.Cubes, c => Assert.Equal(0, BattleContext.Lost(c)));
        Assert.True(tower.Registry.GetGameObject(tower.Cubes[0].GridPosition).activeSelf);

        // The other team takes it; the settings, kept, are not asked for again.
        Push(NetworkEvent.FusionTowerState, new bnf(0, 1));
        Assert.Equal(core.enemyColour, core.colour);
        Assert.Equal(view.enemyColour, view.TowerHexagons[0].color);
        Assert.Equal(new[] { view.enemyColour, view.upgradesInactiveColour, view.upgradesInactiveColour }, view.EnemyUpgrades.Select(u => u.color));
        Assert.Equal(new[] { "0%", "50%" }, new[] { view.protonivityTeamLabel.text, view.protonivityEnemyLabel.text });
        Assert.Single(PlayerIOServer.Received, m => m.Type == settings);
    }
}
