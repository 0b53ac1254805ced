using System;
using System.Collections.Generic;
using Mothership;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts its own context with MainContext.Start and reads each service from that
/// context.
/// </summary>
public class BuildingTests
{
    /// <summary>
    /// The expected totals, categories and bounds below all depend on these ids matching the cube
    /// types in the context's catalog.
    /// </summary>
    static readonly CubeTypeID Cube = new CubeTypeID(1);
    static readonly CubeTypeID Wedge = new CubeTypeID(2);
    static readonly CubeTypeID Wheel = new CubeTypeID(3);
    static readonly CubeTypeID Laser = new CubeTypeID(4);
    static readonly CubeTypeID StarterLaser = new CubeTypeID(5);
    static readonly CubeTypeID Plasma = new CubeTypeID(6);
    static readonly CubeTypeID LeagueBadge = new CubeTypeID(22);

    [Fact]
    public void ProgressTrackerTotalsFollowTheCubesPlacedAndDeletedOnTheSlotCatalog()
    {
        Main main = MainContext.Start();
        SlotCatalog machine = main.Get<SlotCatalog>();
        ProgressTracker tracker = main.Get<ProgressTracker>();
        // Both lists record every call in order, so the asserts check how many notifications
        // arrived and their order, not just the last one.
        List<float> values = new List<float>();
        List<uint> units = new List<uint>();
        Action<float, uint> listener = (value, unit) => { values.Add(value); units.Add(unit); };

        // The builder puts the slot's machine in place, then the garage says it is loaded.
        machine.PlaceCube(Cube, new Byte3(1, 0, 1), 0);
        machine.PlaceCube(Laser, new Byte3(1, 1, 1), 0);
        // The cubes are counted as they come, so the listener hears them at once; the load counts afresh.
        tracker.AddProgressListener(listener);
        // Adding the listener replays the current totals once. The first dxp call then recounts
        // and sends the same 27 and 13 again.
        Assert.Equal(new[] { 27f }, values);
        main.Get<GarageModel>().dxp();
        Assert.Equal(new[] { 27f, 27f }, values);
        Assert.Equal(new[] { 13u, 13u }, units);

        // Worked numbers: Cube and Laser give 27 and 13. Adding Wheel gives 33.35 and 16, so Wheel
        // is 6.35 and 3.
        machine.PlaceCube(Wheel, new Byte3(2, 0, 1), 0);
        machine.DeleteCube(new Byte3(1, 1, 1));
        // Deleting Laser leaves 7.85 and 4, so Laser is 25.5 and 12 and Cube is 1.5 and 1.
        Assert.Equal(new[] { 27f, 27f, 33.35f, 7.85f }, values);
        Assert.Equal(new[] { 13u, 13u, 16u, 4u }, units);
        // The elapsed time is the same running value total that listeners receive.
        Assert.Equal(7.85f, tracker.GetElapsedTime());

        float projectedValue;
        uint projectedUnits;
        // Plasma is projected, not placed: 48.1 - 7.85 gives 40.25 and 24 - 4 gives 20 for Plasma
        // alone.
        tracker.GetProjectedTotals(Plasma, out projectedValue, out projectedUnits);
        Assert.Equal(48.1f, projectedValue);
        Assert.Equal(24u, projectedUnits);
        // The stored total is unchanged by the projection.
        Assert.Equal(7.85f, tracker.GetElapsedTime());

        // Only the first load counts afresh; a late listener hears the totals at once.
        main.Get<GarageModel>().dxp();
        // Still four entries: the second dxp call sends nothing.
        Assert.Equal(4, values.Count);
        float late = 0f;
        tracker.AddProgressListener((value, unit) => late = value);
        Assert.Equal(7.85f, late);

        // After removal only the late listener is called. Wedge adds 1.2, so 7.85 becomes 9.05.
        tracker.RemoveProgressListener(listener);
        machine.PlaceCube(Wedge, new Byte3(1, 1, 1), 0);
        Assert.Equal(4, values.Count);
        Assert.Equal(9.05f, late);
    }

    [Fact]
    public void ProgressTrackerStopsListeningWhenTheFrameworkIsDestroyed()
    {
        Main main = MainContext.Start();
        ProgressTracker tracker = main.Get<ProgressTracker>();
        main.Get<GarageModel>().dxp();
        // Unity destroys objects only at the end of the frame, so a frame must run before placing
        // the cube.
        UnityEngine.Object.Destroy(main.gameObject);
        FrameLoop.RunFrame();

        main.Get<SlotCatalog>().PlaceCube(Laser, new Byte3(0, 0, 0), 0);
        // The laser would have raised the total if the tracker still listened.
        Assert.Equal(0f, tracker.GetElapsedTime());
    }

    [Fact]
    public void WeaponCategoryTrackerKeepsTheLatestCategoryAndTintsTheOthers()
    {
        Main main = MainContext.Start();
        SlotCatalog machine = main.Get<SlotCatalog>();
        WeaponCategoryTracker weapons = main.Get<WeaponCategoryTracker>();
        CubeEventBus cubes = main.Get<CubeEventBus>();

        // The latest weapon category placed becomes the active one. A plain Cube has no category.
        CubeEntity laser = machine.PlaceCube(Laser, new Byte3(0, 1, 0), 0);
        machine.PlaceCube(Cube, new Byte3(0, 0, 0), 0);
        Assert.Equal(WeaponCategory.LaserCannon, weapons.GetActiveCategory());
        Assert.True(weapons.IsOnlyActiveCategory());

        CubeEntity plasma = machine.PlaceCube(Plasma, new Byte3(2, 1, 0), 0);
        Assert.Equal(WeaponCategory.PlasmaCannon, weapons.GetActiveCategory());
        // Cubes outside the active category get isWrongWeaponType set; cubes in the active
        // category do not.
        Assert.True(IsTinted(cubes, laser));
        Assert.False(IsTinted(cubes, plasma));
        Assert.Equal(new[] { laser }, weapons.GetWrongWeaponCubes());
        Assert.False(weapons.IsOnlyActiveCategory());

        // Removing the last plasma cube hands the active category back to the lasers and clears
        // their tint.
        machine.DeleteCube(plasma.GridPosition);
        Assert.Equal(WeaponCategory.LaserCannon, weapons.GetActiveCategory());
        Assert.False(IsTinted(cubes, laser));
        Assert.Empty(weapons.GetWrongWeaponCubes());
        Assert.True(weapons.IsOnlyActiveCategory());
    }

    [Fact]
    public void TheNewestCategoryWinsUntilItsCountDropsToZeroAndBasicWeaponsAndWheelsNeverCount()
    {
        Main main = MainContext.Start();
        SlotCatalog machine = main.Get<SlotCatalog>();
        WeaponCategoryTracker weapons = main.Get<WeaponCategoryTracker>();
        CubeEventBus cubes = main.Get<CubeEventBus>();

        // Two lasers against one plasma: the plasma is placed last, so it wins despite having
        // fewer cubes.
        machine.PlaceCube(Laser, new Byte3(0, 1, 0), 0);
        CubeEntity secondLaser = machine.PlaceCube(Laser, new Byte3(1, 1, 0), 0);
        CubeEntity plasma = machine.PlaceCube(Plasma, new Byte3(2, 1, 0), 0);
        // StarterLaser and Wheel hold no category. The starter is never tinted, and the only wrong
        // cubes are the two lasers.
        CubeEntity starter = machine.PlaceCube(StarterLaser, new Byte3(3, 1, 0), 0);
        machine.PlaceCube(Wheel, new Byte3(4, 0, 0), 0);
        Assert.Equal(WeaponCategory.PlasmaCannon, weapons.GetActiveCategory());
        Assert.False(IsTinted(cubes, starter));
        Assert.Equal(2, weapons.GetWrongWeaponCubes().Count);

        // The most numerous category takes over only once the current one is gone.
        machine.DeleteCube(secondLaser.GridPosition);
        // One laser and one plasma remain, and plasma keeps the lead because its count is still
        // above zero.
        Assert.Equal(WeaponCategory.PlasmaCannon, weapons.GetActiveCategory());
        machine.DeleteCube(plasma.GridPosition);
        Assert.Equal(WeaponCategory.LaserCannon, weapons.GetActiveCategory());
        // True although a starter laser and a wheel remain, since neither counts.
        Assert.True(weapons.IsOnlyActiveCategory());
    }

    [Fact]
    public void FaceRulesAnswerForTheShippedCubeTypes()
    {
        Main main = MainContext.Start();
        ICubeCatalog catalog = main.Get<ICubeCatalog>();
        PersistentCubeData cube = catalog.CubeTypeDataOf(Cube).cubeData;
        PersistentCubeData wedge = catalog.CubeTypeDataOf(Wedge).cubeData;
        PersistentCubeData plasma = catalog.CubeTypeDataOf(Plasma).cubeData;
        // Under this rotation, the down-facing occluder and connection point answer for
        // Vector3.up.
        Quaternion upsideDown = IPlayerEntry.oym(4);

        // An unknown face reads the right face when selecting and never occludes.
        Assert.True(plasma.IsFaceSelectable(CubeFace.Up));
        Assert.False(plasma.IsFaceSelectable(CubeFace.Left));
        Assert.False(plasma.IsFaceSelectable((CubeFace) 99));
        Assert.True(cube.IsFaceSelectable((CubeFace) 99));
        Assert.True(wedge.IsFaceOccluding(CubeFace.Back));
        Assert.False(wedge.IsFaceOccluding(CubeFace.Front));
        Assert.False(cube.IsFaceOccluding((CubeFace) 99));

        // Occlusion follows the cube's rotation; a diagonal direction matches no face.
        Assert.True(wedge.IsOccludedFromDirection(Quaternion.identity, Vector3.down));
        Assert.False(wedge.IsOccludedFromDirection(Quaternion.identity, Vector3.up));
        Assert.True(wedge.IsOccludedFromDirection(upsideDown, Vector3.up));
        // A normalized diagonal of about (0.71, 0.71, 0) is not close enough to any face
        // direction.
        Assert.False(cube.IsOccludedFromDirection(Quaternion.identity, new Vector3(1f, 1f, 0f).normalized));

        // A connection point needs the exact offset and a direction within about eight degrees.
        ConnectionPoint point;
        Assert.True(plasma.HasConnectionPointAt(Quaternion.identity, Vector3.down, Vector3.zero, out point));
        Assert.Equal(Vector3.down, point.direction);
        Assert.True(plasma.HasConnectionPointAt(upsideDown, Vector3.up, Vector3.zero));
        // A ten-degree turn about z tilts the down direction past the limit.
        Assert.False(plasma.HasConnectionPointAt(Quaternion.Euler(0f, 0f, 10f), Vector3.down, Vector3.zero));
        // A nonzero offset fails even with the right direction, and the out value is left null on
        // failure.
        Assert.False(plasma.HasConnectionPointAt(Quaternion.identity, Vector3.down, Vector3.up, out point));
        Assert.Null(point);

        Assert.True(wedge.IsPlacementFaceHit(Vector3.back));
        Assert.False(wedge.IsPlacementFaceHit(Vector3.right));
        Assert.True(cube.IsPlacementFaceHit(new Vector3(0.96f, 0.2f, 0f)));
        // At about 45 degrees from both x and y this direction picks no face, while (0.96, 0.2, 0)
        // still counts as right.
        Assert.False(cube.IsPlacementFaceHit(new Vector3(0.7f, 0.7f, 0f)));
    }

    [Fact]
    public void CubeBoundsCacheReturnsEachCubesRotatedBounds()
    {
        Main main = MainContext.Start();
        SlotCatalog machine = main.Get<SlotCatalog>();
        CubeBoundsCache cache = main.Get<CubeBoundsCache>();

        // The laser spans two cells; turned a quarter about up, its second cell lies along x.
        CubeEntity turned = machine.PlaceCube(Laser, new Byte3(7, 2, 1), 1);
        CubeBounds bounds = cache.GetBounds(turned);
        // Bounds are offsets from the cube's own cell, so the grid position (7, 2, 1) does not
        // appear in them.
        Assert.Equal(new Int3(0, 0, 0), bounds.adgk);
        Assert.Equal(new Int3(1, 0, 0), bounds.adgl);

        // The type's bounds are cached unrotated and each result is a copy.
        CubeEntity upright = machine.PlaceCube(Laser, new Byte3(3, 0, 5), 0);
        bounds = cache.GetBounds(upright);
        Assert.Equal(new Int3(0, 0, 0), bounds.adgk);
        Assert.Equal(new Int3(0, 0, 1), bounds.adgl);
        // Changing a returned bounds value must not reach the cached entry.
        bounds.adgl = new Int3(5, 5, 5);
        Assert.Equal(new Int3(0, 0, 1), cache.GetBounds(upright).adgl);
    }

    [Fact]
    public void MothershipPropSwitchesItsPropAndLoadsAPendingMachineOnce()
    {
        Main main = MainContext.Start();
        MothershipPropController mothership = main.Get<MothershipPropController>();
        GarageModel garage = main.Get<GarageModel>();
        MothershipPropActivator prop = new GameObject("Hangar").AddComponent<MothershipPropActivator>();
        // The prop starts inactive so that Activate switching it on can be observed.
        prop.gameObject.SetActive(false);
        List<uint> loads = new List<uint>();
        // loads gets one entry per load raised through aev.
        main.Get<aev>().mvb(loads.Add);
        // Activate needs a prop first; without one it throws.
        Assert.Throws<NullReferenceException>(() => mothership.Activate());

        // The prop passed here is the one Activate and Deactivate switch.
        mothership.__n5fbcd2b9151f710df66a159a(prop);
        // dwm(true) sets a pending load. The first Activate raises exactly one load, and dwl reads
        // false afterwards.
        garage.dwm(true);
        Assert.Equal(ActivationResult.Success, mothership.Activate());
        Assert.True(prop.gameObject.activeSelf);
        Assert.True(mothership.IsEnabled());
        Assert.Single(loads);
        Assert.False(garage.dwl());

        // With nothing pending, a second Activate loads nothing.
        mothership.Activate();
        Assert.Single(loads);
        Assert.True(mothership.Deactivate());
        Assert.False(prop.gameObject.activeSelf);
        Assert.False(mothership.IsEnabled());
    }

    [Fact]
    public void AvatarsHideAndComeBackWithThePairTheGhostCubeEventsGave()
    {
        Main main = MainContext.Start();
        AvatarVisibilityController avatars = main.Get<AvatarVisibilityController>();
        GameObject avatar = new GameObject("Avatar");
        avatar.SetActive(false);
        AvatarHider hider = avatar.AddComponent<AvatarHider>();
        hider.cameraTransform = new GameObject("Camera").transform;
        hider.cameraTransform.localPosition = new Vector3(0f, 2f, -3f);
        avatar.SetActive(true);
        avatars.GetAvatarHiders().Add(hider);
        GameObject line = new GameObject("DetourLine");
        GameObject target = new GameObject("Target");
        // The line starts inactive so that restoring its own state can be told apart from
        // switching it on.
        line.SetActive(false);
        GhostCubeEvents ghost = main.Get<GhostCubeEvents>();
        ghost.Target = target;
        ghost.RaisePairEvent(line);

        // Hiding puts the camera back at (0, 2, -3), the position set before the avatar became
        // active, not the zero set here.
        hider.cameraTransform.localPosition = Vector3.zero;
        avatars.HideAvatars();
        Assert.False(avatar.activeSelf);
        Assert.False(target.activeSelf);
        Assert.Equal(new Vector3(0f, 2f, -3f), hider.cameraTransform.localPosition);

        // The first object gets its own state back; the second always comes back on.
        avatars.ShowAvatars();
        Assert.True(avatar.activeSelf);
        Assert.False(line.activeSelf);
        Assert.True(target.activeSelf);
    }

    [Fact]
    public void LeagueBadgesOnTheMachineAreCountedAsTheyComeAndGo()
    {
        Main main = MainContext.Start();
        SlotCatalog machine = main.Get<SlotCatalog>();
        LeagueBadgeTracker tracker = main.Get<LeagueBadgeTracker>();
        Assert.False(tracker.HasLeagueBadges());

        machine.PlaceCube(LeagueBadge, new Byte3(0, 0, 0), 0);
        machine.PlaceCube(Cube, new Byte3(1, 0, 0), 0);
        Assert.True(tracker.HasLeagueBadges());
        machine.DeleteCube(new Byte3(1, 0, 0));
        // Deleting the plain cube leaves the badge count at one; only removing the badge itself
        // drops it to zero.
        Assert.True(tracker.HasLeagueBadges());
        machine.DeleteCube(new Byte3(0, 0, 0));
        Assert.False(tracker.HasLeagueBadges());
    }

    static bool IsTinted(CubeEventBus cubes, CubeEntity cube)
    {
        // The tint is read from the CubeColorUpdater on the game object at the cube's grid
        // position.
        return cubes.GetGameObject(cube.GridPosition).GetComponent<CubeColorUpdater>().isWrongWeaponType;
    }
}
