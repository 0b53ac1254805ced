/*
 * Runs a rocket launcher weapon. It fires from its muzzles in turn and spawns pooled projectiles.
 * It hides each fired muzzle's rocket and shows the rockets again one at a time from a reload
 * queue. FireShot picks a direction, sends a fire command, spawns the projectile and moves
 * muzzleIndex on; UpdateFiring handles auto-fire and the rockets' return. On impact, ScanTargets
 * finds targets in a sphere, CollectTargets keeps the highest falloff damage per target id, and
 * ApplyDamage turns that into cube hits and a HitReport per target type. IsEnemy chooses between
 * the _E and normal effect prefabs.
 */
using UnityEngine;
using System.Collections.Generic;
using Simulation;

sealed partial class RocketLauncherController : ActionContext
{
    private int centerDamage;
    private int edgeDamage;
    private float maxRotationSpeed;
    private float maxRotationAccel;
    /// <summary>
    /// Index of the muzzle that fires next; it wraps around modulo muzzles.Length.
    /// </summary>
    private int muzzleIndex;
    private Transform[] muzzles;
    private GameObject[] muzzleRockets;
    private float reloadStartAnimationDelay;
    /// <summary>
    /// Time.time after which UpdateFiring may show the next queued rocket.
    /// </summary>
    private float nextReloadTime;
    private IPlayerStateProvider machineCluster;
    private float maximumMana;
    private float manaCostPerRocket;
    private float manaGainPerSecond;
    private float lockTime;
    private float fullLockReleaseTime;
    private float changeLockTime;
    /// <summary>
    /// While set, FireShot skips ApplyInaccuracy and the projectile is spawned as locked, with
    /// targetCount.
    /// </summary>
    private bool lockActive;
    private int targetCount;

    public RocketLauncherController(RocketLauncher launcher)
       : base(launcher) {
        var config = launcher.rocketSpecific;
        this.HitEffects = launcher.hitEffects;

        this.maxRotationSpeed = config.maxRotationSpeed;
        this.maxRotationAccel = config.maxRotationAccel;
        this.centerDamage = config.centerDamage;
        this.edgeDamage = config.edgeDamage;
        this.damageRadius = config.damageRadius;
        
        this.reloadStartAnimationDelay = config.reloadStartAnimationDelay;
        this.muzzles = config.muzzels;

        // The array has six slots, so the launcher may have at most six muzzles.
        this.muzzleRockets = new GameObject[6];
        for (int i = 0; i < this.muzzles.Length; i++) {
            // Each muzzle's first child is the rocket shown and hidden, so every muzzle needs at
            // least one child.
            this.muzzleRockets[i] = this.muzzles[i].GetChild(0).gameObject;
        }

        this.SetMaximumMana(config.maximumMana);
        this.SetManaCostPerRocket(config.manaCostPerRocket);
        this.SetManaGainPerSecond(config.manaGainPerSecond);
        this.SetLockTime(config.lockTime);
        this.SetFullLockReleaseTime(config.fullLockReleaseTime);
        this.SetChangeLockTime(config.changeLockTime);

        // These containers form the context that FindTargetsInSphere searches in ScanTargets.
        this.targetContext.entityMap = launcher.machineRootContainer;
        this.targetContext.rigidbodies = launcher.rigidbodyDataContainer;
        this.targetContext.eventBuses = launcher.machineManager;
        this.machineCluster = launcher.machineCluster;
    }
    private void SetMaximumMana(float value) {
        this.maximumMana = value;
    }
    public float GetMaximumMana() {
        return this.maximumMana;
    }
    private void SetManaCostPerRocket(float value) {
        this.manaCostPerRocket = value;
    }
    public float GetManaCostPerRocket() {
        return this.manaCostPerRocket;
    }
    private void SetManaGainPerSecond(float value) {
        this.manaGainPerSecond = value;
    }
    public float GetManaGainPerSecond() {
        return this.manaGainPerSecond;
    }
    private void SetLockTime(float value) {
        this.lockTime = value;
    }
    public float GetLockTime() {
        return this.lockTime;
    }
    private void SetFullLockReleaseTime(float value) {
        this.fullLockReleaseTime = value;
    }
    public float GetFullLockReleaseTime() {
        return this.fullLockReleaseTime;
    }
    private void SetChangeLockTime(float value) {
        this.changeLockTime = value;
    }
    public float GetChangeLockTime() {
        return this.changeLockTime;
    }

    public void SetLockActive(bool value) {
        this.lockActive = value;
    }
    public bool IsLockActive() {
        return this.lockActive;
    }
    public void SetTargetCount(int value) {
        this.targetCount = value;
    }
    public int GetTargetCount() {
        return this.targetCount;
    }

    internal void ResetLauncher(RocketLauncher launcher) {
        // InitialiseWeapon runs first; PreallocatePools then fills the pools for the prefab set
        // chosen by IsEnemy.
        this.InitialiseWeapon(launcher);
        this.PreallocatePools();
    }

    internal override void ApplyOverclockerLevel(OverclockerLevelData data) {
        // This multiplier is applied on top of DamageMultiplier in ApplyDamage.
        this.damageMultiplier = data.aeroflakDamage;
    }
    /// <summary>
    /// The constructor overwrites this default with the configured value. It serves both as the
    /// search radius and as the divisor in the falloff.
    /// </summary>
    private float damageRadius = 1f;
    private float damageMultiplier = 1f;
    internal override void FireShot() {
        Vector3 origin = this.muzzles[this.muzzleIndex].position;

        Vector3 direction;
        // When any of gbq(), gco() or fzj holds, the shot follows AimTransform's forward.
        // Otherwise it goes from the muzzle toward aimController.targetPoint.
        if (this.gbq() || gco() || this.fzj) {
            direction = this.AimTransform.forward.normalized;
        }
        else {
            direction = (this.aimController.targetPoint - origin).normalized;
        }

        // The direction is passed through ApplyInaccuracy only when no lock is active.
        if (!this.IsLockActive()) {
            direction = this.ApplyInaccuracy(direction);
        }

        // The fire command and SpawnProjectile both use the current muzzle. SpawnProjectile hides
        // muzzleRockets[muzzleIndex], so the index must advance only afterwards.
        this.ExecuteFireCommand(origin, direction, this.MachineId);

        this.SpawnProjectile(true, origin, direction, true, this.IsLocal, this.IsLockActive(), this.GetTargetCount());
        this.NotifyFired(this.PlayerId);
        // With four muzzles, successive shots use 0, 1, 2, 3, 0.
        this.muzzleIndex = (this.muzzleIndex + 1) % this.muzzles.Length;        
    }
    internal override void UpdateFiring() {
        base.UpdateFiring();

        this.CheckAutoFire();

        // At most one rocket reappears per call. Example with a 0.5 delay: shots at t=10 and
        // t=10.1 set the time to 10.5. The first rocket shows after 10.5, the time moves to about
        // 11.1, and the second shows after that.
        if (this.reloadQueue.Count != 0 && UnityEngine.Time.time > this.nextReloadTime) {
            int index = this.reloadQueue.Dequeue();
            this.muzzleRockets[index].SetActive(true);
            if (this.reloadQueue.Count != 0)
                this.nextReloadTime = UnityEngine.Time.time + this.reloadStartAnimationDelay;
        }
    }
    internal override Transform GetMuzzleTransform() {
        return this.muzzles[this.muzzleIndex];
    }

    private void CheckAutoFire() {
        // Only local or AI weapons fire from here. They fire on every call while input is held and
        // fireController exists and allows the shot.
        if ((this.IsLocal || this.IsAi) && this.fireInput.IsFiring() && this.fireController != null && this.fireController.CanFire(this))
            this.FireShot();
    }

    /// <summary>
    /// Indices of muzzles whose rockets are hidden, in firing order.
    /// </summary>
    System.Collections.Generic.Queue<int> reloadQueue = new System.Collections.Generic.Queue<int>();
    private TargetingUtility.TargetQuery targetQuery = new TargetingUtility.TargetQuery();
    private TargetingUtility.TargetResults targetResults = new TargetingUtility.TargetResults();
    private TargetingUtility.TargetContext targetContext = new TargetingUtility.TargetContext();
    /// <summary>
    /// These lists are reused by each scan; they are cleared, not reallocated.
    /// </summary>
    private List<PlasmaCannonWeapon.HitTarget> playerTargets = new List<PlasmaCannonWeapon.HitTarget>(30);
    private List<PlasmaCannonWeapon.HitTarget> teamBaseTargets = new List<PlasmaCannonWeapon.HitTarget>(30);
    private List<PlasmaCannonWeapon.HitTarget> fusionTowerTargets = new List<PlasmaCannonWeapon.HitTarget>(30);
    /// <summary>
    /// Scratch map holding the best hit per target id, cleared at the start of each CollectTargets
    /// call.
    /// </summary>
    private Dictionary<int, PlasmaCannonWeapon.HitTarget> bestTargets = new Dictionary<int, PlasmaCannonWeapon.HitTarget>(10);
    public void ScanTargets(Vector3 origin, Vector3 impactPoint, Vector3 impactNormal) {
        this.targetQuery.center = impactPoint;
        this.targetQuery.radius = this.damageRadius;
        this.targetResults = TargetingUtility.FindTargetsInSphere(ref this.targetQuery, ref this.targetContext);

        // Clearing drops the previous impact's targets before this impact's targets are collected.
        this.playerTargets.Clear();
        this.teamBaseTargets.Clear();
        this.fusionTowerTargets.Clear();
        if (this.targetResults.players.Count > 0) {
            this.CollectTargets(TargetType.Player, this.playerTargets, this.targetResults.players);
        }
        if (this.targetResults.fusionTowers.Count > 0) {
            this.CollectTargets(TargetType.FusionTower, this.fusionTowerTargets, this.targetResults.fusionTowers);
        }
        if (this.targetResults.teamBases.Count > 0) {
            this.CollectTargets(TargetType.TeamBase, this.teamBaseTargets, this.targetResults.teamBases);
        }

        // Damage is applied in order: players, then fusion towers, then team bases; an empty list
        // does nothing.
        this.ApplyDamage(origin, impactPoint, impactNormal, this.playerTargets, TargetType.Player);
        this.ApplyDamage(origin, impactPoint, impactNormal, this.fusionTowerTargets, TargetType.FusionTower);
        this.ApplyDamage(origin, impactPoint, impactNormal, this.teamBaseTargets, TargetType.TeamBase);

        // The target hit is reset here; CollectTargets sets it again for the first accepted hit of each type.
        this.SetTargetHit(false);
        // The miss path runs only when the search found nothing of any type. If every found target
        // was an ally, no damage and no environment hit command are sent.
        if (this.targetResults.players.Count == 0 && this.targetResults.fusionTowers.Count == 0 && this.targetResults.teamBases.Count == 0)
        {
            bool hitSelf = false;
            this.ExecuteHitCommand(impactPoint, impactNormal, true, hitSelf, TargetType.Environment);
            this.PlayImpactSound(impactPoint, TargetType.Environment, hitSelf);
        }
        // The environment impact effect spawns on every scan, hit or miss.
        this.SpawnEnvironmentImpact(impactPoint, impactNormal);
    }
    private void ApplyDamage(Vector3 origin, Vector3 impactPoint, Vector3 impactNormal, IList<PlasmaCannonWeapon.HitTarget> targets, TargetType targetType)
    {
        if (targets.Count > 0)
        {
            // A fresh list for each call, because it is handed into the HitReport.
            List<BeamHit> hits = new List<BeamHit>(100);
            for (int i = 0; i < targets.Count; i++)
            {
                var target = targets[i];
                CubeEventBus cubes = this.GetFactoryRegistry().Resolve(targetType, target.targetId);
                Rigidbody body = this.GetRigidbodyProvider().GetRigidbody(targetType, target.targetId);
                // The product is truncated by the int cast, so 1 × 1.5 × 75 = 112.5 gives 112.
                var damagedCubes = this.GetDamageCalculator().CalculateDamage(target.Target, (int)(this.DamageMultiplier * this.damageMultiplier * target.damage), this.weaponStats.DamageRatioPassedToChasis, this.weaponStats.DamageRatioConducted, this.weaponStats.ProtoniumDamageScale, cubes, body, targetType);
                // A target with no damaged cubes adds nothing to hits.
                if (damagedCubes.Count > 0)
                {
                    this.GetDamageCalculator().CollectHits(target.targetId, damagedCubes, ref hits, targetType, cubes);
                }
            }
            if (hits.Count > 0)
            {
                this.SortHits(ref hits);
                // The report is anchored on the first hit after SortHits has run on the list.
                Rigidbody hitBody = this.GetRigidbodyProvider().GetRigidbody(targetType, hits[0].ownerID);
                Vector3 hitPosition = AimCalculator.LocalToWorld(hits[0].chunkBlockIndex, hitBody, targetType);
                // The report carries the impact point's offset from the first sorted hit's world
                // position.
                Vector3 offset = impactPoint - hitPosition;
                var report = new HitReport();
                report.Init(origin, impactPoint, offset, impactNormal, this.MachineId, this.GetWeaponType(), hits, ImpactContext.CurrentTime());
                this.ReportHit(targetType, report);
                this.PlayHitSound(impactPoint, hits[0], targetType, false);
            }
        }
    }
    /// <summary>
    /// Builds one entry per target id from the cubes in range; excluded owners are skipped, and the
    /// type's hits are passed to SetTargetHit and RegisterHitCube only on the first accepted cube.
    /// </summary>
    private void CollectTargets(TargetType targetType, List<PlasmaCannonWeapon.HitTarget> targets, Dictionary<int, TargetingUtility.TargetHit> hits) {
        this.bestTargets.Clear(); bool targetFound = false;
        foreach (var hit in hits) {
            int targetId = hit.Key;
            var ownerId = this.GetMachineLookup().GetSlot(targetType, targetId);
            var excluded = this.GetGameplayRules().IsAlly(targetType, ownerId);
            if (excluded) continue;

            var data = hit.Value;
            // Falloff is 1 at the center and 0 at damageRadius. Example: center 25, edge 10,
            // radius 2, distance 1 gives falloff 0.5 and 17.5, which CeilToInt rounds up to 18.
            float falloff = 1f - data.distance / this.damageRadius;
            int damage = Mathf.CeilToInt(this.edgeDamage + falloff * (this.centerDamage - this.edgeDamage));
            // The cube that triggers this is whichever accepted hit the dictionary enumerates
            // first.
            if (!targetFound) {
                targetFound = true;
                this.SetTargetHit(true);
                this.RegisterHitCube(data.cube);
            }
            this.KeepHighestDamage(this.bestTargets, targetId, damage, data.cube);
        }
        // Each target id contributes one HitTarget, carrying its highest damage and cube.
        targets.AddRange(this.bestTargets.Values);
    }
    private void KeepHighestDamage(Dictionary<int, PlasmaCannonWeapon.HitTarget> best, int targetId, int damage, CubeEntity cube) {
        // A new id starts at 0, so damage of 0 or less is never stored. On a tie the earlier cube
        // is kept.
        int currentDamage = 0;
        PlasmaCannonWeapon.HitTarget current;
        if (best.TryGetValue(targetId, out current)) {
            currentDamage = current.damage;
        }
        if (damage > currentDamage) {
            best[targetId] = new PlasmaCannonWeapon.HitTarget { targetId = targetId, Target = cube, damage = damage };
        }
    }
    private void ExecuteFireCommand(Vector3 origin, Vector3 direction, int weaponId) {
        // The payload is set and injected before Execute, the same pattern as ExecuteHitCommand.
        this.fzr.Set(origin, direction, weaponId, this.GetWeaponType());
        this.fzq.Inject(this.fzr);
        this.fzq.Execute();
    }
    private void ExecuteHitCommand(Vector3 position, Vector3 normal, bool hit, bool hitSelf, TargetType targetType) {
        this.ShotPayload.Set(this.MachineId, this.GetWeaponType(), position, normal, hit, hitSelf, targetType);
        this.ShotCommand.Inject(this.ShotPayload);
        this.ShotCommand.Execute();
    }

    internal void SpawnProjectile(bool isLocal, Vector3 origin, Vector3 direction, bool raiseFired, bool raisePlayerFired, bool isLocked, int lockTargetCount) {
        GameObject prefab;
        // IsEnemy picks the _E prefab set; the pools preallocated in PreallocatePools follow the same
        // switch.
        if (this.IsEnemy) {
            prefab = this.HitEffects.projectilePrefab_E;
        }
        else {
            prefab = this.HitEffects.projectilePrefab;
        }

        // Instances are pooled by prefab name, the same keys that PreallocatePools uses.
        var projectileObject = this.Pool.Use(prefab.name, () => this.Pool.
                AddRecycleOnDisableForGameObject(prefab, true, true));
        projectileObject.SetActive(true);

        var projectile = projectileObject.GetComponent<Simulation.RocketLauncherProjectile>();
        projectile.SetProjectileParamaters(this, origin, direction, this.weaponStats.ProjectileSpeed, this.weaponStats.ProjectileRange, this.PlayerId, this.IsEnemy, this.IsAi, this.weaponEffects.AudioProjectileTrail, this.GetEntityMap(), this.GetGameplayRules(), this.GetMachineLookup(), this.GetFactoryRegistry(), this.GetRigidbodyProvider(), this.GetShieldRegistry(), this.machineCluster, isLocked, lockTargetCount, this.maxRotationSpeed, this.maxRotationAccel);

        if (raiseFired) {
            this.PlayFiringEffects();
        }
        if (raisePlayerFired) {
            this.PlayLocalFiringEffects();
        }

        // A cooldown starts for every spawned projectile, whoever called this.
        this.StartCooldown();

        this.PlayFireSound();

        // This is the muzzle just fired, since FireShot advances muzzleIndex only after this call.
        this.muzzleRockets[this.muzzleIndex].SetActive(false);
        reloadQueue.Enqueue(this.muzzleIndex);
        // The timer starts only when no reload is already pending, so rapid shots do not push back
        // the next rocket's return.
        if (this.nextReloadTime < UnityEngine.Time.time) {
            this.nextReloadTime = UnityEngine.Time.time + this.reloadStartAnimationDelay;
        }
    }

    public void OnProjectileHit(Vector3 position, Vector3 normal, BeamHit hit, TargetType targetType, bool targetIsMe) {
        this.SpawnSuccessfulImpact(position, normal);
        this.PlayHitSound(position, hit, targetType, targetIsMe);
    }

    public void OnProjectileImpact(Vector3 position, Vector3 normal, TargetType targetType) {
        this.PlayImpactEffects(position, normal, targetType);
    }

    private void PlayImpactEffects(Vector3 position, Vector3 normal, TargetType targetType) {
        // Only FusionShield has its own effect; every other target type uses the environment
        // impact.
        switch (targetType) {
        default:
            this.SpawnEnvironmentImpact(position, normal);
            break;

        case TargetType.FusionShield:
            this.SpawnFusionShieldImpact(position, normal);
            break;
        }

        // The impact sound plays after the effect for every target type.
        this.PlayImpactSound(position, targetType, false);
    }
    public void SpawnSuccessfulImpact(Vector3 position, Vector3 normal) {
        var effectPosition = position;
        var effectDirection = normal;
        GameObject effect;
        if (this.IsEnemy) {
            effect = this.HitEffects.successfulImpactPrefab_E;
        }
        else {
            effect = this.HitEffects.successfulImpactPrefab;
        }
        this.SpawnEffect(effectPosition, effectDirection, effect);
    }
    private void SpawnFusionShieldImpact(Vector3 position, Vector3 normal) {
        var effectPosition = position;
        var effectDirection = normal;
        GameObject effect;
        if (this.IsEnemy) {
            effect = this.HitEffects.fusionShieldHitPrefab_E;
        }
        else {
            effect = this.HitEffects.fusionShieldHitPrefab;
        }
        this.SpawnEffect(effectPosition, effectDirection, effect);
    }
    private void SpawnEnvironmentImpact(Vector3 position, Vector3 normal) {
        this.SpawnEffect(position, normal, this.HitEffects.impactPrefab);
    }
    private void SpawnEffect(Vector3 position, Vector3 direction, GameObject effect) {
        // A missing prefab skips the effect silently.
        if (effect != null) {
            effect = this.Pool.Use(effect.name, () => this.Pool.
                AddRecycleOnDisableForParticles(effect, true, true));

            Transform effectTransform = effect.transform;
            effectTransform.position = position;
            // Pointing the effect at position plus direction turns its forward axis along the
            // surface normal.
            effectTransform.LookAt(position + direction);
            effect.SetActive(true);
        }
    }

    private void PreallocatePools() {
        this.PrepareCommonPools();
        // Twelve projectiles and two of each impact effect are created ahead of use.
        if (!this.IsEnemy) {
            Pool.Preallocate(HitEffects.projectilePrefab.name, 12, () => Pool.
                AddRecycleOnDisableForGameObject(HitEffects.projectilePrefab, true, true));
            Pool.Preallocate(HitEffects.successfulImpactPrefab.name, 2, () => Pool.
                AddRecycleOnDisableForParticles(HitEffects.successfulImpactPrefab, true, true));
            Pool.Preallocate(HitEffects.protoniumHitPrefab.name, 2, () => Pool.
                AddRecycleOnDisableForParticles(HitEffects.protoniumHitPrefab, true, true));
            Pool.Preallocate(HitEffects.fusionShieldHitPrefab.name, 2, () => Pool.
                AddRecycleOnDisableForParticles(HitEffects.fusionShieldHitPrefab, true, true));
            Pool.Preallocate(HitEffects.impactPrefab.name, 2, () => Pool.
                AddRecycleOnDisableForParticles(HitEffects.impactPrefab, true, true));
        }
        else {
            Pool.Preallocate(HitEffects.projectilePrefab_E.name, 12, () => Pool.
                AddRecycleOnDisableForGameObject(HitEffects.projectilePrefab_E, true, true));
            Pool.Preallocate(HitEffects.successfulImpactPrefab_E.name, 2, () => Pool.
                AddRecycleOnDisableForParticles(HitEffects.successfulImpactPrefab_E, true, true));
            Pool.Preallocate(HitEffects.protoniumHitPrefab_E.name, 2, () => Pool.
                AddRecycleOnDisableForParticles(HitEffects.protoniumHitPrefab_E, true, true));
            Pool.Preallocate(HitEffects.fusionShieldHitPrefab_E.name, 2, () => Pool.
                AddRecycleOnDisableForParticles(HitEffects.fusionShieldHitPrefab_E, true, true));
            // The enemy set also uses the normal impactPrefab, matching SpawnEnvironmentImpact,
            // which has no _E variant.
            Pool.Preallocate(HitEffects.impactPrefab.name, 2, () => Pool.
                AddRecycleOnDisableForParticles(HitEffects.impactPrefab, true, true));
        }
    }

    private void PlayHitSound(Vector3 position, BeamHit hit, TargetType targetType, bool targetIsMe) {
        // Only target types accepted by IsCubeTarget play a hit sound; others stay silent.
        if (TargetRules.IsCubeTarget(targetType)) {
            var electroplate = this.IsElectroplateHit(hit.ownerID, hit.chunkBlockIndex, targetType);
            // Every branch below replaces this default. A hit on the local player takes priority,
            // then electroplate, then plain cube, and IsLocal selects the feedback variants.
            string audioEvent = weaponEffects.AudioImpactCube;
            if (targetIsMe) {
                audioEvent = electroplate ? weaponEffects.AudioImpactTargetIsMeElectroplate : weaponEffects.AudioImpactTargetIsMeCube;
            }
            else if (electroplate) {
                audioEvent = this.IsLocal ? weaponEffects.AudioImpactFeedbackElectroplate : weaponEffects.AudioImpactElectroplate;
            } else {
                audioEvent = this.IsLocal ? weaponEffects.AudioImpactPlayerCube : weaponEffects.AudioImpactCube;
            }
            this.PlayAudioAt(audioEvent, position);
        }
    }
    private void PlayImpactSound(Vector3 position, TargetType targetType, bool hitSelf) {
        var audioEvent = weaponEffects.AudioImpactMiss;
        // FusionShield takes priority over hitSelf; anything else plays the miss sound.
        if (targetType == TargetType.FusionShield) {
            audioEvent = weaponEffects.AudioImpactFusionShield;
        }
        else if (hitSelf) {
            audioEvent = weaponEffects.AudioImpactSelf;
        }
        this.PlayAudioAt(audioEvent, position);
    }
    private void PlayAudioAt(string audioEvent, Vector3 position) {
        // The audio object is drawn from a pool keyed by an int and moved to the position before
        // the event is posted on it.
        var audioObject = this.Pool.Use(1, () => this.Pool.AddRecycleOnDisableForAudio());
        audioObject.SetActive(true);
        audioObject.transform.position = position;
        Fabric.EventManager.Instance.PostEvent(audioEvent, Fabric.EventAction.PlaySound, null, audioObject);
    }
    private void PlayFireSound() {
        Fabric.EventManager.Instance.PostEvent(weaponEffects.AudioFire, Fabric.EventAction.PlaySound, null, this.weaponEffects.MuzzleFlashLocation.gameObject);
    }

    private bool IsElectroplateHit(int machineId, Byte3 gridPosition, TargetType targetType) {
        var cubes = this.GetFactoryRegistry().Resolve(targetType, machineId);
        var cube = BoundsUtility.FindCube(gridPosition, cubes);
        // A cube counts as electroplated when it exists and its electroplateCount is above zero; a grid
        // position with no cube gives false.
        var isElectroplate = cube != null && cube.electroplateCount > 0;
        return isElectroplate;
    }

}
