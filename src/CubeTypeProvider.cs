using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cube types the garage knows, with their price and CPU load. Each type gets an inactive
/// template object whose box collider spans the type's cells (from its own cell 0,0,0 towards +x,
/// +y and +z) and which carries the colour updater; it is also the editor prefab, beside the
/// simulation prefab a battle builds the type's cubes from: the same box and colour updater, with
/// the model drawn by a child on the layer whose meshes are combined. Chassis cubes are drawn in
/// batches. A weapon's simulation cube carries the weapon.
/// </summary>
internal sealed class CubeTypeProvider : ICubeCatalog
{
    private readonly Dictionary<CubeTypeID, CubeTypeData> cubeTypes = new Dictionary<CubeTypeID, CubeTypeData>();

    public CubeTypeProvider()
    {
        // id, cost, CPU, mass, category, weapon, basic weapon, cells (x, y, z), then selectable, occluding
        // and placement faces and the faces with a connection point (U D F B L R).
        Add(1, 1.5f, 1, 1f, CubeCategory.Chassis, WeaponCategory.None, false, 1, 1, 1, "UDFBLR", "UDFBLR", "UDFBLR", "UDFBLR"); // cube
        Add(2, 1.2f, 1, 0.6f, CubeCategory.Chassis, WeaponCategory.None, false, 1, 1, 1, "UDFBLR", "DB", "DB", "DB");                // wedge
        Add(3, 6.35f, 3, 4f, CubeCategory.Hardware, WeaponCategory.None, false, 1, 1, 1, "UDFBLR", "", "", "D");                   // wheel
        LaserCube(Add(4, 25.5f, 12, 2f, CubeCategory.Hardware, WeaponCategory.LaserCannon, false, 1, 1, 2, "UDFBLR", "", "", "D"));  // laser
        LaserCube(Add(5, 4f, 6, 1f, CubeCategory.Hardware, WeaponCategory.LaserCannon, true, 1, 1, 1, "UDFBLR", "", "", "D"));       // starter laser
        PlasmaLauncher(Add(6, 40.25f, 20, 6f, CubeCategory.Hardware, WeaponCategory.PlasmaCannon, false, 1, 2, 1, "UDFB", "", "", "D"));  // plasma launcher
        RailGunCube(Add(8, 45f, 22, 6f, CubeCategory.Hardware, WeaponCategory.RailGun, false, 1, 1, 1, "UDFBLR", "", "", "D"));          // rail gun
        AeroflakCube(Add(9, 38f, 18, 5f, CubeCategory.Hardware, WeaponCategory.Aeroflak, false, 1, 1, 1, "UDFBLR", "", "", "D"));        // aeroflak
        RocketLauncherCube(Add(10, 42f, 20, 5f, CubeCategory.Hardware, WeaponCategory.RocketLauncher, false, 1, 1, 1, "UDFBLR", "", "", "D")); // rocket launcher
        NanoBeamCube(Add(11, 30f, 15, 3f, CubeCategory.Hardware, WeaponCategory.NanoBeam, false, 1, 1, 1, "UDFBLR", "", "", "D"));      // nano beam
        // A movement part's simulation cube carries the part.
        Add(7, 3f, 2, 0.5f, CubeCategory.Hardware, WeaponCategory.None, false, 1, 1, 1, "UDFBLR", "", "", "D").simulationCube.AddComponent<CubeAltimeter>(); // altimeter
        TeslaRamCube(Add(20, 20f, 8, 3f, CubeCategory.Hardware, WeaponCategory.TeslaRam, false, 1, 1, 1, "UDFBLR", "", "", "D"));          // tesla ram
        FusionTowerCore(Add(21, 0f, 0, 10f, CubeCategory.Hardware, WeaponCategory.None, false, 1, 1, 1, "UDFBLR", "", "", "D"));          // fusion tower core
        Add(22, 0f, 0, 0.1f, CubeCategory.Hardware, WeaponCategory.None, false, 1, 1, 1, "UDFBLR", "", "", "D");                    // league badge
        cubeTypes[new CubeTypeID(22)].cubeData.isALeagueBadge = true;
    }

    public CubeTypeData CubeTypeDataOf(CubeTypeID cubeType)
    {
        return cubeTypes[cubeType];
    }

    public IEnumerable<CubeTypeData> GetAllCubeTypeData()
    {
        return cubeTypes.Values;
    }

    public float uqx(CubeTypeID cubeType)
    {
        return cubeTypes[cubeType].cubeData.cost;
    }

    public uint uqy(CubeTypeID cubeType)
    {
        return cubeTypes[cubeType].cubeData.cpu;
    }

    /// <summary>
    /// The bonus for destroying a cube of the type: its CPU load.
    /// </summary>
    public uint GetBonus(CubeTypeID cubeType)
    {
        return uqy(cubeType);
    }

    private CubeInstance Add(uint id, float cost, uint cpu, float mass, CubeCategory category, WeaponCategory weapon, bool isBasic,
                     int cellsX, int cellsY, int cellsZ, string selectable, string occluding, string placement, string connections)
    {
        PersistentCubeData data = new PersistentCubeData();
        data.cubeType = new CubeTypeID(id);
        data.cost = cost;
        data.cpu = cpu;
        data.mass = mass;
        data.category = category;
        data.weaponCategory = weapon;
        data.isBasic = isBasic;
        data.isBatchable = category == CubeCategory.Chassis;
        data.selectableFaces = new CubeFaceSet(selectable);
        data.occludingFaces = new CubeFaceSet(occluding);
        data.placementFaces = new CubeFaceSet(placement);
        data.canRotate = connections != "UDFBLR";
        foreach (char face in connections)
        {
            data.connectionPoints.Add(new ConnectionPoint(Vector3.zero, FaceDirection(face)));
        }

        GameObject prefab = new GameObject(id.ToString());
        prefab.SetActive(false);
        Vector3 cells = new Vector3(cellsX, cellsY, cellsZ);
        BoxCollider box = prefab.AddComponent<BoxCollider>();
        box.size = cells * AimCalculator.CubeSize;
        box.center = (cells - Vector3.one) * (AimCalculator.CubeSize * 0.5f);
        prefab.AddComponent<CubeColorUpdater>();

        GameObject simulationCube = new GameObject(id.ToString());
        simulationCube.SetActive(false);
        BoxCollider simulationBox = simulationCube.AddComponent<BoxCollider>();
        simulationBox.size = box.size;
        simulationBox.center = box.center;
        simulationCube.AddComponent<CubeColorUpdater>();
        GameObject model = new GameObject("Model");
        model.layer = LayerIds.newCombiner;
        model.AddComponent<MeshRenderer>();
        model.transform.SetParent(simulationCube.transform, false);
        CubeInstance instance = prefab.AddComponent<CubeInstance>();
        instance.simulationCube = simulationCube;
        instance.editorCube = prefab;

        CubeTypeData typeData = new CubeTypeData();
        typeData.prefab = prefab;
        typeData.cubeData = data;
        cubeTypes.Add(data.cubeType, typeData);
        return instance;
    }

    /// <summary>
    /// A weapon cube's simulation cube carries its weapon: the figures, the spread (none at rest;
    /// the degrees that movement and repeated fire add at most, each built up in a second and
    /// recovered in half of one), the effects (each prefab named after the weapon, also in the
    /// enemy's colours), the sounds, a muzzle in front of the cube with its flash, and the spread
    /// tracker.
    /// </summary>
    private static T Weapon<T>(CubeInstance cube, string name, float range, float speed, int damage, float fireDelay, GameObject projectile,
                               float movementSpread, float repeatFireSpread) where T : BaseWeapon
    {
        GameObject simulationCube = cube.simulationCube;
        T weapon = simulationCube.AddComponent<T>();
        weapon.WeaponStats.ProjectileRange = range;
        weapon.WeaponStats.ProjectileSpeed = speed;
        weapon.WeaponStats.DamageInflicted = damage;
        weapon.WeaponStats.FireDelay = fireDelay;
        weapon.WeaponStats.Level = 1;
        WeaponAccuracy accuracy = weapon.weaponAccuracy;
        accuracy.MovementInAccuracyDegrees = movementSpread;
        accuracy.MovementMinThresholdSpeed = 2f;
        accuracy.MovementMaxThresholdSpeed = 10f;
        accuracy.MovementInAccuracyDecayTime = 1f;
        accuracy.MovementInAccuracyRecoveryTime = 0.5f;
        accuracy.RepeatFireInAccuracyTotalDegrees = repeatFireSpread;
        accuracy.FireInstantAccuracyDecayDegrees = repeatFireSpread * 0.25f;
        accuracy.RepeatFireInAccuracyDecayTime = 1f;
        accuracy.RepeatFireInAccuracyRecoveryTime = 0.5f;
        accuracy.GunRotationThresholdSlow = 1f;
        accuracy.GunRotationThresholdFast = 3f;
        accuracy.SlowRotationInAccuracyDecayTime = 2f;
        accuracy.QuickRotationInAccuracyDecayTime = 0.5f;
        GameObject projectileEnemy = Object.Instantiate(projectile);
        projectileEnemy.name = projectile.name + "_E";
        weapon.hitEffects.projectilePrefab = projectile;
        weapon.hitEffects.projectilePrefab_E = projectileEnemy;
        weapon.hitEffects.successfulImpactPrefab = Effect(name + "Impact");
        weapon.hitEffects.successfulImpactPrefab_E = Effect(name + "Impact_E");
        weapon.hitEffects.protoniumHitPrefab = Effect(name + "ProtoniumHit");
        weapon.hitEffects.protoniumHitPrefab_E = Effect(name + "ProtoniumHit_E");
        weapon.hitEffects.fusionShieldHitPrefab = Effect(name + "ShieldHit");
        weapon.hitEffects.fusionShieldHitPrefab_E = Effect(name + "ShieldHit_E");
        weapon.hitEffects.impactPrefab = Effect(name + "Miss");
        GameObject muzzle = new GameObject("Muzzle");
        muzzle.AddComponent<ParticleSystem>();
        muzzle.transform.SetParent(simulationCube.transform, false);
        muzzle.transform.localPosition = new Vector3(0f, 0f, AimCalculator.CubeSize * 0.5f);
        WeaponEffects effects = weapon.Effects;
        effects.MuzzleFlashLocation = muzzle.transform;
        effects.AudioFire = name + "Fire";
        effects.AudioProjectileTrail = name + "Trail";
        effects.AudioImpactCube = name + "ImpactCube";
        effects.AudioImpactPlayerCube = name + "ImpactPlayerCube";
        effects.AudioImpactElectroplate = name + "ImpactElectroplate";
        effects.AudioImpactFeedbackElectroplate = name + "ImpactFeedbackElectroplate";
        effects.AudioImpactTargetIsMeCube = name + "ImpactTargetIsMeCube";
        effects.AudioImpactTargetIsMeElectroplate = name + "ImpactTargetIsMeElectroplate";
        effects.AudioImpactMiss = name + "ImpactMiss";
        effects.AudioImpactFusionShield = name + "ImpactFusionShield";
        effects.AudioImpactSelf = name + "ImpactSelf";
        effects.CameraShakeDuration = 0.2f;
        effects.CameraShakeAngle = 1f;
        simulationCube.AddComponent<WeaponAccuracyTracker>();
        return weapon;
    }

    private static void LaserCube(CubeInstance cube)
    {
        Weapon<InstantProjectileWeapon>(cube, "Laser", 150f, 0f, 100, 0.2f, Effect("LaserProjectile"), 2f, 3f);
    }

    private static void PlasmaLauncher(CubeInstance cube)
    {
        GameObject projectile = Effect("PlasmaProjectile");
        projectile.AddComponent<PlasmaCannonProjectile>();
        PlasmaCannon plasma = Weapon<PlasmaCannon>(cube, "Plasma", 200f, 100f, 300, 1f, projectile, 3f, 0f);
        plasma.HitSelfPrefab = Effect("PlasmaHitSelf");
        plasma.SecondaryImpactPrefab = Effect("PlasmaSecondaryImpact");
        plasma.SecondaryImpactPrefab_E = Effect("PlasmaSecondaryImpact_E");
        plasma.SecondaryImpactElectroplatePrefab = Effect("PlasmaSecondaryElectroplate");
        plasma.SecondaryImpactElectroplatePrefab_E = Effect("PlasmaSecondaryElectroplate_E");
        plasma.damageAtEdge = 100;
        plasma.maxRange = 200f;
        plasma.maxTime = 3f;
        plasma.explosionRadius = 2f;
        plasma.startingRadiusScale = 1f;
        plasma.chargeSound = "PlasmaCharge";
        plasma.chargeFinishedSound = "PlasmaCharged";
        plasma.failedFireSound = "PlasmaFailedFire";
    }

    private static void RailGunCube(CubeInstance cube)
    {
        GameObject projectile = Effect("RailGunProjectile");
        projectile.AddComponent<RailGunProjectile>();
        RailGun rail = Weapon<RailGun>(cube, "RailGun", 300f, 0f, 400, 0f, projectile, 4f, 1f);
        rail.SuccessfulImpactElectroplatePrefab = Effect("RailGunElectroplateImpact");
        rail.SuccessfulImpactElectroplatePrefab_E = Effect("RailGunElectroplateImpact_E");
        rail.ImpactSelfPrefab = Effect("RailGunImpactSelf");
        rail.chargingPrefab = Effect("RailGunCharging");
        rail.chargedPrefab = Effect("RailGunCharged");
    }

    private static void AeroflakCube(CubeInstance cube)
    {
        GameObject projectile = new GameObject("AeroflakProjectile");
        projectile.SetActive(false);
        GameObject shell = new GameObject("Shell");
        shell.transform.SetParent(projectile.transform, false);
        GameObject trail = new GameObject("Trail");
        trail.AddComponent<TrailRenderer>();
        trail.transform.SetParent(projectile.transform, false);
        projectile.AddComponent<Simulation.AeroflakProjectile>();
        Simulation.AeroflakCannon aeroflak = Weapon<Simulation.AeroflakCannon>(cube, "Aeroflak", 300f, 100f, 0, 0.5f, projectile, 2f, 3f);
        aeroflak.explosionEffect = Effect("AeroflakExplosion");
        aeroflak.explosionEffect_E = Effect("AeroflakExplosion_E");
        aeroflak.proximityRadius = 3f;
        aeroflak.damageRadius = 4f;
        aeroflak.groundClearance = 1f;
        aeroflak.directHitDamage = 200;
        aeroflak.splashDamageAtCenter = 300;
        aeroflak.splashDamageAtEdge = 100;
    }

    /// <summary>
    /// Six muzzles in a ring on the cube's front, each with the rocket it shows while loaded.
    /// </summary>
    private static void RocketLauncherCube(CubeInstance cube)
    {
        GameObject projectile = new GameObject("RocketProjectile");
        projectile.SetActive(false);
        new GameObject("Body").transform.SetParent(projectile.transform, false);
        GameObject trail = new GameObject("Trail");
        trail.AddComponent<TrailRenderer>();
        trail.transform.SetParent(projectile.transform, false);
        projectile.AddComponent<Simulation.RocketLauncherProjectile>();
        Simulation.RocketLauncher launcher = Weapon<Simulation.RocketLauncher>(cube, "Rocket", 150f, 30f, 0, 0.5f, projectile, 3f, 2f);
        Simulation.RocketLauncherConfig config = new Simulation.RocketLauncherConfig();
        for (int i = 0; i < config.muzzels.Length; i++)
        {
            GameObject muzzle = new GameObject("RocketMuzzle" + i);
            muzzle.transform.SetParent(cube.simulationCube.transform, false);
            muzzle.transform.localPosition = Quaternion.AngleAxis(60f * i, Vector3.forward) * Vector3.up * 0.15f + Vector3.forward * (AimCalculator.CubeSize * 0.5f);
            new GameObject("Rocket").transform.SetParent(muzzle.transform, false);
            config.muzzels[i] = muzzle.transform;
        }
        config.centerDamage = 300;
        config.edgeDamage = 100;
        config.damageRadius = 2f;
        launcher.rocketSpecific = config;
    }

    /// <summary>
    /// The nano beam: its beam prefab (the laser and the disruptor, each a mesh stretched along
    /// the beam) and its impact and muzzle effects, also in the enemy's colours; its sounds, and
    /// its damage and heal a second of contact.
    /// </summary>
    private static void NanoBeamCube(CubeInstance cube)
    {
        Simulation.NanoBeam nano = Weapon<Simulation.NanoBeam>(cube, "NanoBeam", 50f, 0f, 0, 0f, Effect("NanoBeamProjectile"), 0f, 0f);
        Simulation.BeamEffects effects = nano.beamEffects;
        effects.BeamPrefab = BeamPrefab("NanoBeamBeam");
        effects.BeamPrefab_E = BeamPrefab("NanoBeamBeam_E");
        effects.SuccessfulImpactPrefab = Effect("NanoBeamAttack");
        effects.SuccessfulImpactPrefab_E = Effect("NanoBeamAttack_E");
        effects.SuccessfulHealPrefab = Effect("NanoBeamHeal");
        effects.SuccessfulHealPrefab_E = Effect("NanoBeamHeal_E");
        effects.HitSelf = Effect("NanoBeamHitSelf");
        effects.ImpactDust = Effect("NanoBeamDust");
        effects.MuzzleFlashPrefab = Effect("NanoBeamMuzzle");
        effects.MuzzleFlashPrefab_E = Effect("NanoBeamMuzzle_E");
        effects.MuzzleFlashAttackPrefab = Effect("NanoBeamMuzzleAttack");
        effects.MuzzleFlashAttackPrefab_E = Effect("NanoBeamMuzzleAttack_E");
        effects.LaserStart = "NanoBeamLaserStart";
        effects.LaserLoop = "NanoBeamLaserLoop";
        effects.LaserEnd = "NanoBeamLaserEnd";
        effects.DisruptorStart = "NanoBeamDisruptorStart";
        effects.DisruptorLoop = "NanoBeamDisruptorLoop";
        effects.DisruptorEnd = "NanoBeamDisruptorEnd";
        effects.AudioHitGround = "NanoBeamHitGround";
        effects.AudioHitFusionShield = "NanoBeamHitFusionShield";
        effects.AudioHitElectroPlateLoop = "NanoBeamHitElectroplate";
        nano.beamStats.damagePerSecond = 500;
        nano.beamStats.healPerSecond = 400;
    }

    private static GameObject BeamPrefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        Simulation.NanoBeamGfxController gfx = prefab.AddComponent<Simulation.NanoBeamGfxController>();
        gfx.NormalBeam = BeamMesh<Simulation.NanoBeamLaserGfx>(prefab, "Laser");
        gfx.AttackingBeam = BeamMesh<Simulation.NanoBeamGfx>(prefab, "Disruptor");
        return prefab;
    }

    private static T BeamMesh<T>(GameObject prefab, string name) where T : Simulation.NanoBeamLaserGfx
    {
        GameObject beamObject = new GameObject(name);
        beamObject.transform.SetParent(prefab.transform, false);
        T beam = beamObject.AddComponent<T>();
        beam.beam = new GameObject("Mesh").transform;
        beam.beam.SetParent(beamObject.transform, false);
        return beam;
    }

    /// <summary>
    /// A tesla ram's cube carries the ram: three blades in front of the cube, each drawn by its
    /// blade and an arm on either side and touching through two halves of the blade and the arms;
    /// a blade goes at each quarter of the cube's health lost.
    /// </summary>
    private static void TeslaRamCube(CubeInstance cube)
    {
        GameObject ramObject = new GameObject("TeslaRam");
        ramObject.transform.SetParent(cube.simulationCube.transform, false);
        Simulation.CubeTeslaRam ram = ramObject.AddComponent<Simulation.CubeTeslaRam>();
        ram.forceMagnitude = 20f;
        ram.damage = 500;
        ram.DamageRatioPassedToChassis = 0.2f;
        ram.DamageRatioConducted = 0.5f;
        ram.ProtoniumDamageScale = 0.5f;
        ram.healthPercents = new[] { 0.25f, 0.5f, 0.75f };
        ram.animation = ramObject.AddComponent<Animation>();
        ram.animation.playAutomatically = false;
        ram.animation.clipLength = 0.5f;
        ram.effects.CameraShakeDuration = 0.3f;
        ram.effects.CameraShakeAngle = 2f;
        ram.effects.environmentImpactPrefab = Effect("TeslaSparks");
        ram.effects.impactEffectPrefab = Effect("TeslaImpact");
        ram.effects.impactEffectPrefabE = Effect("TeslaImpact_E");
        ram.effects.protoniumImpact = Effect("TeslaProtoniumImpact");
        ram.effects.protoniumImpactE = Effect("TeslaProtoniumImpact_E");
        ram.effects.AudioOnImpact = "TeslaImpact";
        ram.effects.AudioOnEnabled = "TeslaEnabled";
        int blades = ram.healthPercents.Length;
        ram.renderers.blades = new GameObject[blades];
        ram.renderers.leftArm = new GameObject[blades];
        ram.renderers.rightArm = new GameObject[blades];
        ram.colliders.blades = new Collider[blades * 2];
        ram.colliders.leftArm = new Collider[blades];
        ram.colliders.rightArm = new Collider[blades];
        for (int i = 0; i < blades; i++)
        {
            ram.renderers.blades[i] = RamPart(ramObject, "Blade" + i, Vector3.zero, Vector3.zero);
            ram.colliders.blades[i * 2] = RamPart(ram.renderers.blades[i], "Upper", new Vector3(0f, 0.05f, 0.4f), new Vector3(0.3f, 0.1f, 0.3f)).GetComponent<Collider>();
            ram.colliders.blades[i * 2 + 1] = RamPart(ram.renderers.blades[i], "Lower", new Vector3(0f, -0.05f, 0.4f), new Vector3(0.3f, 0.1f, 0.3f)).GetComponent<Collider>();
            ram.renderers.leftArm[i] = RamPart(ramObject, "LeftArm" + i, new Vector3(-0.2f, 0f, 0.35f), new Vector3(0.05f, 0.2f, 0.2f));
            ram.renderers.rightArm[i] = RamPart(ramObject, "RightArm" + i, new Vector3(0.2f, 0f, 0.35f), new Vector3(0.05f, 0.2f, 0.2f));
            ram.colliders.leftArm[i] = ram.renderers.leftArm[i].GetComponent<Collider>();
            ram.colliders.rightArm[i] = ram.renderers.rightArm[i].GetComponent<Collider>();
        }
    }

    /// <summary>
    /// A fusion tower's core cube is drawn and glows in the colours of the side that holds the
    /// tower.
    /// </summary>
    private static void FusionTowerCore(CubeInstance cube)
    {
        cube.simulationCube.AddComponent<CubeFusionTower>();
        GameObject glow = Effect("FusionTowerGlow");
        glow.SetActive(true);
        glow.AddComponent<FusionTowerEffect>();
        glow.transform.SetParent(cube.simulationCube.transform, false);
    }

    /// <summary>
    /// A drawn part of a ram, with a box where it touches unless its size is zero.
    /// </summary>
    private static GameObject RamPart(GameObject parent, string name, Vector3 position, Vector3 size)
    {
        GameObject part = new GameObject(name);
        part.transform.SetParent(parent.transform, false);
        part.transform.localPosition = position;
        part.AddComponent<MeshRenderer>();
        if (size != Vector3.zero)
            part.AddComponent<BoxCollider>().size = size;
        return part;
    }

    /// <summary>
    /// An effect prefab: an inactive particle system, pooled by its name.
    /// </summary>
    private static GameObject Effect(string name)
    {
        GameObject effect = new GameObject(name);
        effect.SetActive(false);
        effect.AddComponent<ParticleSystem>();
        return effect;
    }

    private static Vector3 FaceDirection(char face)
    {
        switch (face)
        {
            case 'U': return Vector3.up;
            case 'D': return Vector3.down;
            case 'F': return Vector3.forward;
            case 'B': return Vector3.back;
            case 'L': return Vector3.left;
            default: return Vector3.right;
        }
    }
}
