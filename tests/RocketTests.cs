using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using Xunit;
using NetworkEvent = NetworkEvents.NetworkEvent;
using static BattleContext;

public class RocketTests
{
    const byte Rocket = 10;

    // Machines in their plainest form (type id in four bytes, cell x, y, z, rotation): the
    // player's a chassis cube with a launcher in front; a bot a lone chassis cube.
    static readonly byte[] OneLauncher = { 1, 0, 0, 0, 0, 0, 0, 0, Rocket, 0, 0, 0, 0, 0, 1, 0 };
    static readonly byte[] TwoLaunchers = { 1, 0, 0, 0, 0, 0, 0, 0, Rocket, 0, 0, 0, 0, 0, 1, 0, 1, 0, 0, 0, 1, 0, 0, 0, Rocket, 0, 0, 0, 1, 0, 1, 0 };
    static readonly byte[] Lone = { 1, 0, 0, 0, 0, 0, 0, 0 };

    static MachineContext SpawnMine(Main main, byte[] model)
    {
        return BattleContext.SpawnMine(main, model, new Vector3(0f, 0.25f, 0f));
    }

    // An AI's lone cube at the point, facing back along the line of fire.
    static CubeEntity SpawnBot(Main main, Vector3 position, int id = Bot)
    {
        return BattleContext.SpawnBot(main, position, id, model: Lone).Cubes[0];
    }

    // The main camera behind the player's machine, its centre on the point.
    static Transform Eye(Vector3 at)
    {
        GameObject eye = new GameObject("Camera") { tag = "MainCamera" };
        eye.AddComponent<Camera>();
        eye.transform.position = new Vector3(0f, 1f, -3f);
        eye.transform.LookAt(at);
        return eye.transform;
    }

    static int[] Locks()
    {
        return Sent(NetworkEvent.LockOnNotification, b => new LockOnData(b).LockState).ToArray();
    }

    [Fact]
    public void AimingAtAnEnemyBuildsTheLockOverTimeUpToThreeSendingEachLevelWhileTheCrosshairShowsIt()
    {
        Main main = Battle();
        CubeEntity bot = SpawnBot(main, new Vector3(0f, 0f, 20f));
        Eye(bot.owner.transform.position);
        SpawnMine(main, OneLauncher);
        RocketLauncherCrosshairInfo crosshair = main.Get<CrosshairWidget>().RocketLauncherCrosshair;

        // Acquired at once: one lock, the energy full, the acquiring marker on the target.
        FrameLoop.Run(2);
        Assert.Empty(FrameLoop.Exceptions);
        Assert.True(crosshair.gameObject.activeSelf);
        Assert.Equal(new[] { 1 }, Locks());
        Assert.Equal(new[] { false, true, false, false }, crosshair.Locks.Select(l => l.activeSelf));
        Assert.Equal(1f, crosshair.ChargeBar.fillAmount);
        Assert.True(crosshair.Colourable.activeSelf);
        Assert.False(crosshair.NoFire.activeSelf);
        Assert.True(crosshair.AcquiringTargetIndicator.activeSelf);
        Assert.Equal(new Vector3(0f, 0f, 0f), crosshair.AcquiringTargetIndicator.transform.localPosition);

        // A level each half of the 2 s lock time, then it stays at three: the full lock's marker.
        FrameLoop.Run(55);
        Assert.Equal(new[] { 1, 2 }, Locks());
        FrameLoop.Run(55);
        Assert.Equal(new[] { 1, 2, 3 }, Locks());
        FrameLoop.Run(150);
        Assert.Equal(new[] { 1, 2, 3 }, Locks());
        Assert.True(crosshair.Locks[3].activeSelf);
        Assert.True(crosshair.TargetIndicator.activeSelf);
        Assert.False(crosshair.AcquiringTargetIndicator.activeSelf);
        Assert.All(Sent(NetworkEvent.LockOnNotification, b => new LockOnData(b)), d => Assert.Equal(Me + ">" + Bot, d.ShooterId + ">" + d.TargetId));
    }

    [Fact]
    public void HeldFireSendsRocketsInTurnFromTheMuzzlesThatHomeOnTheLockedMachineAndSplashTheOneBeside()
    {
        Main main = Battle();
        CubeEntity target = SpawnBot(main, new Vector3(3f, 0f, 45f));
        CubeEntity beside = SpawnBot(main, new Vector3(4f, 0f, 45f), 3);
        CubeEntity far = SpawnBot(main, new Vector3(10f, 0f, 45f), 4);
        Eye(target.owner.transform.position);
        MachineContext mine = SpawnMine(main, OneLauncher);
        RocketLauncherCrosshairInfo crosshair = main.Get<CrosshairWidget>().RocketLauncherCrosshair;
        Transform launcher = mine.Registry.GetGameObject(mine.Cubes[1].GridPosition).transform;
        FrameLoop.Run(110);
        Assert.Equal(new[] { 1, 2, 3 }, Locks());

        // Held for half a second: two rockets, from the first muzzle then the second, each
        // hiding its muzzle's rocket until it reloads; each is paid from the energy (5 of 100),
        // which refills.
        Fire(true);
        FrameLoop.Run(35);
        Fire(false);
        List<FireEffectData> shots = Sent(NetworkEvent.FireEffect, b => new FireEffectData(b));
        Assert.Equal(new[] { "RocketMuzzle0", "RocketMuzzle1" }, shots.Select(s => launcher.GetComponentsInChildren<Transform>().Single(m => m.name.StartsWith("RocketMuzzle") && m.position == s.Origin).name));
        Assert.False(launcher.Find("RocketMuzzle1").GetChild(0).gameObject.activeSelf);
        Assert.Equal(new[] { Me, Me }, shots.Select(s => s.ShooterId));
        Assert.InRange(crosshair.ChargeBar.fillAmount, 0.95f, 0.99f);

        // Fired straight ahead, they turn onto the locked machine: each strikes it with the
        // centre's damage; the machine beside takes less, falling off over the 2 radius; the far
        // one nothing.
        FrameLoop.Run(100);
        Assert.Empty(FrameLoop.Exceptions);
        Assert.True(launcher.Find("RocketMuzzle1").GetChild(0).gameObject.activeSelf);
        Assert.Equal(1f, crosshair.ChargeBar.fillAmount);
        Assert.Equal(600, Lost(target));
        Assert.InRange(Lost(beside), 201, 599);
        Assert.Equal(0, Lost(far));
        List<HitReport> reports = Sent(NetworkEvent.FireWeaponAtPlayer, b => new HitReport(b));
        Assert.Equal(2, reports.Count);
        Assert.All(reports, r => Assert.Equal(new[] { Bot, 3 }, r.hits.Select(h => h.ownerID).OrderBy(i => i)));
    }

    [Fact]
    public void ALockAlertFromTheServerReachesTheLocalNotifierOnlyWhenItNamesThisPlayer()
    {
        Main main = Battle();
        LockOnNotifierEngine notifier = main.Get<LockOnNotifierEngine>();
        Push(new LockOnData(Bot, Me, 2));
        Push(new LockOnData(3, Me, 1));
        Push(new LockOnData(Bot, 4, 3));
        Assert.Equal(2, notifier.GetLockLevel());
        Push(new LockOnData(Bot, Me, 0));
        Assert.Equal(1, notifier.GetLockLevel());
    }

    static void Push(LockOnData alert)
    {
        BattleContext.Push(NetworkEvent.LockOnNotification, alert);
    }

    [Fact]
    public void APartialLockDropsAsSoonAsTheAimLeavesAndAFullOneAfterItsReleaseTime()
    {
        Main main = Battle();
        CubeEntity bot = SpawnBot(main, new Vector3(0f, 0f, 20f));
        Transform eye = Eye(bot.owner.transform.position);
        SpawnMine(main, OneLauncher);
        FrameLoop.Run(2);
        eye.Rotate(Vector3.up, 10f, Space.World);
        FrameLoop.Run(1);
        Assert.Equal(new[] { 1, 0 }, Locks());

        // Back on it, the lock builds again to three; turned away, it holds for the 1 s release.
        eye.LookAt(bot.owner.transform.position);
        FrameLoop.Run(110);
        Assert.Equal(new[] { 1, 0, 1, 2, 3 }, Locks());
        eye.Rotate(Vector3.up, 10f, Space.World);
        FrameLoop.Run(45);
        Assert.Equal(5, Locks().Length);
        FrameLoop.Run(10);
        Assert.Equal(new[] { 1, 0, 1, 2, 3, 0 }, Locks());
    }

    [Fact]
    public void AnAllyIsNeverLocked()
    {
        Main main = Battle();
        CubeEntity bot = SpawnBot(main, new Vector3(0f, 0f, 20f));
        main.Get<GameplayRules>().SetTeam(TargetType.Player, Bot, 0);
        Eye(bot.owner.transform.position);
        SpawnMine(main, OneLauncher);
        FrameLoop.Run(60);
        Assert.Empty(FrameLoop.Exceptions);
        Assert.Empty(Locks());
    }

    [Fact]
    public void TwoLaunchersTakeTurnsAtTheirShorterDelayAndRocketsWithoutAFullLockFlyStraight()
    {
        Main main = Battle();
        CubeEntity target = SpawnBot(main, new Vector3(3f, 0f, 45f));
        Eye(target.owner.transform.position);
        MachineContext mine = SpawnMine(main, TwoLaunchers);
        FrameLoop.Run(2);

        // Two launchers fire 0.3 s apart, each in turn.
        Fire(true);
        FrameLoop.Run(40);
        Fire(false);
        List<FireEffectData> shots = Sent(NetworkEvent.FireEffect, b => new FireEffectData(b));
        Assert.Equal(new[] { mine.Cubes[1].GridPosition, mine.Cubes[3].GridPosition, mine.Cubes[1].GridPosition }, shots.Select(s => s.WeaponPosition));

        // The lock was not full: the rockets keep their heading and pass the machine by.
        FrameLoop.Run(100);
        Assert.Empty(FrameLoop.Exceptions);
        Assert.Equal(0, Lost(target));
    }
}
