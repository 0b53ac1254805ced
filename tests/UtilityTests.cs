using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Svelto.DataStructures;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests of the stream, engine, hierarchy, math and collection helpers.
/// </summary>
public class UtilityTests
{
    [Fact]
    public void XorStreamReadsBackWhatItWrote()
    {
        byte[] original = new byte[64];
        // i * 7 wraps at 256, so each position holds a different byte.
        for (int i = 0; i < original.Length; i++) original[i] = (byte)(i * 7);
        MemoryStream inner = new MemoryStream();
        XorEncryptedStream stream = new XorEncryptedStream(inner, 0x0F);
        stream.Write(original, 0, original.Length);

        // With a non-zero key the stored bytes differ from the plain ones.
        Assert.NotEqual(original, inner.ToArray());
        stream.Seek(0, SeekOrigin.Begin);
        byte[] read = new byte[64];
        Assert.Equal(64, stream.Read(read, 0, 64));
        Assert.Equal(original, read);
    }

    [Fact]
    public void XorStreamMasksWithKeyOrPositionAndDecodesOnlyWhatItRead()
    {
        MemoryStream inner = new MemoryStream();
        XorEncryptedStream stream = new XorEncryptedStream(inner, 0x0F);
        stream.Position = 0x30;
        stream.Write(new byte[] { 0x30, 0x00 }, 0, 2);
        // Mask at 0x30 is 0x0F | 0x30 = 0x3F; at 0x31 it is 0x3F too.
        Assert.Equal(new byte[] { 0x0F, 0x3F }, new[] { inner.ToArray()[0x30], inner.ToArray()[0x31] });

        // Only 0x32 bytes are stored, so the read from 0x31 returns one byte. That byte decodes to
        // 0x3F ^ 0x3F = 0x00 in buffer[1], and buffer[2] is left untouched.
        stream.Position = 0x31;
        byte[] buffer = { 9, 9, 9 };
        Assert.Equal(1, stream.Read(buffer, 1, 2));
        Assert.Equal(new byte[] { 9, 0x00, 9 }, buffer);
    }

    [Fact]
    public void ExpiringObjectEngineDestroysANotifiedObjectWhenItsLifetimeIsUp()
    {
        Main main = MainContext.Start();
        GameObject debris = new GameObject("Debris");
        GameObject kept = new GameObject("Kept");
        main.Get<GameObjectNotifier>().Notify(debris);

        // Still alive after 240 frames and gone after 255, so the lifetime ends within those 15
        // frames. The comparisons use Unity's overloaded ==, which treats a destroyed object as
        // null.
        FrameLoop.Run(240);
        Assert.True(debris != null);
        FrameLoop.Run(15);
        Assert.True(debris == null);
        Assert.True(kept != null);
        // Destroying the object must not raise exceptions inside the frame loop.
        Assert.Empty(FrameLoop.Exceptions);
    }

    [Fact]
    public void FactoriesFromTheContainerCreateANewProductEachCall()
    {
        Main main = MainContext.Start();
        IBezProvider bez = main.Get<IBezProvider>();
        Assert.IsType<DefaultBez>(bez.Create());
        // Each Create call builds a new product rather than returning a cached one.
        Assert.NotSame(bez.Create(), bez.Create());
        Assert.IsType<TaskQueueBridge>(main.Get<IContextProvider>().Create());
        Assert.IsType<ib>(main.Get<bfn>().Create());
    }

    [Fact]
    public void GameUtilityWalksTheHierarchy()
    {
        FrameLoop.Reset();
        GameObject root = new GameObject("Machine");
        GameObject body = new GameObject("Body");
        Rigidbody rigidbody = body.AddComponent<Rigidbody>();
        GameObject cube = new GameObject("Cube");
        cube.AddComponent<CubeInstance>();
        GameObject part = new GameObject("Part");
        body.transform.SetParent(root.transform);
        cube.transform.SetParent(body.transform);
        part.transform.SetParent(cube.transform);

        Assert.Same(root, GameUtility.GetRootObject(part.transform));
        Assert.Same(rigidbody, GameUtility.GetRigidbodyInParents(part.transform));
        Assert.Same(body, GameUtility.GetParentRigidbodyObject(cube.transform));
        // The search starts at the parent, so the body's own Rigidbody is not found.
        Assert.Null(GameUtility.GetParentRigidbodyObject(body.transform));
        Assert.Same(cube.transform, GameUtility.GetCubeTransformInParents(part.transform));
        // The CubeInstance sits on a child of body, and the search goes upward only.
        Assert.Null(GameUtility.GetCubeInstanceInParents(body.transform));
        Assert.Same(rigidbody, GameUtility.GetComponentInParents<Rigidbody>(part.transform));
        Assert.Same(cube, GameUtility.FindChild(root, "Cube"));
        Assert.Single(GameUtility.GetComponentsRecursive<Rigidbody>(root));

        // Only body and its descendants change layer. The root keeps layer 0.
        GameUtility.SetLayerRecursive(body.transform, 9);
        Assert.Equal(new[] { 0, 9, 9, 9 }, new[] { root.layer, body.layer, cube.layer, part.layer });
    }

    [Fact]
    public void GameUtilityFormatsMeasuresAndBuilds()
    {
        // Values are truncated, not rounded: 15999 gives "15k" and 2500000 gives "2m".
        Assert.Equal("15k", GameUtility.FormatCompactNumber(15999f));
        Assert.Equal("2m", GameUtility.FormatCompactNumber(2500000f));
        // The result points from the third argument to its nearest point on the segment: (1,1,0)
        // to (1,0,0) gives (0,-1,0). A zero-length segment measures to its single point: (3,0,0)
        // to (2,0,0) gives (-1,0,0).
        Assert.Equal(new Vector3(0f, -1f, 0f), GameUtility.DistanceToSegment(Vector3.zero, new Vector3(2f, 0f, 0f), new Vector3(1f, 1f, 0f)));
        Assert.Equal(new Vector3(-1f, 0f, 0f), GameUtility.DistanceToSegment(new Vector3(2f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(3f, 0f, 0f)));
        Assert.Equal("http://game-host.example/BotsArenaDev/", GameUtility.GetHostUrl());

        Texture2D texture = GameUtility.CreateBlankTexture();
        Assert.Equal((216, 116), (texture.width, texture.height));

        List<int> list = new List<int> { 1, 2, 3, 4 };
        // The last item moves into the removed slot, so {1,2,3,4} becomes {4,2,3}.
        list.RemoveAtUnordered(0);
        Assert.Equal(new[] { 4, 2, 3 }, list);
        // All six orders of three items come up, those keeping an item in place too.
        HashSet<int> orders = new HashSet<int>();
        for (int n = 0; n < 600; n++)
        {
            FasterList<int> shuffled = new FasterList<int> { 0, 1, 2 };
            shuffled.Shuffle();
            // Base-3 digits give each order its own key. In 600 shuffles, the chance of missing
            // any one order is about (5/6)^600.
            orders.Add(shuffled[0] * 9 + shuffled[1] * 3 + shuffled[2]);
        }
        Assert.Equal(6, orders.Count);
    }

    [Fact]
    public void InterpolationCurvesFollowTheRatioOfValueToRange()
    {
        // Linear is 3/4 = 0.75, InverseLinear gives 0.25 for -3 over 4, Square is 0.75² = 0.5625
        // and InverseSquare is 1 - 0.5625 = 0.4375.
        Assert.Equal(0.75f, InterpolationUtility.EvaluateCurve(3f, 4f, InterpollationCurve.Linear));
        Assert.Equal(0.25f, InterpolationUtility.EvaluateCurve(-3f, 4f, InterpollationCurve.InverseLinear));
        Assert.Equal(0.5625f, InterpolationUtility.EvaluateCurve(3f, 4f, InterpollationCurve.Square));
        Assert.Equal(0.4375f, InterpolationUtility.EvaluateCurve(3f, 4f, InterpollationCurve.InverseSquare));
        Assert.Equal(0.5f, InterpolationUtility.EvaluateCurve(0.5f, 0f, InterpollationCurve.InverseSine), 5);
        // 8/4 = 2 is clamped to 1.
        Assert.Equal(1f, InterpolationUtility.EvaluateCurve(8f, 4f, InterpollationCurve.Linear));
        // The bit-halving square root is exact for a power of four, and 0 gives 0.
        Assert.Equal(0.5f, InterpolationUtility.EvaluateCurve((float)System.Math.Sqrt(0.75), 1f, InterpollationCurve.SharpInverseSquare), 2);
        Assert.Equal(0f, InterpolationUtility.EvaluateCurve(0f, 1f, InterpollationCurve.FastIncrease));
    }

    [Fact]
    public void SmallHelpersAnswerTheirCallers()
    {
        Assert.True(ArrayUtility.Equals(new[] { 1, 2 }, new[] { 1, 2 }));
        // Two nulls compare equal; null against an array does not.
        Assert.True(ArrayUtility.Equals(null, null));
        Assert.False(ArrayUtility.Equals(new[] { 1 }, null));

        MovingAverage average = new MovingAverage(3);
        average.AddSample(2f);
        // The sum is divided by the window size, not the sample count: one sample of 2 over a
        // window of 3 gives 2/3.
        Assert.Equal(2f / 3f, average.Average(), 5);
        average.AddSample(4f);
        average.AddSample(7f);
        Assert.True(average.IsFull());
        average.AddSample(7f);
        Assert.Equal(5f / 3f, average.Average(), 5);

        // One average per machine and one per weapon slot, each slot with the sample count given.
        SlotRegistry registry = new SlotRegistry();
        registry.RegisterMachine(4, average);
        registry.RegisterSlots(4, new Dictionary<uint, WeaponBase> { { 1u, null }, { 9u, null } }, 2);
        Assert.Same(average, registry.GetMachine(4));
        Assert.Equal(new[] { 1u, 9u }, registry.GetSlots(4).Keys);
        registry.GetSlots(4)[9u].AddSample(3f);
        // With a window of 2, one sample of 3 averages to 1.5.
        Assert.Equal(1.5f, registry.GetSlots(4)[9u].Average());
        registry.UnregisterMachine(4);
        Assert.Throws<KeyNotFoundException>(() => registry.GetMachine(4));

        object target = new object();
        // Equality goes by the target's identity.
        Assert.True(new WeakIdentity<object>(target) == new WeakIdentity<object>(target));
        Assert.False(new WeakIdentity<object>(target).Equals(new WeakIdentity<object>(new object())));

        UniqueIdTracker ids = new UniqueIdTracker();
        ids.Add(4);
        Assert.True(ids.Contains(4));
        Assert.False(ids.Contains(5));

        // Tags with the same number compare equal even though their payloads are built separately.
        Assert.True(new VersionTag(3, new Payload()) == new VersionTag(3, new Payload()));
        Assert.NotEqual(new VersionTag(3, null), new VersionTag(4, null));

        GroupedIdMap map = new GroupedIdMap { idGroups = new Dictionary<uint, List<uint>> { { 1u, new List<uint> { 7u } } }, bestScore = 2f };
        // The copy gets its own group lists, so adding to the copy leaves the source with one id.
        GroupedIdMap copy = new GroupedIdMap(map);
        copy.idGroups[1u].Add(8u);
        Assert.Single(map.idGroups[1u]);
        Assert.Equal(2f, copy.bestScore);

        ProgressBroadcaster progress = new ProgressBroadcaster();
        // A broadcast with no handlers is dropped, so the handler only hears the later one: 1/4 =
        // 0.25.
        progress.Broadcast(0f, 1f);
        List<float> heard = new List<float>();
        progress.AddHandler((current, total) => heard.Add(current / total));
        progress.Broadcast(1f, 4f);
        Assert.Equal(new[] { 0.25f }, heard);

        SlotStateNotifier slots = new SlotStateNotifier();
        List<(int, bool)> changes = new List<(int, bool)>();
        slots.AddListener((slot, state) => changes.Add((slot, state)));
        slots.UpdateStates(new[] { false, true });
        slots.UpdateStates(new[] { true, true });
        // Only slots whose state changes are reported. Slot 1 changes on the first update and slot
        // 0 on the second.
        Assert.Equal(new[] { (1, true), (0, true) }, changes);

        MeshRenderer renderer = new GameObject("Flash").AddComponent<MeshRenderer>();
        DelayedRendererHider hider = new DelayedRendererHider(2, renderer);
        // The renderer is hidden on the second Step, not the first.
        hider.Step();
        Assert.True(renderer.enabled);
        hider.Step();
        Assert.False(renderer.enabled);

        MachineUpdaterRegistry updaters = new MachineUpdaterRegistry();
        Assert.Null(updaters.Get(1));
    }

    sealed class CountingUpdater : IMachineUpdater
    {
        public int ticks, fixedTicks;
        public void Tick(float deltaSec) { ticks++; }
        public void FixedTick(float deltaSec) { fixedTicks++; }
    }

    [Fact]
    public void MachineUpdatersTickEachFrameAndPhysicsStep()
    {
        MainContext.Start();
        CountingUpdater updater = new CountingUpdater();
        new GameObject("machines").AddComponent<MachineUpdaterRegistry>().Set(1, updater);
        FrameLoop.Run(3);
        // FrameLoop runs one physics step per frame here, so three frames give three of each tick.
        Assert.Equal(new[] { 3, 3 }, new[] { updater.ticks, updater.fixedTicks });
    }

    [Fact]
    public void SmoothDamperCapsSpeedAndAccelerationAndSignalsArrival()
    {
        SmoothDamper damper = new SmoothDamper(10f, 1f, 1f);
        float adapt = 0.99f * Mathf.PI * 0.5f;
        int arrived = 0;
        damper.AddArrivedListener(() => arrived++);

        // Slowing from 20 clips to the maximum speed first, then decays towards the target.
        Vector3 slowed = damper.Step(new Vector3(20f, 0f, 0f), Vector3.zero, 0.02f);
        // 10 × 0.99 × π/2 × 0.02 ≈ 0.311.
        Assert.Equal(10f * adapt * 0.02f, slowed.x, 4);
        // Speeding up is held to the maximum acceleration; a smaller gap is closed at once.
        Vector3 sped = damper.Step(Vector3.zero, new Vector3(10f, 0f, 0f), 0.02f);
        Assert.Equal(10f * adapt * 0.02f, sped.x, 4);
        // The gap of 0.1 is within one step's allowance, so the target is reached exactly.
        Assert.Equal(10f, damper.Step(new Vector3(9.9f, 0f, 0f), new Vector3(10f, 0f, 0f), 0.02f).x, 4);
        Assert.Equal(0, arrived);

        damper.Step(new Vector3(0.001f, 0f, 0f), Vector3.zero, 0.02f);
        // The arrival listener fires once, on the step that comes within range of the target.
        Assert.Equal(1, arrived);
    }

    [Fact]
    public void AWeakIdentityWhoseTargetIsGoneStillFindsItselfAsAKey()
    {
        WeakIdentity<object> key = DeadIdentity();
        HashSet<WeakIdentity<object>> keys = new HashSet<WeakIdentity<object>> { key };
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.False(key.IsTargetAlive());
        Assert.True(keys.Remove(key));
    }

    /// <summary>
    /// NoInlining keeps the new object out of the caller's frame so the collector can reclaim it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static WeakIdentity<object> DeadIdentity() { return new WeakIdentity<object>(new object()); }

    [Fact]
    public void RobotClassesSortIntoAirborneGroupsAndMegabots()
    {
        Assert.True(AirborneRobotFilter.IsAirborneRobot(RobotClass.ScoutRotor));
        Assert.True(AirborneRobotFilter.IsAirborneRobot(RobotClass.MegabotFlier));
        // Not every hover or flier class counts as airborne.
        Assert.False(AirborneRobotFilter.IsAirborneRobot(RobotClass.ScoutHover));
        Assert.False(AirborneRobotFilter.IsAirborneRobot(RobotClass.RocketLauncherFlier));
        Assert.True(RobotClassGroups.IsMegabot(RobotClass.MegabotGround));
        Assert.False(RobotClassGroups.IsMegabot(RobotClass.RailTank));
        Assert.Equal(7, RobotClassGroups.Groups.Count);
        Assert.Contains(RobotClass.Interceptor, RobotClassGroups.Groups[0]);
        // The megabot flier belongs to none of the seven groups.
        Assert.All(RobotClassGroups.Groups, group => Assert.DoesNotContain(RobotClass.MegabotFlier, group));
    }

    [Fact]
    public void NameSanitizerRejectsBannedPartsAndStripsTheOthers()
    {
        string banned = "Bob" + StringDecoder.GetString(-1602800075);
        Assert.False(NameSanitizer.TryNormalizeName(ref banned));
        // A rejected name is left exactly as passed in.
        Assert.Equal("Bob" + StringDecoder.GetString(-1602800075), banned);
        string trailing = "Bob" + StringDecoder.GetString(-1602813645);
        Assert.False(NameSanitizer.TryNormalizeName(ref trailing));

        string name = "Bo" + StringDecoder.GetString(-1602767515) + "b" + StringDecoder.GetString(-1602767507);
        Assert.True(NameSanitizer.TryNormalizeName(ref name));
        // Parts that are not banned are stripped, and the rest is kept in order.
        Assert.Equal("Bob", name);
    }
}
