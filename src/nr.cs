/*
 * Drives a rail gun weapon from casting its beam to showing its effects. FireShot casts a beam
 * from the muzzle, decides whether a valid target was struck, and then either computes per-cube
 * damage locally and reports hits or sends a shot command. In both cases it ends in SpawnShot,
 * which places pooled impact, projectile and sound objects. The charging cycle moves through
 * ShowChargingEffect, ShowChargedEffect and ClearMuzzleFlash, each swapping the pooled muzzle
 * flash, broadcasting the state for the local player and passing it to the weapon manager.
 * RailGunStateCommand is the network command those broadcasts go through.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Per-weapon state: prefabs read from the RailGun settings, the base recovery times saved so
/// overclocking can scale them, the current muzzle flash and its renderers, and the last charge
/// state.
/// </summary>
internal sealed class RailGunWeapon : ActionContext
{
    private GameObject _chargedPrefab;
    private GameObject _chargingPrefab;
    private int _damage;
    private GameObject _impactSelfPrefab;
    private float _movementRecoveryTime;
    private float _repeatFireRecoveryTime;
    private IBaseRailManager _holder;
    private WeaponManager _weaponManager;
    private RemoteRailState _remoteRailState;
    private bool[] _rendererStates;
    private GameObject _muzzleFlash;
    private ParticleSystemRenderer[] _muzzleFlashRenderers;
    private GameObject _electroplateImpactPrefab;
    private GameObject _electroplateImpactPrefabE;
    private RailGunController.ChargeState _state;
    private bool _ready;

    /// <summary>
    /// Settings are read at construction, but pools and the holder are only set up later by Attach.
    /// </summary>
    internal RailGunWeapon(WeaponManager weaponManager, RemoteRailState remoteRailState, RailGun railGun) : base(railGun)
    {
        _weaponManager = weaponManager;
        _remoteRailState = remoteRailState;
        ReadSettings(railGun);
    }

    public RailGunController.ChargeState GetState()
    {
        return _state;
    }

    private void SetState(RailGunController.ChargeState state)
    {
        _state = state;
    }

    internal override bool IsReady()
    {
        return _ready;
    }

    private void SetReady(bool ready)
    {
        _ready = ready;
    }

    /// <summary>
    /// True only when a holder was set in Attach and its first charged target is this weapon.
    /// Holders are only set for local weapons, so any other weapon returns false.
    /// </summary>
    public bool IsHolder()
    {
        if (_holder != null)
        {
            RailGunWeapon charged = _holder.GetFirstChargedTarget();
            if (charged != null)
            {
                if (Equals(charged))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// The holder is taken from Owner only for the local weapon. Pools are preallocated after
    /// InitialiseWeapon, which runs first in this method.
    /// </summary>
    internal void Attach(RailGun railGun)
    {
        if (IsLocal)
        {
            _holder = Owner as IBaseRailManager;
        }

        InitialiseWeapon(railGun);
        PreallocatePools();
    }

    /// <summary>
    /// Scales the base times saved in ReadSettings rather than the current ones, so applying a
    /// level twice does not compound. For example, recovery 0.8 with a base time of 2 s gives 1.6 s
    /// every time.
    /// </summary>
    internal override void ApplyOverclockerLevel(OverclockerLevelData levelData)
    {
        float recovery = levelData.railgunAccuracyRecovery;
        weaponAccuracy.MovementInAccuracyRecoveryTime = recovery * _movementRecoveryTime;
        weaponAccuracy.RepeatFireInAccuracyRecoveryTime = recovery * _repeatFireRecoveryTime;
        // Damage comes from the current stats and is floored, e.g. railgunDamage 1.25 with
        // DamageInflicted 100 gives 125, and 1.1 with 95 gives 104 from 104.5.
        _damage = Mathf.FloorToInt(levelData.railgunDamage * weaponStats.DamageInflicted);
    }

    /// <summary>
    /// A disabled weapon neither starts firing in the base class nor registers with the weapon
    /// manager.
    /// </summary>
    internal override void BeginFiring()
    {
        if (IsEnabled)
        {
            base.BeginFiring();
            _weaponManager.StartFiring(this, PlayerId);
        }
    }

    internal override void OnVisibilityChanged(VisibilityState state, float distance)
    {
        // Any state other than Visible hides effects. Only an active muzzle flash is updated here.
        HideEffects = !(state == VisibilityState.Visible);
        UpdateMuzzleFlashVisibility();
    }

    /// <summary>
    /// Target type and shield flags from the cast decide the hit marker. Who computes damage
    /// decides between the local damage path and the network command path. Both paths end in the
    /// same effect spawning and fired notification.
    /// </summary>
    internal override void FireShot()
    {
        CubeEntity hitCube = null;
        Vector3 origin = GetMuzzlePosition();
        Vector3 direction = ApplyInaccuracy(AimTransform.forward);

        BeamCast.CastResult result = new BeamCast.CastResult();
        bool hit = Cast(origin, direction, ref result);

        bool targetHit;
        // A player counts only if the beam struck neither the shooter itself nor a shield. Team
        // bases and fusion towers count only when not shielded, and every other target type counts
        // as no hit.
        if (result.TargetType == TargetType.Player && !result.HitSelf && !result.HitShield)
        {
            targetHit = true;
        }
        else if (result.TargetType == TargetType.TeamBase && !result.TargetShielded)
        {
            targetHit = true;
        }
        else
        {
            targetHit = result.TargetType == TargetType.FusionTower && !result.TargetShielded;
        }

        SetTargetHit(targetHit);

        // Defaults to the raw hit point. On the local path it is replaced by the offset
        // GetLeadPoint computes.
        Vector3 leadPoint = result.HitPoint;
        if (ComputesDamageLocally())
        {
            // The cube bus and rigidbody belong to the struck target and are looked up by its type
            // and ID. The hit cube is then found from the hit position within that bus.
            CubeEventBus bus = GetFactoryRegistry().GetBus(result.TargetType, result.TargetId);
            Rigidbody rigidbody = GetRigidbodyProvider().GetRigidbody(result.TargetType, result.TargetId);
            hitCube = BoundsUtility.FindCube(result.HitInfo.Position, bus);
            leadPoint = GetLeadPoint(result, rigidbody);
            if (ComputesDamageLocally())
            {
                RegisterHitCube(hitCube);
            }

            // Base damage is truncated to int after the multiplier, e.g. multiplier 1.5 on 125
            // gives 187. The calculator returns damage per affected cube, starting from the hit
            // cube.
            Dictionary<CubeEntity, int> damageByCube = GetDamageCalculator().CalculateDamage(hitCube,
                (int)(DamageMultiplier * _damage),
                weaponStats.DamageRatioPassedToChasis,
                weaponStats.DamageRatioConducted,
                weaponStats.ProtoniumDamageScale,
                bus,
                rigidbody,
                result.TargetType);

            List<BeamHit> hits = new List<BeamHit>();
            GetDamageCalculator().CollectHits(result.TargetId, damageByCube, ref hits, result.TargetType, bus);
            // A report is sent only when at least one hit was collected, so a shot into empty
            // space or an undamaged target produces no report.
            if (hits.Count > 0)
            {
                HitReport report = new HitReport();
                report.Init(origin, result.HitPoint, leadPoint, result.HitNormal, MachineId, GetWeaponType(), hits, ImpactContext.CurrentTime());
                ReportHit(result.TargetType, report);
            }
        }
        else
        {
            // Without local damage computation, only hit point, normal, whether anything was hit
            // and whether it was blocked are sent. Self and shield hits are folded into one
            // blocked flag.
            ShotPayload.Set(MachineId, GetWeaponType(), result.HitPoint, result.HitNormal, hit, result.HitSelf || result.HitShield, result.TargetType);
            ShotCommand.Inject(ShotPayload);
            ShotCommand.Execute();
        }

        // Recoil is always applied for a shot fired here, while camera shake happens only for the
        // local weapon.
        SpawnShot(result, origin, true, IsLocal, hitCube, hit, false);
        NotifyFired(PlayerId);
    }

    /// <summary>
    /// Replays a shot described remotely. The hit point is rebuilt from this weapon's own muzzle
    /// plus the sent offset, so effects line up with where the gun is locally drawn. The shield
    /// flag stays false, so only hitSelf marks the shot as blocked.
    /// </summary>
    internal void SpawnShot(bool isRemote, bool hit, bool hitSelf, Vector3 hitNormal, Vector3 hitOffset,
                            bool applyRecoil, bool shakeCamera, CubeEntity hitCube, TargetType targetType, bool remoteHit)
    {
        Vector3 origin = GetMuzzlePosition();
        BeamCast.CastResult result = new BeamCast.CastResult();
        result.HitSelf = hitSelf;
        result.HitNormal = hitNormal;
        result.HitPoint = origin + hitOffset;
        result.TargetType = targetType;
        SpawnShot(result, origin, applyRecoil, shakeCamera, hitCube, hit, remoteHit);
    }

    /// <summary>
    /// Shows the charging effect and reports the charging state.
    /// </summary>
    internal void ShowChargingEffect()
    {
        ShowMuzzleFlash(_chargingPrefab);
        SendState(RailGunController.ChargeState.Charging);
        UpdateState(RailGunController.ChargeState.Charging);
    }

    /// <summary>
    /// Shows the charged effect and reports the charged state.
    /// </summary>
    internal void ShowChargedEffect()
    {
        ShowMuzzleFlash(_chargedPrefab);
        SendState(RailGunController.ChargeState.Charged);
        UpdateState(RailGunController.ChargeState.Charged);
    }

    /// <summary>
    /// Removes the muzzle flash and returns to idle.
    /// </summary>
    internal void ClearMuzzleFlash()
    {
        // The flash is deactivated and detached from the muzzle location, and its renderer array
        // is dropped, so UpdateMuzzleFlashVisibility does nothing until another flash is shown.
        if (_muzzleFlash != null)
        {
            _muzzleFlash.SetActive(false);
            _muzzleFlash.transform.parent = null;
            _muzzleFlash = null;
            _muzzleFlashRenderers = null;
        }

        // Idle is broadcast and recorded even when no flash was showing.
        SendState(RailGunController.ChargeState.Idle);
        UpdateState(RailGunController.ChargeState.Idle);
    }

    internal override void OnActivated()
    {
        base.OnActivated();
        // A shot queued while inactive is fired on activation only by the local or AI weapon. The
        // weapon is marked ready afterwards, so IsReady is false while that shot fires.
        if (IsLocal || IsAi)
        {
            FirePendingShot();
        }

        SetReady(true);
    }

    internal override void OnDeactivated()
    {
        // Deactivating a disabled weapon does nothing, so it keeps its flash and stays registered
        // with the weapon manager.
        if (IsEnabled)
        {
            base.OnDeactivated();
            ClearMuzzleFlash();
            _weaponManager.StopFiring(this, PlayerId);
        }
    }

    /// <summary>
    /// The base recovery times and damage are copied here so ApplyOverclockerLevel can always scale
    /// from these starting values.
    /// </summary>
    private void ReadSettings(RailGun railGun)
    {
        HitEffects = railGun.hitEffects;
        _electroplateImpactPrefab = railGun.SuccessfulImpactElectroplatePrefab;
        _electroplateImpactPrefabE = railGun.SuccessfulImpactElectroplatePrefab_E;
        _impactSelfPrefab = railGun.ImpactSelfPrefab;
        _chargingPrefab = railGun.chargingPrefab;
        _chargedPrefab = railGun.chargedPrefab;
        _movementRecoveryTime = weaponAccuracy.MovementInAccuracyRecoveryTime;
        _repeatFireRecoveryTime = weaponAccuracy.RepeatFireInAccuracyRecoveryTime;
        _damage = weaponStats.DamageInflicted;
    }

    /// <summary>
    /// Warms each pool with five instances, picking enemy (_E) or friendly hit-effect prefabs by
    /// IsEnemy. Both electroplate variants, the self-impact and the audio objects are pooled either
    /// way.
    /// </summary>
    private void PreallocatePools()
    {
        PrepareCommonPools();
        if (IsEnemy)
        {
            Pool.Preallocate(HitEffects.projectilePrefab_E.name, 5,
                () => GameObjectExtensions.AddRecycleOnDisableForGameObject(Pool, HitEffects.projectilePrefab_E, true, true));
            Pool.Preallocate(HitEffects.successfulImpactPrefab_E.name, 5,
                () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.successfulImpactPrefab_E, true, true));
            Pool.Preallocate(HitEffects.protoniumHitPrefab_E.name, 5,
                () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.protoniumHitPrefab_E, true, true));
            Pool.Preallocate(HitEffects.fusionShieldHitPrefab_E.name, 5,
                () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.fusionShieldHitPrefab_E, true, true));
        }
        else
        {
            Pool.Preallocate(HitEffects.projectilePrefab.name, 5,
                () => GameObjectExtensions.AddRecycleOnDisableForGameObject(Pool, HitEffects.projectilePrefab, true, true));
            Pool.Preallocate(HitEffects.successfulImpactPrefab.name, 5,
                () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.successfulImpactPrefab, true, true));
            Pool.Preallocate(HitEffects.protoniumHitPrefab.name, 5,
                () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.protoniumHitPrefab, true, true));
            Pool.Preallocate(HitEffects.fusionShieldHitPrefab.name, 5,
                () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.fusionShieldHitPrefab, true, true));
        }
        Pool.Preallocate(HitEffects.impactPrefab.name, 5,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, HitEffects.impactPrefab, true, true));
        Pool.Preallocate(_electroplateImpactPrefab.name, 5,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, _electroplateImpactPrefab, true, true));
        Pool.Preallocate(_electroplateImpactPrefabE.name, 5,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, _electroplateImpactPrefabE, true, true));
        Pool.Preallocate(_impactSelfPrefab.name, 5,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, _impactSelfPrefab, true, true));
        // Audio objects are pooled under the integer key 1, the same key PlayImpactSound uses to
        // take one.
        Pool.Preallocate(1, 5, () => GameObjectExtensions.AddRecycleOnDisableForAudio(Pool));
        // The charging and charged flashes get one instance each, since ShowMuzzleFlash keeps at
        // most one flash active at a time.
        Pool.Preallocate(_chargingPrefab.name, 1,
            () => GameObjectExtensions.AddRecycleOnDisableForGameObject(Pool, _chargingPrefab, true, true));
        Pool.Preallocate(_chargedPrefab.name, 1,
            () => GameObjectExtensions.AddRecycleOnDisableForGameObject(Pool, _chargedPrefab, true, true));
    }

    /// <summary>
    /// Converts the struck cube's position to world space with the target's rigidbody and returns
    /// the vector from it to the hit point. The result is passed into the hit report.
    /// </summary>
    private Vector3 GetLeadPoint(BeamCast.CastResult result, Rigidbody rigidbody)
    {
        Vector3 lead = AimCalculator.LocalToWorld(result.HitInfo.Position, rigidbody, result.TargetType);
        return result.HitPoint - lead;
    }

    /// <summary>
    /// The beam uses the weapon's projectile range. The layer is chosen by IsEnemy: enemy weapons
    /// use the focused machine layer and the others the unfocused one. AI weapons ignore hint
    /// colliders.
    /// </summary>
    private bool Cast(Vector3 origin, Vector3 direction, ref BeamCast.CastResult result)
    {
        BeamCast.CastRequest request = new BeamCast.CastRequest();
        request.Origin = origin;
        request.Direction = direction;
        request.Range = weaponStats.ProjectileRange;

        BeamCast.CastContext context = new BeamCast.CastContext();
        context.rootContainer = GetEntityMap();
        context.teamsContainer = GetGameplayRules();
        context.Shields = GetShieldRegistry();
        context.machineManager = GetFactoryRegistry();
        int targetTag;
        if (IsEnemy)
        {
            targetTag = BeamCast.MachineFocusedLayer;
        }
        else
        {
            targetTag = BeamCast.MachineUnfocusedLayer;
        }
        context.machineLayer = targetTag;
        context.ownerPlayerId = PlayerId;
        context.ignoreHintCollider = IsAi;

        return BeamCast.Cast(ref request, ref context, ref result);
    }

    /// <summary>
    /// Impact effects always spawn, even on a miss. The impact sound plays only when something was
    /// hit.
    /// </summary>
    private void SpawnShot(BeamCast.CastResult result, Vector3 origin, bool applyRecoil, bool shakeCamera,
                           CubeEntity hitCube, bool hit, bool remoteHit)
    {
        SpawnImpactEffects(result, hitCube, hit);
        if (hit)
        {
            PlayImpactSound(result, hitCube, remoteHit);
        }

        GameObject projectileObject = null;
        if (IsEnemy)
        {
            projectileObject = Pool.Use(HitEffects.projectilePrefab_E.name,
                () => GameObjectExtensions.AddRecycleOnDisableForGameObject(Pool, HitEffects.projectilePrefab_E, true, true));
        }
        else
        {
            projectileObject = Pool.Use(HitEffects.projectilePrefab.name,
                () => GameObjectExtensions.AddRecycleOnDisableForGameObject(Pool, HitEffects.projectilePrefab, true, true));
        }

        // The pooled projectile is activated before Fire is called, and then travels from the
        // muzzle to the hit point.
        projectileObject.SetActive(true);
        RailGunProjectile projectile = projectileObject.GetComponent<RailGunProjectile>();
        projectile.Fire(origin, result.HitPoint);

        if (applyRecoil)
        {
            PlayFiringEffects();
        }

        if (shakeCamera)
        {
            PlayLocalFiringEffects();
        }

        // Cooldown starts and the fire sound plays on every spawned shot, local or remote.
        StartCooldown();
        PlayFireSound();
    }

    private void SpawnImpactEffects(BeamCast.CastResult result, CubeEntity hitCube, bool hit)
    {
        // Two effects are placed at the hit point, both facing along the hit normal: the general
        // impact chosen by SelectImpactPrefab, and a target-specific one.
        bool isCubeTarget = TargetRules.IsCubeTarget(result.TargetType);
        Quaternion rotation = Quaternion.LookRotation(result.HitNormal);
        GameObject impactPrefab = SelectImpactPrefab(isCubeTarget, hit, result.HitSelf || result.HitShield, hitCube, result.TargetType);
        if (impactPrefab != null)
        {
            SpawnShotEffect(impactPrefab, result.HitPoint, rotation);
        }

        GameObject targetImpactPrefab = GetTargetImpactPrefab(result.TargetType, IsEnemy);
        SpawnTargetImpact(result.HitPoint, rotation, targetImpactPrefab);
    }

    private void SpawnTargetImpact(Vector3 position, Quaternion rotation, GameObject prefab)
    {
        if (prefab != null)
        {
            GameObject impact = Pool.Use(prefab.name,
                () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, prefab, true, true));
            impact.SetActive(true);
            impact.transform.position = position;
            impact.transform.rotation = rotation;
        }
    }

    /// <summary>
    /// A blocked shot always uses the self-impact prefab. Otherwise an electroplated cube target
    /// selects the enemy or friendly electroplate prefab, and anything else uses GetImpactPrefab
    /// for the target type.
    /// </summary>
    private GameObject SelectImpactPrefab(bool isCubeTarget, bool hit, bool blocked, CubeEntity hitCube, TargetType targetType)
    {
        GameObject prefab = null;
        if (!blocked)
        {
            bool electroplated = false;
            // Electroplating only applies when the target is a cube target, a cube was actually
            // found and its electroplateCount is above 0.
            if (isCubeTarget && hitCube != null && hitCube.electroplateCount > 0)
            {
                electroplated = true;
            }

            if (IsEnemy)
            {
                if (electroplated)
                {
                    prefab = _electroplateImpactPrefabE;
                }
                else
                {
                    prefab = GetImpactPrefab(targetType, IsEnemy);
                }
            }
            else if (electroplated)
            {
                prefab = _electroplateImpactPrefab;
            }
            else
            {
                prefab = GetImpactPrefab(targetType, IsEnemy);
            }
        }
        else
        {
            prefab = _impactSelfPrefab;
        }

        return prefab;
    }

    private void SpawnShotEffect(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject effect = Pool.Use(prefab.name,
            () => GameObjectExtensions.AddRecycleOnDisableForParticles(Pool, prefab, true, true));
        effect.SetActive(true);
        PlaceTransform(effect.transform, position, rotation);
    }

    /// <summary>
    /// Swaps in a new pooled flash parented at the muzzle location with zero local offset and
    /// rotation. The previous flash's renderer array is replaced by the new one's.
    /// </summary>
    private void ShowMuzzleFlash(GameObject prefab)
    {
        // The flash already showing is released as ClearMuzzleFlash does.
        if (_muzzleFlash != null)
        {
            _muzzleFlash.SetActive(false);
            _muzzleFlash.transform.parent = null;
        }
        _muzzleFlash = Pool.Use(prefab.name,
            () => GameObjectExtensions.AddRecycleOnDisableForGameObject(Pool, prefab, true, true));
        _muzzleFlash.SetActive(true);
        _muzzleFlash.transform.parent = weaponEffects.MuzzleFlashLocation;
        _muzzleFlash.transform.localPosition = Vector3.zero;
        _muzzleFlash.transform.localRotation = Quaternion.identity;
        _muzzleFlashRenderers = _muzzleFlash.GetComponentsInChildren<ParticleSystemRenderer>();
        // Renderer enabled states are captured only when the array is missing or too short. For
        // example, a charging flash with 3 renderers stores 3 states, and a following charged
        // flash with 2 renderers reuses the first 2 stored states.
        if (_rendererStates == null || _rendererStates.Length < _muzzleFlashRenderers.Length)
        {
            _rendererStates = new bool[_muzzleFlashRenderers.Length];
            for (int i = 0; i < _muzzleFlashRenderers.Length; i++)
            {
                _rendererStates[i] = _muzzleFlashRenderers[i].enabled;
            }
        }

        UpdateMuzzleFlashVisibility();
    }

    /// <summary>
    /// Hiding disables every renderer. Showing restores each renderer's stored enabled state, and
    /// renderers beyond the stored length stay disabled.
    /// </summary>
    private void UpdateMuzzleFlashVisibility()
    {
        if (_muzzleFlashRenderers != null)
        {
            if (HideEffects)
            {
                for (int i = 0; i < _muzzleFlashRenderers.Length; i++)
                {
                    _muzzleFlashRenderers[i].enabled = false;
                }
            }
            else
            {
                for (int i = 0; i < _muzzleFlashRenderers.Length; i++)
                {
                    if (_rendererStates.Length > i)
                    {
                        _muzzleFlashRenderers[i].enabled = _rendererStates[i];
                    }
                    else
                    {
                        _muzzleFlashRenderers[i].enabled = false;
                    }
                }
            }
        }
    }

    private static void PlaceTransform(Transform target, Vector3 position, Quaternion rotation)
    {
        target.position = position;
        target.rotation = rotation;
    }

    /// <summary>
    /// The pending flag is cleared before firing, so a pending shot fires at most once.
    /// </summary>
    private void FirePendingShot()
    {
        if (PendingShot)
        {
            PendingShot = false;
            FireShot();
        }
    }

    private void PlayFireSound()
    {
        Fabric.EventManager.Instance.PostEvent(weaponEffects.AudioFire, Fabric.EventAction.PlaySound, null, Root.gameObject);
    }

    /// <summary>
    /// The impact sound is played on a pooled audio object moved to the hit point. Its event is
    /// chosen from the target type, the blocked flag, the remoteHit flag and the hit cube.
    /// </summary>
    private void PlayImpactSound(BeamCast.CastResult result, CubeEntity hitCube, bool remoteHit)
    {
        GameObject audioObject = Pool.Use(1, () => GameObjectExtensions.AddRecycleOnDisableForAudio(Pool));
        audioObject.SetActive(true);
        audioObject.transform.position = result.HitPoint;
        string audioEvent = GetImpactAudioEvent(result.TargetType, result.HitSelf || result.HitShield, remoteHit, hitCube);
        Fabric.EventManager.Instance.PostEvent(audioEvent, Fabric.EventAction.PlaySound, null, audioObject);
    }

    /// <summary>
    /// Only the local player's weapon sends its state over the network. Entering Charging also
    /// tells the remote rail state tracker that this weapon is charging.
    /// </summary>
    private void SendState(RailGunController.ChargeState state)
    {
        if (GetGameplayRules().IsLocalPlayer(TargetType.Player, PlayerId))
        {
            RailGunStatePayload payload = new RailGunStatePayload(MachineId, PlayerId, GetWeaponType(), state);
            RailGunStateCommand command = GetCommandFactory().Build<RailGunStateCommand>();
            command.Inject(payload);
            command.Execute();
            if (state == RailGunController.ChargeState.Charging)
            {
                _remoteRailState.NotifyCharging(PlayerId, this);
            }
        }
    }

    /// <summary>
    /// The state is stored and passed to the weapon manager for every weapon, whether or not
    /// SendState sent anything.
    /// </summary>
    private void UpdateState(RailGunController.ChargeState state)
    {
        SetState(state);
        _weaponManager.UpdateChargeState(state, this, PlayerId);
    }
}

/// <summary>
/// Sends a rail gun charge-state payload as a RailGunState network event through the injected
/// sender.
/// </summary>
internal sealed class RailGunStateCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
    private RailGunStatePayload _payload;
    private NetworkEventSender _networkSender;

    [Svelto.IoC.Inject]
    public NetworkEventSender NetworkSender { private get { return _networkSender; } set { _networkSender = value; } }

    /// <summary>
    /// A payload that is not a RailGunStatePayload becomes null through the as cast. Returning this
    /// lets callers chain Execute.
    /// </summary>
    public Svelto.Command.ICommand Inject(object payload)
    {
        _payload = payload as RailGunStatePayload;
        return this;
    }

    public void Execute()
    {
        NetworkSender.SendEvent(NetworkEvents.NetworkEvent.RailGunState, _payload);
    }
}
