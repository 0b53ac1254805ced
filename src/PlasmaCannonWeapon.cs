/*
 * Runs a charged plasma cannon: it fires pooled projectiles, then on detonation works out splash
 * damage, reports hits and plays impact effects and audio. The constructor reads prefabs, ranges,
 * damage and sound names from the PlasmaCannon settings; Reconfigure reinitialises the weapon and
 * fills the effect pools for the friendly or enemy variant. UpdateFiring builds a
 * PlasmaFireCommand for local or AI weapons, and FireShot spawns the projectile and sends the fire
 * effect command. DetonateShot gathers a direct hit and sphere targets into three per-type lists,
 * keeps the larger damage for duplicates, damages each list and finishes in SpawnImpactEffects.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class PlasmaCannonWeapon : ActionContext
{
    /// <summary>
    /// Current blast radius: explosionRadius, scaled by the overclock level when one is applied.
    /// </summary>
    private float effectSphereRadius;
    private int effectSphereDamage;
    /// <summary>
    /// Damage at the sphere's edge; MergeTargets interpolates from this up to effectSphereDamage at
    /// the centre.
    /// </summary>
    private int damageAtEdge;
    private float explosionRadius;

    private GameObject selfHitPrefab;
    /// <summary>
    /// Set while fire is held, so the failed-fire sound plays once per press instead of every
    /// frame.
    /// </summary>
    private bool wasFirePressed;
    private IWeaponAudioPlayer weaponAudioPlayer;

    private GameObject secondaryImpactElectroplatePrefab, secondaryImpactElectroplatePrefab_E, secondaryImpactPrefab, secondaryImpactPrefab_E;
    /// <summary>
    /// startingRadiusScale is the fraction of the radius a shot detonating at zero flight time
    /// gets; timeToFullDamage is the flight time needed for the full radius.
    /// </summary>
    private float startingRadiusScale = 0.0f, timeToFullDamage;

    internal string chargeFinishedSound, chargeSound, failedFireSound;
    internal float projectileTrailAudio;
    internal string projectileTrailAudioName;
    internal SecondPlasmaShot secondPlasmaShot;

    private int targetCount;
    private float maximumHitDistance = float.MaxValue;
    private float maximumHitTime = float.MaxValue;

    /// <summary>
    /// These per-type lists are cleared and refilled on each detonation rather than reallocated;
    /// mergedTargets is cleared in each MergeTargets call.
    /// </summary>
    private List<HitTarget> playerTargets = new List<HitTarget>(30);
    private List<HitTarget> teamBaseTargets = new List<HitTarget>(30);
    private List<HitTarget> fusionTowerTargets = new List<HitTarget>(30);
    private Dictionary<int, HitTarget> mergedTargets = new Dictionary<int, HitTarget>(10);

    internal PlasmaCannonWeapon(IWeaponAudioPlayer audioPlayer, PlasmaCannon plasmaCannon) : base(plasmaCannon)
    {
        weaponAudioPlayer = audioPlayer;
        ReadSettings(plasmaCannon);
    }

    internal int GetTargetCount()
    {
        return targetCount;
    }

    internal float GetMaxRange()
    {
        return maximumHitDistance;
    }

    internal float GetMaxTime()
    {
        return maximumHitTime;
    }

    internal void Reconfigure(PlasmaCannon parentPlasmaCannon)
    {
        InitialiseWeapon(parentPlasmaCannon);
        CacheAndPopulateLocalPools();
    }

    internal override void ApplyOverclockerLevel(OverclockerLevelData currentState)
    {
        // Overclock scales the blast radius from the base value, so calling it again does not
        // compound; the level carries no plasma damage factor, so core damage stays the base.
        effectSphereRadius = currentState.plasmaBlastRadius * explosionRadius;
        effectSphereDamage = weaponStats.DamageInflicted;
    }

    internal override void FireShot()
    {
        Vector3 location = GetMuzzlePosition();
        Vector3 direction = ApplyInaccuracy(AimTransform.forward);
        // canDamage and playEffects are true here; local-only firing effects follow IsLocal.
        SpawnProjectile(true, location, direction, true, IsLocal);
        PlayChargeAudio();
        ExecuteFireCommand(location, direction, MachineId);
        NotifyFired(PlayerId);
    }

    internal void SpawnImpactEffects(Vector3 position, Vector3 secondaryOrigin, Vector3 normal, bool hasHit, bool hitSelf, CubeEntity hitCube, TargetType targetType, bool isPrimary)
    {
        // Hit state and hit cube are recorded before any effect is spawned.
        SetTargetHit(hasHit);
        RegisterHitCube(hitCube);

        GameObject impactInstance = null;
        Quaternion rotation = Quaternion.identity;

        // Cross(up, up) is zero and gives LookRotation no usable direction, so a surface facing
        // straight up keeps the identity rotation.
        if (normal != Vector3.up)
        {
            Vector3 side = Vector3.Cross(normal, Vector3.up);
            // Turns the effect so its up axis matches the surface normal.
            rotation = Quaternion.LookRotation(side, normal);
        }

        impactInstance = null;
        GameObject targetImpactInstance = null;

        // A self hit that damaged nothing uses the self-hit prefab, or no impact effect when
        // skipSelfHitEffect is set.
        if (hitSelf && !hasHit)
        {
            if (!skipSelfHitEffect)
            {
                impactInstance = Pool.Use(selfHitPrefab.name, () => CreateRecyclingParticles(selfHitPrefab));
            }
        }
        else
        {
            if (IsEnemy)
            {
                impactInstance = Pool.Use(HitEffects.successfulImpactPrefab_E.name, () => CreateRecyclingParticles(HitEffects.successfulImpactPrefab_E));
            }
            else
            {
                impactInstance = Pool.Use(HitEffects.successfulImpactPrefab.name, () => CreateRecyclingParticles(HitEffects.successfulImpactPrefab));
            }

            // An extra impact keyed to the target type; it may be null, in which case only the
            // generic impact plays.
            targetImpactInstance = GetTargetImpactPrefab(targetType, IsEnemy);
            if (targetImpactInstance != null)
            {
                targetImpactInstance = Pool.Use(targetImpactInstance.name, () => CreateRecyclingParticles(targetImpactInstance));
            }
        }

        GameObject emitterInstance = null;

        if (impactInstance != null)
        {
            PositionEffect(position, rotation, impactInstance);
            emitterInstance = impactInstance;
        }
        else
        {
            // Without an impact effect the audio plays from the weapon's root object.
            emitterInstance = Root.gameObject;
        }

        if (targetImpactInstance != null)
        {
            PositionEffect(position, rotation, targetImpactInstance);
        }

        // The secondary impact appears only when a target other than the shooter was damaged.
        if (hasHit && !hitSelf)
        {
            SpawnSecondaryImpact(position, secondaryOrigin, hitCube);
        }

        string resourceLookUp = GetImpactAudioEvent(targetType, hitSelf, isPrimary, hitCube);
        PlayImpactAudio(emitterInstance, resourceLookUp);
    }

    internal override void UpdateFiring()
    {
        base.UpdateFiring();

        if (IsLocal || IsAi)
        {
            // Either held fire input or a queued fireRequested counts as a fire attempt.
            if (fireInput.IsFiring() || fireRequested)
            {
                // A missing fireController counts as unable to fire, so it takes the failed-fire
                // branch.
                if (fireController != null && fireController.CanFire(this))
                {
                    GetCommandFactory().Build<PlasmaFireCommand>().Inject(this).Execute();
                    fireRequested = false;
                }
                else if (!wasFirePressed)
                {
                    weaponAudioPlayer.PlayFailedFire(failedFireSound, Root.gameObject);
                }
                wasFirePressed = true;
            }
            else
            {
                wasFirePressed = false;
            }
        }
    }

    internal override float GetEffectiveRange()
    {
        return maximumHitDistance;
    }

    private void ReadSettings(PlasmaCannon plasmaCannon)
    {
        HitEffects = plasmaCannon.hitEffects;
        selfHitPrefab = plasmaCannon.HitSelfPrefab;
        secondaryImpactPrefab = plasmaCannon.SecondaryImpactPrefab;
        secondaryImpactPrefab_E = plasmaCannon.SecondaryImpactPrefab_E;
        secondaryImpactElectroplatePrefab = plasmaCannon.SecondaryImpactElectroplatePrefab;
        secondaryImpactElectroplatePrefab_E = plasmaCannon.SecondaryImpactElectroplatePrefab_E;
        damageAtEdge = plasmaCannon.damageAtEdge;
        maximumHitDistance = plasmaCannon.maxRange;
        maximumHitTime = plasmaCannon.maxTime;
        timeToFullDamage = plasmaCannon.timeToFullDamage;
        explosionRadius = plasmaCannon.explosionRadius;
        // Core damage and radius start at their base values; ApplyOverclockerLevel later rescales
        // the radius from explosionRadius.
        effectSphereDamage = weaponStats.DamageInflicted;
        effectSphereRadius = explosionRadius;
        // Clamped so the shot's starting radius lies between zero and the full radius.
        startingRadiusScale = Mathf.Clamp01(plasmaCannon.startingRadiusScale);
        chargeSound = plasmaCannon.chargeSound;
        chargeFinishedSound = plasmaCannon.chargeFinishedSound;
        projectileTrailAudioName = plasmaCannon.Effects.AudioProjectileTrail;
        failedFireSound = plasmaCannon.failedFireSound;
        secondPlasmaShot = plasmaCannon.secondPlasmaShot;
    }

    private void CacheAndPopulateLocalPools()
    {
        // The pool names depend on IsEnemy, so InitialiseWeapon must run before this in
        // Reconfigure.
        PrepareCommonPools();

        // Pools two projectiles and two of each impact effect, in the enemy or friendly variant to
        // match IsEnemy.
        if (!IsEnemy)
        {
            Pool.Preallocate(HitEffects.projectilePrefab.name, 2, () => CreateRecyclingProjectile(HitEffects.projectilePrefab));
            Pool.Preallocate(HitEffects.successfulImpactPrefab.name, 2, () => CreateRecyclingParticles(HitEffects.successfulImpactPrefab));
            Pool.Preallocate(HitEffects.protoniumHitPrefab.name, 2, () => CreateRecyclingParticles(HitEffects.protoniumHitPrefab));
            Pool.Preallocate(HitEffects.fusionShieldHitPrefab.name, 2, () => CreateRecyclingParticles(HitEffects.fusionShieldHitPrefab));
        }
        else
        {
            Pool.Preallocate(HitEffects.projectilePrefab_E.name, 2, () => CreateRecyclingProjectile(HitEffects.projectilePrefab_E));
            Pool.Preallocate(HitEffects.successfulImpactPrefab_E.name, 2, () => CreateRecyclingParticles(HitEffects.successfulImpactPrefab_E));
            Pool.Preallocate(HitEffects.protoniumHitPrefab_E.name, 2, () => CreateRecyclingParticles(HitEffects.protoniumHitPrefab_E));
            Pool.Preallocate(HitEffects.fusionShieldHitPrefab_E.name, 2, () => CreateRecyclingParticles(HitEffects.fusionShieldHitPrefab_E));
        }

        // The self-hit effect is pooled for both variants, with one instance.
        Pool.Preallocate(selfHitPrefab.name, 1, () => CreateRecyclingParticles(selfHitPrefab));
    }

    private void ExecuteFireCommand(Vector3 location, Vector3 direction, int id)
    {
        FireEffectData data = new FireEffectData();
        data.Set(location, direction, id, GetWeaponType());
        FireEffectCommand command = GetCommandFactory().Build<FireEffectCommand>();
        command.Inject(data);
        command.Execute();
    }

    internal void DetonateShot(bool hitTarget, bool hitSelf, bool blocked, bool ignoreTarget, Byte3 cubeGridPosition, int targetId, Vector3 origin, Vector3 hitPoint, Vector3 normal, float flightTime, CubeEventBus cubeEventBus, TargetType targetType)
    {
        // Nothing is done once the weapon's root is gone.
        if (Root == null) return;

        float chargeRatio = 1f;
        // Charge grows linearly with flight time; with timeToFullDamage 2 and flightTime 0.5, the
        // ratio is 1 - 0.75 = 0.25. A zero timeToFullDamage means full charge at once.
        if (timeToFullDamage > 0f && flightTime < timeToFullDamage)
        {
            chargeRatio = 1f - Mathf.Clamp01((timeToFullDamage - flightTime) / timeToFullDamage);
        }

        // With startingRadiusScale 0.4 and charge 0.25, the scale is 0.4 + 0.6 * 0.25 = 0.55 of
        // effectSphereRadius.
        float radiusScale = startingRadiusScale + (1f - startingRadiusScale) * chargeRatio;
        float radius = effectSphereRadius * radiusScale;

        playerTargets.Clear();
        teamBaseTargets.Clear();
        fusionTowerTargets.Clear();

        // A self hit is passed as blocked, so it adds no direct hit, but splash targets are still
        // collected below.
        AddDirectHit(ref playerTargets, ref teamBaseTargets, ref fusionTowerTargets, hitTarget, ignoreTarget, hitSelf || blocked, cubeGridPosition, targetId, cubeEventBus, targetType);
        CollectSplashTargets(ref playerTargets, ref teamBaseTargets, ref fusionTowerTargets, hitPoint, radius);

        Vector3 targetCenter = hitPoint;
        CubeEntity firstHitCube = null;

        // Each non-empty list overwrites firstHitCube, and targetCenter too when it yields hits,
        // so fusion towers win over team bases, which win over players.
        bool hitPlayers = DamageTargets(playerTargets, TargetType.Player, origin, hitPoint, normal, ref targetCenter, ref firstHitCube);
        bool hitTeamBases = DamageTargets(teamBaseTargets, TargetType.TeamBase, origin, hitPoint, normal, ref targetCenter, ref firstHitCube);
        bool hitFusionTowers = DamageTargets(fusionTowerTargets, TargetType.FusionTower, origin, hitPoint, normal, ref targetCenter, ref firstHitCube);

        // A miss command goes out only when all three lists were empty.
        if (!hitPlayers && !hitTeamBases && !hitFusionTowers)
        {
            FireCommandData missData = new FireCommandData();
            missData.Set(MachineId, GetWeaponType(), hitPoint, normal, true, hitSelf, targetType);
            MissCommand missCommand = GetCommandFactory().Build<MissCommand>();
            missCommand.Inject(missData);
            missCommand.Execute();
        }

        SpawnImpactEffects(hitPoint, targetCenter, normal, hitPlayers || hitTeamBases || hitFusionTowers, hitSelf, firstHitCube, targetType, false);
    }

    /// <summary>
    /// Returns true whenever the list has any target, even if no cube took damage; in that case
    /// targetCenter is left unchanged.
    /// </summary>
    private bool DamageTargets(List<HitTarget> targets, TargetType targetType, Vector3 origin, Vector3 hitPoint, Vector3 normal, ref Vector3 targetCenter, ref CubeEntity firstHitCube)
    {
        if (targets.Count == 0) return false;

        List<BeamHit> hits = new List<BeamHit>();
        firstHitCube = targets[0].Target;

        for (int i = 0; i < targets.Count; i++)
        {
            HitTarget hitTarget = targets[i];
            CubeEventBus eventBus = GetFactoryRegistry().Resolve(targetType, hitTarget.targetId);
            Rigidbody targetRigidbody = GetRigidbodyProvider().GetRigidbody(targetType, hitTarget.targetId);
            // Damage is scaled by DamageMultiplier and truncated to int before the calculator
            // spreads it over cubes.
            Dictionary<CubeEntity, int> damagedCubes = GetDamageCalculator().CalculateDamage(hitTarget.Target, (int)(DamageMultiplier * hitTarget.damage), weaponStats.DamageRatioPassedToChasis, weaponStats.DamageRatioConducted, weaponStats.ProtoniumDamageScale, eventBus, targetRigidbody, targetType);
            if (damagedCubes.Count > 0)
            {
                GetDamageCalculator().CollectHits(hitTarget.targetId, damagedCubes, ref hits, targetType, eventBus);
            }
        }

        if (hits.Count > 0)
        {
            // After sorting, the first hit's block gives the world-space target centre for the
            // report and for the secondary impact.
            SortHits(ref hits);
            Rigidbody firstRigidbody = GetRigidbodyProvider().GetRigidbody(targetType, hits[0].ownerID);
            targetCenter = AimCalculator.LocalToWorld(hits[0].chunkBlockIndex, firstRigidbody, targetType);
            HitReport report = new HitReport();
            report.Init(origin, hitPoint, hitPoint - targetCenter, normal, MachineId, GetWeaponType(), hits, ImpactContext.CurrentTime());
            ReportHit(targetType, report);
        }

        return true;
    }

    /// <summary>
    /// Sphere results are merged into each list only when that type has hits, so a list holding
    /// just the direct hit is left as it is.
    /// </summary>
    private void CollectSplashTargets(ref List<HitTarget> players, ref List<HitTarget> teamBases, ref List<HitTarget> fusionTowers, Vector3 center, float radius)
    {
        TargetingUtility.TargetQuery query = new TargetingUtility.TargetQuery();
        query.center = center;
        query.radius = radius;

        TargetingUtility.TargetContext context = new TargetingUtility.TargetContext();
        context.entityMap = GetEntityMap();
        context.rigidbodies = GetRigidbodyProvider();
        context.eventBuses = GetFactoryRegistry();

        TargetingUtility.TargetResults results = TargetingUtility.FindTargetsInSphere(ref query, ref context);
        if (results.players.Count > 0)
        {
            MergeTargets(players, results.players, TargetType.Player);
        }
        if (results.fusionTowers.Count > 0)
        {
            MergeTargets(fusionTowers, results.fusionTowers, TargetType.FusionTower);
        }
        if (results.teamBases.Count > 0)
        {
            MergeTargets(teamBases, results.teamBases, TargetType.TeamBase);
        }
    }

    private void MergeTargets(List<HitTarget> targets, Dictionary<int, TargetingUtility.TargetHit> hits, TargetType targetType)
    {
        mergedTargets.Clear();

        for (int i = 0; i < targets.Count; i++)
        {
            // Seeds the map with the entries already listed, in practice the direct hit, so splash
            // only replaces them when it deals more.
            mergedTargets.Add(targets[i].targetId, targets[i]);
        }

        foreach (KeyValuePair<int, TargetingUtility.TargetHit> pair in hits)
        {
            int id = pair.Key;
            int ownerId = GetMachineLookup().GetSlot(targetType, id);
            // Allies of the shooter, found through their owner slot, take no splash damage.
            if (GetGameplayRules().IsAlly(targetType, ownerId))
            {
                continue;
            }

            // Falloff is measured against the full effectSphereRadius. With edge damage 100, core
            // 500, distance 3 and radius 4: falloff 0.25, damage ceil(100 + 0.25 * 400) = 200.
            float falloff = 1f - pair.Value.distance / effectSphereRadius;
            int damage = Mathf.CeilToInt(damageAtEdge + falloff * (effectSphereDamage - damageAtEdge));

            HitTarget existing;
            // A target already present keeps its entry unless this splash damage is larger.
            if (!mergedTargets.TryGetValue(id, out existing) || existing.damage < damage)
            {
                HitTarget target = new HitTarget();
                target.targetId = id;
                target.damage = damage;
                target.Target = pair.Value.cube;
                mergedTargets[id] = target;
            }
        }

        targets.Clear();
        // The list is rebuilt from the map, so each target id appears at most once.
        targets.AddRange(mergedTargets.Values);
    }

    private void AddDirectHit(ref List<HitTarget> players, ref List<HitTarget> teamBases, ref List<HitTarget> fusionTowers, bool hitTarget, bool ignoreTarget, bool blocked, Byte3 cubeGridPosition, int targetId, CubeEventBus cubeEventBus, TargetType targetType)
    {
        // The direct hit deals full core damage; target types other than the three listed are
        // dropped.
        if (hitTarget && !blocked && !ignoreTarget)
        {
            HitTarget target = new HitTarget();
            target.targetId = targetId;
            target.damage = effectSphereDamage;
            target.Target = BoundsUtility.FindCube(cubeGridPosition, cubeEventBus);

            if (targetType == TargetType.Player)
            {
                players.Add(target);
            }
            else if (targetType == TargetType.TeamBase)
            {
                teamBases.Add(target);
            }
            else if (targetType == TargetType.FusionTower)
            {
                fusionTowers.Add(target);
            }
        }
    }

    internal void SpawnProjectile(bool canDamage, Vector3 origin, Vector3 direction, bool playEffects, bool localPlayer)
    {
        GameObject factoryObject;
        if (IsEnemy)
        {
            factoryObject = Pool.Use(HitEffects.projectilePrefab_E.name, () => CreateRecyclingProjectile(HitEffects.projectilePrefab_E));
        }
        else
        {
            factoryObject = Pool.Use(HitEffects.projectilePrefab.name, () => CreateRecyclingProjectile(HitEffects.projectilePrefab));
        }

        // A pooled projectile may come back inactive, so it is switched on before use.
        factoryObject.SetActive(true);

        var projectile = factoryObject.GetComponent<PlasmaCannonProjectile>();
        int shooterMachineId = GetMachineLookup().GetValue(TargetType.Player, PlayerId);
        // The shooter machine's rigidbody velocity is passed to the projectile together with the
        // shot velocity.
        var velocity = GetRigidbodyProvider().GetRigidbody(TargetType.Player, shooterMachineId).velocity;

        projectile.SetProjectileParamaters(canDamage, origin, direction * weaponStats.ProjectileSpeed, this, GetEntityMap(), GetGameplayRules(), GetMachineLookup(), GetFactoryRegistry(), IsEnemy, PlayerId, IsAi, velocity);

        if (playEffects)
        {
            PlayFiringEffects();
        }
        if (localPlayer)
        {
            PlayLocalFiringEffects();
        }
        // Every spawned projectile starts the cooldown and plays fire audio, whatever the effect
        // flags.
        StartCooldown();
        PlayFireAudio();
    }

    private void SpawnSecondaryImpact(Vector3 position, Vector3 origin, CubeEntity hitCube)
    {
        bool electroplated = false;
        // A null cube or one with no electroplates gets the plain secondary impact.
        if (hitCube != null && hitCube.electroplateCount > 0)
        {
            electroplated = true;
        }

        GameObject prefab;
        if (IsEnemy)
        {
            prefab = electroplated ? secondaryImpactElectroplatePrefab_E : secondaryImpactPrefab_E;
        }
        else
        {
            prefab = electroplated ? secondaryImpactElectroplatePrefab : secondaryImpactPrefab;
        }

        GameObject impact = Pool.Use(prefab.name, () => CreateRecyclingParticles(prefab));
        impact.SetActive(true);
        // Placed at the target centre and turned to face the hit point; equal points skip the
        // rotation, because LookRotation needs a non-zero vector.
        impact.transform.position = origin;
        if (position != origin)
        {
            impact.transform.rotation = Quaternion.LookRotation(position - origin);
        }
    }

    private void PositionEffect(Vector3 position, Quaternion rotation, GameObject effect)
    {
        effect.SetActive(true);
        Transform effectTransform = effect.transform;
        effectTransform.position = position;
        effectTransform.rotation = rotation;
    }

    private void PlayFireAudio()
    {
        weaponAudioPlayer.PlayFire(PlayerId, weaponStats.Level, weaponEffects.AudioFire, Root.gameObject);
    }

    private void PlayImpactAudio(GameObject emitterInstance, string resourceLookUp)
    {
        weaponAudioPlayer.PlayImpact(resourceLookUp, emitterInstance);
    }

    private void PlayChargeAudio()
    {
        weaponAudioPlayer.PlayCharge(fireController.GetChargeProgress(), chargeSound, chargeFinishedSound);
    }

    /// <summary>
    /// Factory that Pool.Use and Pool.Preallocate call when the named pool has no spare particle
    /// instance.
    /// </summary>
    private GameObject CreateRecyclingParticles(GameObject prefab)
    {
        return GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, prefab, true, true);
    }

    private GameObject CreateRecyclingProjectile(GameObject prefab)
    {
        return GameObjectExtensions.AddRecycleOnDisableForGameObject(Pool, prefab, true, true);
    }

    /// <summary>
    /// A value type: MergeTargets builds a fresh one for each replacement rather than editing list
    /// entries.
    /// </summary>
    public struct HitTarget
    {
        public CubeEntity Target;
        public int damage;
        public int targetId;
    }
}
