/*
 * Fires pooled flak projectiles and turns their reported outcomes into damage, network events,
 * effects and sounds. FireShot picks an aim direction, sends a fire event and then calls
 * SpawnProjectile, which hands this weapon, its stats and its lookup services to the projectile.
 * The public Handle methods take hit outcomes. Damage paths compute per-cube damage with the
 * damage calculator, gather BeamHit entries and report them through SendDamage, while misses send
 * a hit event instead. The `hits` list and `splashTargets` dictionary are reused on each call, so
 * a returned collection stays valid only until the next collection call.
 */
using System.Collections.Generic;
using Fabric;
using UnityEngine;

/// <summary>
/// A flak weapon that fires proximity projectiles, deals direct and splash damage to cubes, and
/// plays effects and sounds picked by the enemy flag IsEnemy.
/// </summary>
internal sealed class AeroflakCannonWeapon : ActionContext
{
    /// <summary>
    /// Passed to every projectile in SetProjectileParamaters.
    /// </summary>
    private float proximityRadius = 2f;
    /// <summary>
    /// Radius of the splash sphere query, and the divisor in the linear damage falloff.
    /// </summary>
    private float damageRadius = 1f;
    /// <summary>
    /// Added to half the machine's height to set the length of the ground raycasts in IsGrounded.
    /// </summary>
    private float groundClearance = 1f;
    private int directHitDamage = 1;
    private int splashDamageAtCenter = 1;
    /// <summary>
    /// Has no initializer, so it is 0 until the constructor copies the cannon's value.
    /// </summary>
    private int splashDamageAtEdge;
    /// <summary>
    /// Multiplied with the inherited DamageMultiplier before rounding up. ApplyOverclockerLevel
    /// replaces it outright.
    /// </summary>
    private float damageMultiplier = 1f;
    private GameObject explosionEffect;
    private GameObject explosionEffectEnemy;
    /// <summary>
    /// Shared output buffer: CollectDirectHits and CollectSplashHits clear it and return this same
    /// instance.
    /// </summary>
    private List<BeamHit> hits = new List<BeamHit>();
    /// <summary>
    /// Query, results and context are kept as fields and reused for each splash query.
    /// </summary>
    private TargetingUtility.TargetQuery targetQuery = default(TargetingUtility.TargetQuery);
    private TargetingUtility.TargetResults targetResults = new TargetingUtility.TargetResults();
    private TargetingUtility.TargetContext targetContext = default(TargetingUtility.TargetContext);
    /// <summary>
    /// Keyed by target id, holding at most one entry per target, the one with the highest damage.
    /// </summary>
    private Dictionary<int, PlasmaCannonWeapon.HitTarget> splashTargets = new Dictionary<int, PlasmaCannonWeapon.HitTarget>();

    /// <summary>
    /// Copies the cannon's tuning values. It also fills targetContext with the containers that
    /// FindTargetsInSphere reads.
    /// </summary>
    public AeroflakCannonWeapon(Simulation.AeroflakCannon cannon) : base(cannon)
    {
        HitEffects = cannon.hitEffects;
        explosionEffect = cannon.explosionEffect;
        explosionEffectEnemy = cannon.explosionEffect_E;
        proximityRadius = cannon.proximityRadius;
        damageRadius = cannon.damageRadius;
        groundClearance = cannon.groundClearance;
        directHitDamage = cannon.directHitDamage;
        splashDamageAtCenter = cannon.splashDamageAtCenter;
        splashDamageAtEdge = cannon.splashDamageAtEdge;
        targetContext.entityMap = cannon.machineRootContainer;
        targetContext.rigidbodies = cannon.rigidbodyDataContainer;
        targetContext.eventBuses = cannon.machineManager;
    }

    /// <summary>
    /// Runs InitialiseWeapon before PreallocatePools, which reads IsEnemy and HitEffects to choose
    /// what to pool.
    /// </summary>
    internal void Setup(Simulation.AeroflakCannon cannon)
    {
        InitialiseWeapon(cannon);
        PreallocatePools();
    }

    /// <summary>
    /// Preallocates two instances of each effect for one side only, either the own prefabs or the
    /// _E ones. impactPrefab has no enemy variant and is pooled in both cases. The factories attach
    /// recycle-on-disable behaviour, so disabled instances return to the pool under their prefab
    /// name.
    /// </summary>
    private void PreallocatePools()
    {
        PrepareCommonPools();
        if (!IsEnemy)
        {
            Pool.Preallocate(HitEffects.projectilePrefab.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForGameObject(Pool, HitEffects.projectilePrefab, true, true));
            Pool.Preallocate(HitEffects.successfulImpactPrefab.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.successfulImpactPrefab, true, true));
            Pool.Preallocate(HitEffects.protoniumHitPrefab.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.protoniumHitPrefab, true, true));
            Pool.Preallocate(HitEffects.fusionShieldHitPrefab.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.fusionShieldHitPrefab, true, true));
            Pool.Preallocate(explosionEffect.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, explosionEffect, true, true));
        }
        else
        {
            Pool.Preallocate(HitEffects.projectilePrefab_E.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForGameObject(Pool, HitEffects.projectilePrefab_E, true, true));
            Pool.Preallocate(HitEffects.successfulImpactPrefab_E.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.successfulImpactPrefab_E, true, true));
            Pool.Preallocate(HitEffects.protoniumHitPrefab_E.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.protoniumHitPrefab_E, true, true));
            Pool.Preallocate(HitEffects.fusionShieldHitPrefab_E.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.fusionShieldHitPrefab_E, true, true));
            Pool.Preallocate(explosionEffectEnemy.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, explosionEffectEnemy, true, true));
        }
        Pool.Preallocate(HitEffects.impactPrefab.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.impactPrefab, true, true));
    }

    internal override void FireShot()
    {
        Vector3 origin = GetMuzzleTransform().position;
        Vector3 direction;
        // When any of these flags holds, the shot goes straight along AimTransform.forward.
        // Otherwise it aims from the muzzle toward the aim controller's target point. Inaccuracy
        // is applied in both cases.
        if (gbq() || gco() || fzj)
        {
            direction = ApplyInaccuracy(AimTransform.forward);
        }
        else
        {
            direction = ApplyInaccuracy(aimController.targetPoint - origin);
        }
        // The fire event is sent before the local projectile spawns; NotifyFired then runs with the
        // shooter id.
        SendFireEvent(origin, direction, MachineId);
        // Always marks the shot as primary and plays the muzzle effect. Local-only firing effects
        // play only when IsLocal is set.
        SpawnProjectile(true, origin, direction, true, IsLocal);
        NotifyFired(PlayerId);
    }

    internal override void UpdateFiring()
    {
        base.UpdateFiring();
        CheckFireInput();
    }

    /// <summary>
    /// Only local or AI weapons poll input. A shot needs the input to be firing, a non-null fire
    /// controller, and that controller's CanFire check.
    /// </summary>
    private void CheckFireInput()
    {
        if (IsLocal || IsAi)
        {
            if (fireInput.IsFiring() && fireController != null && fireController.CanFire(this))
            {
                FireShot();
            }
        }
    }

    /// <summary>
    /// Pulls a projectile from the pool under the side-specific prefab's name, creating one through
    /// the factory if none is free. Every spawn starts the cooldown, flips gal and plays the fire
    /// sound, whatever the effect flags are.
    /// </summary>
    internal void SpawnProjectile(bool isPrimary, Vector3 origin, Vector3 direction, bool playMuzzleEffect, bool isLocalPlayer)
    {
        GameObject prefab = IsEnemy ? HitEffects.projectilePrefab_E : HitEffects.projectilePrefab;
        GameObject projectileObject = Pool.Use(prefab.name, () => GameObjectExtensions.AddRecycleOnDisableForGameObject(Pool, prefab, true, true));
        projectileObject.SetActive(true);
        Simulation.AeroflakProjectile projectile = projectileObject.GetComponent<Simulation.AeroflakProjectile>();
        projectile.SetProjectileParamaters(this, origin, direction, weaponStats.ProjectileSpeed, weaponStats.ProjectileRange, PlayerId, IsEnemy, IsAi, proximityRadius, GetEntityMap(), GetGameplayRules(), GetMachineLookup(), GetFactoryRegistry(), GetRigidbodyProvider());
        if (playMuzzleEffect)
        {
            PlayFiringEffects();
        }
        if (isLocalPlayer)
        {
            PlayLocalFiringEffects();
        }
        StartCooldown();
        gal = !gal;
        PlayFireSound();
    }

    private void SendFireEvent(Vector3 origin, Vector3 direction, int weaponId)
    {
        // The same payload object is refilled and injected on each shot.
        fzr.Set(origin, direction, weaponId, GetWeaponType());
        fzq.Inject(fzr);
        fzq.Execute();
    }

    private void SendHitEvent(Vector3 position, Vector3 normal, bool isBlast, bool isSelf, TargetType targetType)
    {
        ShotPayload.Set(MachineId, GetWeaponType(), position, normal, isBlast, isSelf, targetType);
        ShotCommand.Inject(ShotPayload);
        ShotCommand.Execute();
    }

    /// <summary>
    /// An exploded projectile shows the explosion and a miss sound. Otherwise PlayImpact picks the
    /// effect and plays the miss sound itself.
    /// </summary>
    public void HandleGroundHit(Vector3 position, bool exploded, bool isSelf, TargetType targetType)
    {
        if (exploded)
        {
            PlayExplosion(position);
            PlayMissSound(position, targetType, isSelf);
        }
        else
        {
            PlayImpact(position, targetType);
        }
    }

    /// <summary>
    /// Grounded targets get the successful-impact effect and airborne ones the explosion.
    /// IsGrounded counts every non-player target as grounded.
    /// </summary>
    public void HandleTargetHit(Vector3 position, BeamHit hit, int targetId, TargetType targetType, bool targetIsMe)
    {
        Rigidbody rigidbody = GetRigidbodyProvider().GetRigidbody(targetType, targetId);
        if (IsGrounded(rigidbody, targetType))
        {
            PlaySuccessfulImpact(position);
        }
        else
        {
            PlayExplosion(position);
        }
        PlayHitSound(position, hit, targetType, targetIsMe);
    }

    private void PlayHitSound(Vector3 position, BeamHit hit, TargetType targetType, bool targetIsMe)
    {
        // Only player targets make a hit sound. The event is chosen by three things: whether the
        // local player was hit, whether the struck cube is electroplated, and whether this weapon
        // is local.
        if (targetType == TargetType.Player)
        {
            bool isElectroplate = IsElectroplateHit(hit.ownerID, hit.chunkBlockIndex, targetType);
            string audioEvent;
            if (targetIsMe)
            {
                audioEvent = isElectroplate ? weaponEffects.AudioImpactTargetIsMeElectroplate : weaponEffects.AudioImpactTargetIsMeCube;
            }
            else if (isElectroplate)
            {
                // Feedback variants play only when IsLocal is set.
                audioEvent = IsLocal ? weaponEffects.AudioImpactFeedbackElectroplate : weaponEffects.AudioImpactElectroplate;
            }
            else
            {
                audioEvent = IsLocal ? weaponEffects.AudioImpactPlayerCube : weaponEffects.AudioImpactCube;
            }
            PlayAudioAt(audioEvent, position);
        }
    }

    private void PlayMissSound(Vector3 position, TargetType targetType, bool isSelf)
    {
        string audioEvent = weaponEffects.AudioImpactMiss;
        // A fusion-shield target takes precedence over a self hit when choosing the miss sound.
        if (targetType == TargetType.FusionShield)
        {
            audioEvent = weaponEffects.AudioImpactFusionShield;
        }
        else if (isSelf)
        {
            audioEvent = weaponEffects.AudioImpactSelf;
        }
        PlayAudioAt(audioEvent, position);
    }

    private void PlayAudioAt(string audioEvent, Vector3 position)
    {
        // Takes a pooled audio emitter under an integer key, creating one on demand. It moves the
        // emitter to the hit point before posting the Fabric event on it.
        GameObject audioObject = Pool.Use(1, () => GameObjectExtensions.AddRecycleOnDisableForAudio(Pool));
        audioObject.SetActive(true);
        audioObject.transform.position = position;
        EventManager.Instance.PostEvent(audioEvent, EventAction.PlaySound, null, audioObject);
    }

    private bool IsElectroplateHit(int targetId, Byte3 gridPosition, TargetType targetType)
    {
        // Returns false when no cube exists at that grid position, as well as when the cube has no
        // electroplate.
        CubeEventBus cubes = GetFactoryRegistry().Resolve(targetType, targetId);
        CubeEntity cube = BoundsUtility.FindCube(gridPosition, cubes);
        bool isElectroplate = cube != null && cube.electroplateCount > 0;
        return isElectroplate;
    }

    private void PlayFireSound()
    {
        EventManager.Instance.PostEvent(weaponEffects.AudioFire, EventAction.PlaySound, null, weaponEffects.MuzzleFlashLocation.gameObject);
    }

    internal override void ApplyOverclockerLevel(OverclockerLevelData overclockData)
    {
        damageMultiplier = overclockData.aeroflakDamage;
    }

    /// <summary>
    /// Any resulting damage entry counts as a hit. The sound uses the first entry and always passes
    /// targetIsMe as false. With no damage, it sends a non-blast hit event and plays the default
    /// impact and miss sound.
    /// </summary>
    public void HandleRaycastHit(bool isLocal, BeamCast.CastResult castResult, CubeEventBus cubes)
    {
        Vector3 position = castResult.HitPoint;
        Vector3 normal = castResult.HitNormal;
        TargetType targetType = castResult.TargetType;
        Rigidbody rigidbody = GetRigidbodyProvider().GetRigidbody(targetType, castResult.TargetId);
        List<BeamHit> directHits = CollectDirectHits(castResult, cubes, rigidbody);
        if (directHits.Count > 0)
        {
            PlaySuccessfulImpact(position);
            SendDamage(directHits, position, normal, targetType);
            PlayHitSound(position, directHits[0], targetType, false);
        }
        else
        {
            SendHitEvent(position, normal, false, false, targetType);
            PlayDefaultImpact(position);
            PlayMissSound(position, targetType, false);
        }
    }

    /// <summary>
    /// The explosion effect always plays. Splash damage only scans player targets, so hits and
    /// sound use TargetType.Player whatever targetType says. On a miss, isSelf is true when the
    /// shooter id equals this weapon's PlayerId, and the normal is straight up.
    /// </summary>
    public void HandleBlastHit(Vector3 position, int shooterId, TargetType targetType)
    {
        ICollection<PlasmaCannonWeapon.HitTarget> targets = CollectSplashTargets(position);
        List<BeamHit> splashHits = CollectSplashHits(targets, TargetType.Player);
        PlayExplosion(position);
        if (splashHits.Count > 0)
        {
            SendDamage(splashHits, position, Vector3.up, TargetType.Player);
            PlayHitSound(position, splashHits[0], TargetType.Player, false);
        }
        else
        {
            bool isSelf = shooterId == PlayerId;
            SendHitEvent(position, Vector3.up, true, isSelf, targetType);
            PlayMissSound(position, targetType, isSelf);
        }
    }

    public void HandleDirectHit(Vector3 position, Vector3 normal, bool isSelf, TargetType targetType)
    {
        SendHitEvent(position, normal, false, isSelf, targetType);
        PlayImpact(position, targetType);
    }

    /// <summary>
    /// Uses the fusion-shield effect for shield targets and the default impact otherwise. It always
    /// ends with a miss sound with isSelf false.
    /// </summary>
    private void PlayImpact(Vector3 position, TargetType targetType)
    {
        if (targetType == TargetType.FusionShield)
        {
            PlayFusionShieldHit(position);
        }
        else
        {
            PlayDefaultImpact(position);
        }
        PlayMissSound(position, targetType, false);
    }

    private List<BeamHit> CollectDirectHits(BeamCast.CastResult castResult, CubeEventBus cubes, Rigidbody rigidbody)
    {
        TargetType targetType = castResult.TargetType;
        hits.Clear();
        CubeEntity hitCube = null;
        // For non-cube targets hitCube stays null and is still passed to the damage calculator.
        if (TargetRules.IsCubeTarget(targetType))
        {
            hitCube = BoundsUtility.FindCube(castResult.HitInfo.Position, cubes);
        }
        // Damage is rounded up, for example 1.25 × 1 × 5 = 6.25 becomes 7.
        Dictionary<CubeEntity, int> damagedCubes = GetDamageCalculator().CalculateDamage(hitCube, Mathf.CeilToInt(DamageMultiplier * damageMultiplier * directHitDamage), weaponStats.DamageRatioPassedToChasis, weaponStats.DamageRatioConducted, weaponStats.ProtoniumDamageScale, cubes, rigidbody, targetType);
        GetDamageCalculator().CollectHits(castResult.TargetId, damagedCubes, ref hits, targetType, cubes);
        UpdateHitCube(damagedCubes, targetType);
        return hits;
    }

    private List<BeamHit> CollectSplashHits(ICollection<PlasmaCannonWeapon.HitTarget> targets, TargetType targetType)
    {
        // The list is cleared once, so hits from every target build up in one list.
        hits.Clear();
        foreach (PlasmaCannonWeapon.HitTarget target in targets)
        {
            CubeEventBus cubes = GetFactoryRegistry().Resolve(targetType, target.targetId);
            Rigidbody rigidbody = GetRigidbodyProvider().GetRigidbody(targetType, target.targetId);
            Dictionary<CubeEntity, int> damagedCubes = GetDamageCalculator().CalculateDamage(target.Target, Mathf.CeilToInt(DamageMultiplier * damageMultiplier * target.damage), weaponStats.DamageRatioPassedToChasis, weaponStats.DamageRatioConducted, weaponStats.ProtoniumDamageScale, cubes, rigidbody, targetType);
            GetDamageCalculator().CollectHits(target.targetId, damagedCubes, ref hits, targetType, cubes);
            UpdateHitCube(damagedCubes, targetType);
        }
        return hits;
    }

    /// <summary>
    /// For a player target with at least one damaged cube, it marks a hit and registers the first
    /// cube the enumerator yields. In every other case, including an empty dictionary, it marks no
    /// hit.
    /// </summary>
    private void UpdateHitCube(Dictionary<CubeEntity, int> damagedCubes, TargetType targetType)
    {
        if (targetType == TargetType.Player)
        {
            Dictionary<CubeEntity, int>.Enumerator enumerator = damagedCubes.GetEnumerator();
            if (enumerator.MoveNext())
            {
                SetTargetHit(true);
                RegisterHitCube(enumerator.Current.Key);
                return;
            }
        }
        SetTargetHit(false);
    }

    private void SendDamage(List<BeamHit> damageHits, Vector3 position, Vector3 normal, TargetType targetType)
    {
        // An empty list reports nothing. The hit direction runs from the first hit cube's world
        // centre to the impact point.
        if (damageHits.Count > 0)
        {
            BeamHit firstHit = damageHits[0];
            Rigidbody rigidbody = GetRigidbodyProvider().GetRigidbody(targetType, firstHit.ownerID);
            Vector3 hitCenter = AimCalculator.LocalToWorld(firstHit.chunkBlockIndex, rigidbody, targetType);
            Vector3 hitDirection = position - hitCenter;
            fzp.Init(Root.position, position, hitDirection, normal, MachineId, GetWeaponType(), damageHits, ImpactContext.CurrentTime());
            ReportHit(targetType, fzp);
        }
    }

    private ICollection<PlasmaCannonWeapon.HitTarget> CollectSplashTargets(Vector3 position)
    {
        targetQuery.center = position;
        targetQuery.radius = damageRadius;
        // Only the players collection of the results is read.
        targetResults = TargetingUtility.FindTargetsInSphere(ref targetQuery, ref targetContext);
        splashTargets.Clear();
        TargetType targetType = TargetType.Player;
        foreach (KeyValuePair<int, TargetingUtility.TargetHit> pair in targetResults.players)
        {
            int targetId = pair.Key;
            TargetingUtility.TargetHit targetInfo = pair.Value;
            int playerId = GetMachineLookup().GetSlot(targetType, targetId);
            // Targets for which IsAlly returns true (allies) take no splash damage.
            if (!GetGameplayRules().IsAlly(targetType, playerId))
            {
                // Damage falls off linearly with distance. With center 10, edge 2, radius 1 and
                // distance 0.3, proximity is 0.7, giving 2 + 0.7 × 8 = 7.6, which rounds up to 8.
                float proximity = 1f - targetInfo.distance / damageRadius;
                int damage = Mathf.CeilToInt(splashDamageAtEdge + proximity * (splashDamageAtCenter - splashDamageAtEdge));
                AddSplashTarget(splashTargets, targetId, damage, targetInfo.cube);
            }
        }
        // Returns the dictionary's live value collection, which the next call clears.
        return splashTargets.Values;
    }

    /// <summary>
    /// Keeps the highest damage per target and replaces an entry only when the new damage is
    /// strictly greater. Because the comparison starts at 0, a damage of 0 or less is never added.
    /// </summary>
    private void AddSplashTarget(Dictionary<int, PlasmaCannonWeapon.HitTarget> targets, int targetId, int damage, CubeEntity cube)
    {
        int currentDamage = 0;
        PlasmaCannonWeapon.HitTarget existing;
        if (targets.TryGetValue(targetId, out existing))
        {
            currentDamage = existing.damage;
        }
        if (damage > currentDamage)
        {
            targets[targetId] = new PlasmaCannonWeapon.HitTarget { targetId = targetId, Target = cube, damage = damage };
        }
    }

    public void PlayExplosion(Vector3 position)
    {
        SpawnEffect(position, IsEnemy ? explosionEffectEnemy : explosionEffect);
    }

    public void PlaySuccessfulImpact(Vector3 position)
    {
        SpawnEffect(position, IsEnemy ? HitEffects.successfulImpactPrefab_E : HitEffects.successfulImpactPrefab);
    }

    private void PlayFusionShieldHit(Vector3 position)
    {
        SpawnEffect(position, IsEnemy ? HitEffects.fusionShieldHitPrefab_E : HitEffects.fusionShieldHitPrefab);
    }

    private void PlayDefaultImpact(Vector3 position)
    {
        SpawnEffect(position, HitEffects.impactPrefab);
    }

    /// <summary>
    /// Null prefabs are skipped. The position is set before activation, so the effect starts at the
    /// hit point.
    /// </summary>
    private void SpawnEffect(Vector3 position, GameObject effectPrefab)
    {
        if (effectPrefab != null)
        {
            GameObject effect = Pool.Use(effectPrefab.name, () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, effectPrefab, true, true));
            effect.transform.position = position;
            effect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Non-player targets, and machines with no Info, count as grounded. The ray length is
    /// groundClearance + height / 2, so a clearance of 1 and a height of 3 gives 2.5. A second ray
    /// along the machine's own down axis lets a tilted machine touching ground also count.
    /// </summary>
    public bool IsGrounded(Rigidbody rigidbody, TargetType targetType)
    {
        if (targetType != TargetType.Player)
        {
            return true;
        }
        Transform rigidbodyTransform = rigidbody.transform;
        GameObject root = GameUtility.GetRootObject(rigidbodyTransform);
        int machineId = GetEntityMap().GetMachineIndex(targetType, root);
        MachineContext machine = gcb().ozo(machineId);
        if (machine.Info == null)
        {
            return true;
        }
        Vector3 machineSize = machine.Info.MachineSize;
        float rayLength = groundClearance + machineSize.y * 0.5f;
        bool grounded = Physics.Raycast(rigidbody.worldCenterOfMass, Vector3.down, rayLength, LayerIds.GroundMask);
        if (!grounded)
        {
            grounded = Physics.Raycast(rigidbody.worldCenterOfMass, -rigidbodyTransform.up, rayLength, LayerIds.GroundMask);
        }
        return grounded;
    }
}
