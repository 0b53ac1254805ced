using System.Collections.Generic;
using System.Linq;
using Svelto.DataStructures;
using UnityEngine;
using Xunit;

/// <summary>
/// Covers cube damage, the healing pass, weapon spread and the target trackers; every test starts
/// its own main context and builds its own scene objects.
/// </summary>
public class DamageTests
{
    /// <summary>
    /// The local player's id; a cube also records damage taken from this shooter under this key.
    /// </summary>
    const int Shooter = 1;

    /// <summary>
    /// A spawned machine as the spawner leaves it: a root, a body with the plain cubes (1000 hit
    /// points, mass 1) at their cells, registered where the battle looks targets up.
    /// </summary>
    static CubeEventBus Machine(Main main, TargetType type, int id, Vector3 position, params Byte3[] cells)
    {
        GameObject root = new GameObject("Machine" + id);
        GameObject bodyObject = new GameObject("Body");
        bodyObject.transform.parent = root.transform;
        root.transform.position = position;
        Rigidbody body = bodyObject.AddComponent<Rigidbody>();
        // Mass starts at zero so it ends as the sum of the cubes' aazi: with aazi 1, five cubes
        // give mass 5, which the damage pass then lowers per cube lost.
        body.mass = 0f;
        PersistentCubeData data = main.Get<CubeTypeProvider>().CubeTypeDataOf(new CubeTypeID(1)).cubeData;
        CubeEventBus bus = new CubeEventBus();
        MovementState state = new MovementState();
        foreach (Byte3 cell in cells)
        {
            GameObject cubeObject = new GameObject("Cube");
            cubeObject.transform.parent = bodyObject.transform;
            // Cells go through AimCalculator so colliders and the centre of mass match what the
            // battle computes: cells 2, 3 and 4 average to 1.5 along x.
            cubeObject.transform.localPosition = AimCalculator.GetRelativePosition(cell, type);
            cubeObject.AddComponent<BoxCollider>().size = Vector3.one * AimCalculator.CubeSize;
            CubeEntity cube = new CubeEntity(data, cell, 0) { aazi = 1f };
            bus.AddCube(cube, cubeObject);
            body.mass += cube.aazi;
        }
        // Runs after the loop so the movement state gets every cube the bus holds.
        state.xil(new FasterList<CubeEntity>(bus.GetReplacementBlocks()));
        main.Get<FactoryRegistry>().Register(type, id, bus);
        main.Get<TargetLookupTable>().AddToGroup(type, id, id);
        main.Get<TargetLookupTable>().SetValue(type, id, id);
        main.Get<RigidbodyRegistry>().Register(type, id, body);
        main.Get<RigidbodyRegistry>().Register(type, id, state);
        main.Get<ArenaLayout>().Register(type, id, root);
        // Only players get a health total, which GetHealth reads in the tests.
        if (type == TargetType.Player)
        {
            main.Get<MachineHealthTracker>().Register(id, bus);
        }
        return bus;
    }

    static Byte3 Cell(int x, int y = 0, int z = 0)
    {
        return new Byte3((byte)x, (byte)y, (byte)z);
    }

    static BeamHit Hit(int owner, Byte3 cell, int damage)
    {
        return new BeamHit { ownerID = owner, chunkBlockIndex = cell, damage = damage };
    }

    static CubeEntity CubeAt(CubeEventBus bus, Byte3 cell)
    {
        return bus.GetChunkBlock(cell).GetPlacedCube();
    }

    /// <summary>
    /// Sets the shooter as the local player and adds it to the player group, and collects each
    /// damage report as "id:cube count:finished".
    /// </summary>
    static Main Battle(out List<string> reports)
    {
        Main main = MainContext.Start();
        main.Get<GameplayRules>().SetLocalPlayerId(Shooter);
        main.Get<TargetLookupTable>().AddToGroup(TargetType.Player, Shooter, Shooter);
        List<string> heard = new List<string>();
        main.Get<CubeDestructionService>().AddDamageListener((id, cubes, finished) => heard.Add(id + ":" + cubes.Count + ":" + finished));
        reports = heard;
        return main;
    }

    /// <summary>
    /// Announces a player machine to the battle; the player tests send it after building the
    /// machine and before any hit.
    /// </summary>
    static void Spawned(Main main, int id)
    {
        main.Get<GameEventSource>().Publish(new PlayerSpawnedMessage
        {
            rules = main.Get<GameRules>(), clientId = id, id = "player" + id,
            layout = main.Get<ArenaLayout>(), registry = main.Get<FactoryRegistry>()
        });
    }

    [Fact]
    public void ABatchOfHitsDamagesDestroysDetachesAndHidesCubesThenUpdatesTheBodyOnTheNextLateTick()
    {
        List<string> reports;
        Main main = Battle(out reports);
        // Five cubes in a row, 1000 hit points each: health 5000, mass 5.
        CubeEventBus bus = Machine(main, TargetType.Player, 4, Vector3.zero, Cell(0), Cell(1), Cell(2), Cell(3), Cell(4));
        Spawned(main, 4);
        Rigidbody body = main.Get<IRigidbodyProvider>().GetRigidbody(TargetType.Player, 4);

        bool local = main.Get<CubeDestructionEffects>().ApplyHits(
            new List<BeamHit> { Hit(4, Cell(1), 1000), Hit(4, Cell(3), 400) }, Shooter, 1f, TargetType.Player);

        Assert.False(local);
        // Cell 1 is destroyed, which cuts cell 0 off; cell 3 is only damaged.
        Assert.Equal(new[] { 0, 0, 1000, 600, 1000 }, Enumerable.Range(0, 5).Select(x => CubeAt(bus, Cell(x)).destroyedStage));
        Assert.False(bus.GetGameObject(Cell(0)).activeSelf);
        Assert.False(bus.GetGameObject(Cell(1)).activeSelf);
        Assert.True(bus.GetGameObject(Cell(3)).activeSelf);
        // Cells 2, 3 and 4 remain.
        Assert.Equal(3, bus.GetReplacementBlocks().Count);
        Assert.All(Enumerable.Range(0, 5), x => Assert.Equal(0, CubeAt(bus, Cell(x)).simulateDestroyStage));
        // 5000 less the two lost cubes; the 400 taken off cell 3 does not lower the total.
        Assert.Equal(3000f, main.Get<IHitDamageApplier>().GetHealth(4));
        // One report for owner 4: two cubes gone, machine not finished.
        Assert.Equal(new[] { "4:2:False" }, reports);
        // The destroyed and cut-off cubes' hit points and the not-whole cubes are kept for
        // healing; the two cubes make one effect of two particles.
        Assert.Equal(3, main.Get<BeamHitService>().ige(TargetType.Player, 4).Count);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.particleCount == 2);
        // Mass and centre of mass follow at once, the body's targeting layer and radius on the
        // next late tick (an opponent's machine, outside the mode that uses the machine layer).
        MovementState state = main.Get<IPlayerStateProvider>().GetMovementState(TargetType.Player, 4);
        // Three cubes of mass 1 remain; the centre of mass is their mean position.
        Assert.Equal(3f, body.mass);
        Assert.Equal(new Vector3(1.5f, 0f, 0f), body.centerOfMass);
        // The root is set only on the late tick.
        Assert.Null(state.root);
        FrameLoop.RunFrame();
        Assert.Equal(new object[] { LayerIds.ixv, 4f, body.transform }, new object[] { state.layer, state.radius, state.root });
    }

    [Fact]
    public void APlayerWithNoHitPointsLeftIsDestroyedWholeWithAnExplosion()
    {
        List<string> reports;
        Main main = Battle(out reports);
        // The hits take 6000 between them, more than the 2000 the machine has.
        CubeEventBus bus = Machine(main, TargetType.Player, 4, Vector3.zero, Cell(0), Cell(1));
        Spawned(main, 4);
        Rigidbody body = main.Get<IRigidbodyProvider>().GetRigidbody(TargetType.Player, 4);

        main.Get<CubeDestructionEffects>().ApplyHits(
            new List<BeamHit> { Hit(4, Cell(0), 1000), Hit(4, Cell(1), 5000) }, Shooter, 1f, TargetType.Player);

        // No cube would remain, so only the ending pass runs: the machine's root goes, the body
        // keeps its mass and the explosion shows at its centre of mass.
        Assert.Equal(0f, main.Get<IHitDamageApplier>().GetHealth(4));
        Assert.Equal(new[] { "4:2:True" }, reports);
        Assert.False(body.transform.parent.gameObject.activeSelf);
        // The ending pass does not lower the mass.
        Assert.Equal(2f, body.mass);
        Assert.Contains(Object.FindObjectsOfType<GameObject>(), go => go.name == "Explosion" && go.transform.position == body.worldCenterOfMass);
    }

    [Fact]
    public void ABaseIsFinishedWhenOneCubeWouldRemainAndStaysInTheScene()
    {
        List<string> reports;
        Main main = Battle(out reports);
        // A base is never announced with Spawned and gets no health total.
        CubeEventBus bus = Machine(main, TargetType.TeamBase, 2, Vector3.zero, Cell(0), Cell(1), Cell(2));
        Rigidbody body = main.Get<IRigidbodyProvider>().GetRigidbody(TargetType.TeamBase, 2);
        main.Get<GameplayRules>().SetTeam(TargetType.TeamBase, 2, 0);

        main.Get<CubeDestructionEffects>().ApplyHits(
            new List<BeamHit> { Hit(2, Cell(1), 1000), Hit(2, Cell(2), 1000) }, Shooter, 1f, TargetType.TeamBase);

        // The partial pass takes the two cubes, then the ending pass the one that was left.
        Assert.Equal(new[] { "2:2:False", "2:1:True" }, reports);
        Assert.True(body.transform.parent.gameObject.activeSelf);
        // Only the two cubes of the partial pass leave the mass; the last cube's 1 stays.
        Assert.Equal(1f, body.mass);
        // A base with a team other than the local player's (none) shows the enemy effect.
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.gameObject.name == "ProtoniumDestroyEnemy" && p.isPlaying);
    }

    [Fact]
    public void HitsAreAppliedInRunsOfOneOwnerAndRepeatedOrUnknownHitsDoNothing()
    {
        List<string> reports;
        Main main = Battle(out reports);
        CubeEventBus a = Machine(main, TargetType.Player, 4, Vector3.zero, Cell(0), Cell(1), Cell(2));
        CubeEventBus b = Machine(main, TargetType.Player, 5, Vector3.right * 10f, Cell(0), Cell(1));
        Spawned(main, 4);
        Spawned(main, 5);

        main.Get<CubeDestructionEffects>().ApplyHits(new List<BeamHit>
        {
            Hit(4, Cell(2), 1000), Hit(4, Cell(2), 1000), Hit(9, Cell(0), 1000),
            Hit(5, Cell(1), 300), Hit(4, Cell(1), 200)
        }, Shooter, 1f, TargetType.Player);

        // Owner 4 is flushed twice, the unknown owner 9 not at all; the second hit on the dead
        // cube took nothing more off the machine.
        Assert.Equal(new[] { "4:1:False", "5:0:False", "4:0:False" }, reports);
        Assert.Equal(0, CubeAt(a, Cell(2)).destroyedStage);
        // 1000 less the 200 from owner 4's second run.
        Assert.Equal(800, CubeAt(a, Cell(1)).destroyedStage);
        // 1000 less 300 on the other machine.
        Assert.Equal(700, CubeAt(b, Cell(1)).destroyedStage);
        // 3000 less the one cube lost; the duplicate hit and the 200 on cell 1 take nothing off.
        Assert.Equal(2000f, main.Get<IHitDamageApplier>().GetHealth(4));
        // The damage on cell 1 is recorded under the shooter's id.
        Assert.Equal(200, CubeAt(a, Cell(1)).GetSimulationData()[Shooter]);
    }

    [Fact]
    public void ShotResolverRebuildsAFusionTowersHitSet()
    {
        List<string> reports;
        Main main = Battle(out reports);
        // A two-by-two square; its centre of mass (0.25, 0.25) shows the rebuilt cube counts
        // again.
        CubeEventBus tower = Machine(main, TargetType.FusionTower, 3, Vector3.zero, Cell(0), Cell(1), Cell(0, 1), Cell(1, 1));
        Rigidbody body = main.Get<IRigidbodyProvider>().GetRigidbody(TargetType.FusionTower, 3);
        main.Get<CubeDestructionEffects>().ApplyHits(
            new List<BeamHit> { Hit(3, Cell(1), 1000), Hit(3, Cell(0, 1), 250) }, Shooter, 1f, TargetType.FusionTower);
        HashSet<CubeEntity> hitSet = main.Get<BeamHitService>().ige(TargetType.FusionTower, 3);
        Assert.Equal(2, hitSet.Count);
        Assert.False(tower.GetGameObject(Cell(1)).activeSelf);

        ShotResolver resolver = main.Get<ShotResolver>();
        resolver.ResetHitState(TargetType.FusionTower, 3);
        FasterList<CubeEntity> rebuilt = resolver.ProcessHitSet(hitSet, TargetType.FusionTower, 3);

        // The destroyed cube joins its neighbours again: whole, shown, back among the tower's
        // cubes, and the body is on the tower layer at once.
        CubeEntity cube = CubeAt(tower, Cell(1));
        // Only the destroyed cube is returned; the damaged one is healed without being listed.
        Assert.Equal(new[] { cube }, rebuilt);
        Assert.Equal(1000, cube.destroyedStage);
        Assert.True(tower.GetGameObject(Cell(1)).activeSelf);
        Assert.Equal(4, tower.GetReplacementBlocks().Count);
        Assert.Empty(hitSet);
        Assert.Equal(1000, CubeAt(tower, Cell(0, 1)).destroyedStage);
        Assert.Equal(LayerIds.iyk, main.Get<IPlayerStateProvider>().GetMovementState(TargetType.FusionTower, 3).layer);
        Assert.Equal(new Vector3(0.25f, 0.25f, 0f), body.centerOfMass);
    }

    [Fact]
    public void EntityRegistryRoutesCubeDamageToTheViewsOfItsGroup()
    {
        List<string> reports;
        Main main = Battle(out reports);
        CubeEventBus bus = Machine(main, TargetType.Player, 4, Vector3.zero, Cell(0), Cell(1));
        ItemView view = new GameObject("Item").AddComponent<ItemView>();
        view.cube = CubeAt(bus, Cell(1));
        view.healthLabel = view.gameObject.AddComponent<UILabel>();
        EntityRegistry registry = main.Get<EntityRegistry>();
        registry.Register(4, view);

        main.Get<CubeDestructionEffects>().ApplyHits(
            new List<BeamHit> { Hit(4, Cell(1), 400), Hit(4, Cell(0), 100) }, Shooter, 1f, TargetType.Player);
        // The label shows cell 1's remaining share as a percentage: 600 of 1000 is 60; the hit on
        // cell 0 does not reach this view.
        Assert.Equal("60", view.healthLabel.text);

        main.Get<ShotResolver>().ResetHitState(TargetType.Player, 4);
        registry.ProcessGroup(4);
        Assert.Equal("100", view.healthLabel.text);

        // An unregistered view hears nothing.
        registry.Unregister(4, view);
        main.Get<CubeDamageHandler>().ApplyDamage(4, view.cube, 500, false, 2f, Shooter);
        // 500 of 1000 would have shown 50 had the view still been registered.
        Assert.Equal("100", view.healthLabel.text);
    }

    sealed class TestAction : ActionContext
    {
        public TestAction(BaseWeapon owner) : base(owner) { }
        /// <summary>
        /// Stamps the fire time and sets the fired flag the spread tracker reads; the test clears
        /// the flag after one frame so it counts as one shot.
        /// </summary>
        public void Fire() { lastFireTime = Time.time; fireInput.fired = true; }
    }

    sealed class TestWeapon : BaseWeapon
    {
        public TestAction action;
        /// <summary>
        /// The tracker reaches the ActionContext through this property.
        /// </summary>
        internal override ActionContext weapon { get { return action; } }
    }

    static WeaponAccuracyTracker Weapon(out Rigidbody body, out TestAction action)
    {
        // The weapon sits under the body so the tracker reads that body's velocity and angular
        // velocity.
        body = new GameObject("Body").AddComponent<Rigidbody>();
        GameObject weaponObject = new GameObject("Weapon");
        weaponObject.transform.parent = body.transform;
        TestWeapon weapon = weaponObject.AddComponent<TestWeapon>();
        action = weapon.action = new TestAction(weapon);
        action.fireInput = new FireInput();
        WeaponAccuracy accuracy = action.weaponAccuracy;
        // The expected spreads in the tests are worked from these numbers; changing one means
        // reworking them.
        accuracy.BaseInAccuracyDegrees = 1f;
        accuracy.RepeatFireInAccuracyTotalDegrees = 10f;
        accuracy.RepeatFireInAccuracyDecayTime = 1f;
        accuracy.RepeatFireInAccuracyRecoveryTime = 0.5f;
        accuracy.FireInstantAccuracyDecayDegrees = 2f;
        accuracy.MovementInAccuracyDegrees = 10f;
        accuracy.MovementMinThresholdSpeed = 2f;
        accuracy.MovementMaxThresholdSpeed = 6f;
        accuracy.MovementInAccuracyDecayTime = 1f;
        accuracy.MovementInAccuracyRecoveryTime = 0.5f;
        accuracy.GunRotationThresholdSlow = 1f;
        accuracy.GunRotationThresholdFast = 3f;
        accuracy.SlowRotationInAccuracyDecayTime = 2f;
        accuracy.QuickRotationInAccuracyDecayTime = 0.5f;
        return weaponObject.AddComponent<WeaponAccuracyTracker>();
    }

    [Fact]
    public void TheSpreadWidensWithFireSpeedAndTurningAndRecovers()
    {
        MainContext.Start();
        Rigidbody body;
        TestAction action;
        WeaponAccuracyTracker tracker = Weapon(out body, out action);
        // One frame lets the tracker build its calculator before it is read.
        FrameLoop.RunFrame();
        WeaponAccuracyCalculator calculator = tracker.calculator;
        Assert.Equal(0f, calculator.GetCurrentInaccuracy());

        // Holding fire builds the repeat-fire share over its decay time; a shot adds 2 of 10
        // degrees at once.
        action.fireInput.held = true;
        // A frame is 0.02 s (the countdown test takes 0.2 off in 10 frames), so 10 frames are 0.2
        // of the 1 s decay; the reading is half the share, 0.1.
        FrameLoop.Run(10);
        Assert.Equal(0.2f * 0.5f, calculator.GetCurrentInaccuracy(), 3);
        action.Fire();
        FrameLoop.RunFrame();
        action.fireInput.fired = false;
        // 0.2 built, plus the shot's 2 of 10 degrees, plus one more frame's 0.02: 0.42.
        Assert.Equal(0.42f * 0.5f, calculator.GetCurrentInaccuracy(), 3);
        action.fireInput.held = false;
        // 30 frames are 0.6 s, longer than the 0.5 s recovery, so the share is back to 0.
        FrameLoop.Run(30);
        Assert.Equal(0f, calculator.GetCurrentInaccuracy());

        // Moving at 4 (half way between the thresholds) builds the movement share to one half.
        body.velocity = new Vector3(4f, 0f, 0f);
        FrameLoop.Run(60);
        Assert.InRange(calculator.GetCurrentInaccuracy(), 0.22f, 0.27f);
        body.velocity = Vector3.zero;
        FrameLoop.Run(30);
        Assert.Equal(0f, calculator.GetCurrentInaccuracy());

        // Turning slowly builds it over two seconds, turning quickly over half a second.
        body.angularVelocity = new Vector3(0f, 2f, 0f);
        FrameLoop.Run(10);
        // 10 frames are 0.2 of the 2 s slow-turn decay: 0.1.
        Assert.Equal(0.1f * 0.5f, calculator.GetCurrentInaccuracy(), 3);
        body.angularVelocity = new Vector3(0f, 4f, 0f);
        FrameLoop.Run(10);
        // Quick turning adds 0.2 s over 0.5 s, 0.4, to the 0.1 already built: 0.5.
        Assert.Equal(0.5f * 0.5f, calculator.GetCurrentInaccuracy(), 3);
    }

    [Fact]
    public void TheSpreadStaysWithinItsLimits()
    {
        MainContext.Start();
        Rigidbody body;
        TestAction action;
        WeaponAccuracyTracker tracker = Weapon(out body, out action);
        action.fireInput.held = true;
        body.velocity = new Vector3(20f, 0f, 0f);
        FrameLoop.Run(200);
        // Fire and movement are both held past their full share, and the reading is capped at 1.
        Assert.Equal(1f, tracker.calculator.GetCurrentInaccuracy());

        // With no degrees to add, the spread share is 0 rather than a division by zero.
        action.weaponAccuracy.RepeatFireInAccuracyTotalDegrees = 0f;
        action.weaponAccuracy.MovementInAccuracyDegrees = 0f;
        Assert.Equal(0f, tracker.calculator.GetCurrentInaccuracy());
    }

    sealed class WeaponManager : IGameStateController
    {
        public float heat;
        /// <summary>
        /// Read by the tracker as the heat level.
        /// </summary>
        public float GetTimeElapsed() { return heat; }
        /// <summary>
        /// Read by the tracker as the weapon level.
        /// </summary>
        public int GetMaxScore() { return 3; }
        /// <summary>
        /// Read by the tracker as the slot index.
        /// </summary>
        public int GetRoundIndex() { return 2; }
    }

    sealed class Crosshair : CrosshairViewBase
    {
        /// <summary>
        /// Null rendering arguments; only the state fields are read.
        /// </summary>
        public Crosshair() : base(new GameObject("Crosshair"), new GameObject("Hud"), (bqu)null, null, 0f) { }
        public string Shown() { return gnd + ":" + stateChanged + ":" + state; }
    }

    static GameObject LocalMachine<TWeapon>(WeaponManager manager, float range) where TWeapon : BaseWeapon
    {
        GameObject root = new GameObject("Local");
        root.AddComponent<Simulation.FireTimingMonoBehaviour>().weaponManager = manager;
        for (int i = 0; i < 2; i++)
        {
            GameObject weaponObject = new GameObject("Weapon");
            weaponObject.transform.parent = root.transform;
            weaponObject.AddComponent<TWeapon>().WeaponStats.ProjectileRange = range;
        }
        new GameObject("Aim").AddComponent<WeaponRaycast>().transform.parent = root.transform;
        return root;
    }

    [Fact]
    public void WeaponTargetTrackerAnswersTheCrosshairForTheActiveWeapon()
    {
        List<string> reports;
        Main main = Battle(out reports);
        // Target 20 units out, inside the weapons' range of 30.
        Machine(main, TargetType.Player, 7, new Vector3(0f, 0f, 20f), Cell(0));
        WeaponTargetTracker tracker = main.Get<WeaponTargetTracker>();
        WeaponManager manager = new WeaponManager { heat = 0.5f };
        tracker.RegisterWeaponManager(LocalMachine<RailGun>(manager, 30f));
        FrameLoop.RunFrame();

        Assert.True(tracker.IsFrameworkReady());
        Assert.True(tracker.CanFireAtTarget());
        Assert.Equal(WeaponGroupType.Rail, tracker.GetWeaponGroup());
        Assert.Equal(0.5f, tracker.GetHeatLevel());
        Assert.True(tracker.IsCharging());
        Assert.Equal(3, tracker.GetWeaponLevel());
        Assert.Equal(2, tracker.GetSlotIndex());
        Assert.Equal(2, tracker.GetWeaponCount());

        // Not at the local player's own machine, nor out of every weapon's range.
        main.Get<GameplayRules>().SetLocalPlayerId(7);
        Assert.False(tracker.CanFireAtTarget());
        main.Get<GameplayRules>().SetLocalPlayerId(Shooter);
        // 40 units is past 30, the range of both weapons; the frame after lets the tracker see the
        // move.
        main.Get<ArenaLayout>().GetObject(TargetType.Player, 7).transform.position = new Vector3(0f, 0f, 40f);
        FrameLoop.RunFrame();
        Assert.False(tracker.CanFireAtTarget());
    }

    [Fact]
    public void WeaponTargetTrackerFollowsTheActiveManagerAndPushesStateToItsListeners()
    {
        Main main = MainContext.Start();
        WeaponTargetTracker tracker = main.Get<WeaponTargetTracker>();
        WeaponManager first = new WeaponManager { heat = 0.1f };
        WeaponManager second = new WeaponManager { heat = 0.9f };
        GameObject rail = LocalMachine<RailGun>(first, 30f);
        GameObject plasma = LocalMachine<PlasmaCannon>(second, 30f);
        tracker.RegisterWeaponManager(rail);
        tracker.RegisterWeaponManager(plasma);
        // The manager registered last is the active one.
        Assert.Equal(WeaponGroupType.Plasma, tracker.GetWeaponGroup());

        // The active manager is kept while its machine is active; then an active one takes over.
        rail.SetActive(false);
        FrameLoop.RunFrame();
        Assert.Equal(0.9f, tracker.GetHeatLevel());
        plasma.SetActive(false);
        rail.SetActive(true);
        FrameLoop.RunFrame();
        Assert.Equal(WeaponGroupType.Rail, tracker.GetWeaponGroup());
        Assert.Equal(0.1f, tracker.GetHeatLevel());

        Crosshair crosshair = new Crosshair();
        List<bool> paused = new List<bool>();
        tracker.AddStateListener(crosshair);
        tracker.AddPauseListener(paused.Add);
        tracker.UpdateStateListeners(0.7f, false, true);
        tracker.UpdateStateListeners(0.4f, true, false);
        // Only the last update's values remain on the crosshair.
        Assert.Equal("0.4:True:False", crosshair.Shown());
        // The pause listener heard once across the two updates.
        Assert.Equal(new[] { false }, paused);
    }

    [Fact]
    public void TargetBoundsTrackerSaysWhetherAPointIsNearAPlayersBox()
    {
        List<string> reports;
        Main main = Battle(out reports);
        CubeEventBus bus = Machine(main, TargetType.Player, 4, new Vector3(10f, 0f, 0f), Cell(0), Cell(1), Cell(2), Cell(3));
        Rigidbody body = main.Get<IRigidbodyProvider>().GetRigidbody(TargetType.Player, 4);
        body.rotation = Quaternion.Euler(0f, 90f, 0f);
        TargetBoundsTracker bounds = main.Get<TargetBoundsTracker>();
        // The box is built from the cubes on the machine at this point.
        bounds.RegisterTargets(4, bus.GetReplacementBlocks());
        Vector3 offset = new Vector3(0.75f, 0f, 0f);
        // The box centre is shifted by this offset in the machine's frame.
        main.Get<PositionMap>().SetPosition(4, offset);

        // Points are measured in the machine's turned frame from the box's centre: the box spans
        // 1 either way along the row and 0.25 across it.
        Vector3 centre = body.position + body.rotation * offset;
        System.Func<Vector3, Vector3> world = local => centre + body.rotation * local;
        Assert.True(bounds.IsInRange(4, world(new Vector3(0.9f, 0.1f, 0f)), 0f));
        // The range is compared with the squared gap: 2 units off passes with 4, not with 2.
        Assert.False(bounds.IsInRange(4, world(new Vector3(0f, 0f, 2.25f)), 3.9f));
        Assert.True(bounds.IsInRange(4, world(new Vector3(0f, 0f, 2.25f)), 4.1f));
        // 3 along the row is 2 past the box's half-length of 1: squared 4, above 2.
        Assert.False(bounds.IsInRange(4, world(new Vector3(3f, 0f, 0f)), 2f));
        Assert.True(bounds.IsInRange(4, world(new Vector3(3f, 0f, 0f)), 4.1f));
    }
}
