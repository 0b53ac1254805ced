using System.Collections.Generic;
using Fabric;
using UnityEngine;

/// <summary>
/// A flak weapon that fires proximity projectiles, deals direct and splash damage to cubes, and
/// plays effects and sounds picked by the enemy flag fyw.
/// </summary>
internal sealed class AeroflakCannonWeapon : ActionContext
{
    /// <summary>
    /// These defaults apply only until the constructor copies the values from the cannon.
    /// </summary>
    private float proximityRadius = 2f;
    private float damageRadius = 1f;
    private float groundClearance = 1f;
    private int directHitDamage = 1;
    private int splashDamageAtCenter = 1;
    private int splashDamageAtEdge;
    private float damageMultiplier = 1f;
    private GameObject explosionEffect;
    private GameObject explosionEffectEnemy;
    /// <summary>
    /// One list is reused by direct and splash hits; a returned list is only valid until the next
    /// collection.
    /// </summary>
    private List<BeamHit> hits = new List<BeamHit>();
    private TargetingUtility.TargetQuery targetQuery = default(TargetingUtility.TargetQuery);
    private TargetingUtility.TargetResults targetResults = new TargetingUtility.TargetResults();
    private TargetingUtility.TargetContext targetContext = default(TargetingUtility.TargetContext);
    private Dictionary<int, PlasmaCannonWeapon.HitTarget> splashTargets = new Dictionary<int, PlasmaCannonWeapon.HitTarget>();

    public AeroflakCannonWeapon(Simulation.AeroflakCannon cannon) : base(cannon)
    {
        fzf = cannon.hitEffects;
        explosionEffect = cannon.explosionEffect;
        explosionEffectEnemy = cannon.explosionEffect_E;
        proximityRadius = cannon.proximityRadius;
        damageRadius = cannon.damageRadius;
        groundClearance = cannon.groundClearance;
        directHitDamage = cannon.directHitDamage;
        splashDamageAtCenter = cannon.splashDamageAtCenter;
        splashDamageAtEdge = cannon.splashDamageAtEdge;
        targetContext.iqu = cannon.machineRootContainer;
        targetContext.iqv = cannon.rigidbodyDataContainer;
        targetContext.iqw = cannon.machineManager;
    }

    internal void Setup(Simulation.AeroflakCannon cannon)
    {
        gda(cannon);
        PreallocatePools();
    }

    private void PreallocatePools()
    {
        gdb();
        // Only the prefab set for the current side is preloaded, two of each; the neutral impact
        // prefab is added for both sides.
        if (!fyw)
        {
            fzb.Preallocate(fzf.projectilePrefab.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForGameObject(fzb, fzf.projectilePrefab, true, true));
            fzb.Preallocate(fzf.successfulImpactPrefab.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(fzb, fzf.successfulImpactPrefab, true, true));
            fzb.Preallocate(fzf.protoniumHitPrefab.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(fzb, fzf.protoniumHitPrefab, true, true));
            fzb.Preallocate(fzf.fusionShieldHitPrefab.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(fzb, fzf.fusionShieldHitPrefab, true, true));
            fzb.Preallocate(explosionEffect.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(fzb, explosionEffect, true, true));
        }
        else
        {
            fzb.Preallocate(fzf.projectilePrefab_E.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForGameObject(fzb, fzf.projectilePrefab_E, true, true));
            fzb.Preallocate(fzf.successfulImpactPrefab_E.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(fzb, fzf.successfulImpactPrefab_E, true, true));
            fzb.Preallocate(fzf.protoniumHitPrefab_E.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(fzb, fzf.protoniumHitPrefab_E, true, true));
            fzb.Preallocate(fzf.fusionShieldHitPrefab_E.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(fzb, fzf.fusionShieldHitPrefab_E, true, true));
            fzb.Preallocate(explosionEffectEnemy.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(fzb, explosionEffectEnemy, true, true));
        }
        fzb.Preallocate(fzf.impactPrefab.name, 2, () => GameObjectExtensions.AddRecycleOnDisableForParticles(fzb, fzf.impactPrefab, true, true));
    }

    internal override void Shoot()
    {
        Vector3 origin = __nc9aebc9b13087044d8448d3b().position;
        Vector3 direction;
        // In these three states the shot follows the barrel's forward direction instead of the aim
        // point.
        if (gbq() || gco() || fzj)
        {
            direction = gdg(gaj.forward);
        }
        else
        {
            direction = gdg(fzh.aimPoint - origin);
        }
        // The fire event is sent before the local projectile spawns; gdn then runs with the
        // shooter id.
        SendFireEvent(origin, direction, fyx);
        SpawnProjectile(true, origin, direction, true, fyu);
        gdn(fyy);
    }

    internal override void UpdateWeapon()
    {
        base.UpdateWeapon();
        CheckFireInput();
    }

    private void CheckFireInput()
    {
        if (fyu || fyv)
        {
            if (gbn().Fire && fyo != null && fyo.__n3026580d05f5af5c8f093d1d(this))
            {
                Shoot();
            }
        }
    }

    internal void SpawnProjectile(bool isPrimary, Vector3 origin, Vector3 direction, bool playMuzzleEffect, bool isLocalPlayer)
    {
        GameObject prefab = fyw ? fzf.projectilePrefab_E : fzf.projectilePrefab;
        // The factory runs only when the pool has no free object of that name.
        GameObject projectileObject = fzb.Use(prefab.name, () => GameObjectExtensions.AddRecycleOnDisableForGameObject(fzb, prefab, true, true));
        projectileObject.SetActive(true);
        Simulation.AeroflakProjectile projectile = projectileObject.GetComponent<Simulation.AeroflakProjectile>();
        projectile.SetProjectileParamaters(this, origin, direction, fyr.ProjectileSpeed, fyr.ProjectileRange, fyy, fyw, fyv, proximityRadius, gbv(), gcd(), gcf(), gbz(), gbx());
        if (playMuzzleEffect)
        {
            __n1f6a7c0d11c5446fd54fb546();
        }
        if (isLocalPlayer)
        {
            __n8b10b453c427ccdd64fbcf61();
        }
        gdk();
        // Flips a toggle on every shot.
        gal = !gal;
        PlayFireSound();
    }

    private void SendFireEvent(Vector3 origin, Vector3 direction, int weaponId)
    {
        fzr.yny(origin, direction, weaponId, gbj());
        fzq.Inject(fzr);
        fzq.Execute();
    }

    private void SendHitEvent(Vector3 position, Vector3 normal, bool isBlast, bool isSelf, TargetType targetType)
    {
        fzl.xnd(fyx, gbj(), position, normal, isBlast, isSelf, targetType);
        fzk.Inject(fzl);
        fzk.Execute();
    }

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

    public void HandleTargetHit(Vector3 position, BeamHit hit, int targetId, TargetType targetType, bool targetIsMe)
    {
        // Targets near the ground get the impact effect; airborne targets get the larger
        // explosion.
        Rigidbody rigidbody = gbx().GetRigidbody(targetType, targetId);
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
        if (targetType == TargetType.Player)
        {
            bool isElectroplate = IsElectroplateHit(hit.aasg, hit.aash, targetType);
            string audioEvent;
            if (targetIsMe)
            {
                audioEvent = isElectroplate ? fze.AudioImpactTargetIsMeElectroplate : fze.AudioImpactTargetIsMeCube;
            }
            else if (isElectroplate)
            {
                // Feedback variants play only when fyu is set.
                audioEvent = fyu ? fze.AudioImpactFeedbackElectroplate : fze.AudioImpactElectroplate;
            }
            else
            {
                audioEvent = fyu ? fze.AudioImpactPlayerCube : fze.AudioImpactCube;
            }
            PlayAudioAt(audioEvent, position);
        }
    }

    private void PlayMissSound(Vector3 position, TargetType targetType, bool isSelf)
    {
        string audioEvent = fze.AudioImpactMiss;
        if (targetType == TargetType.FusionShield)
        {
            audioEvent = fze.AudioImpactFusionShield;
        }
        else if (isSelf)
        {
            audioEvent = fze.AudioImpactSelf;
        }
        PlayAudioAt(audioEvent, position);
    }

    private void PlayAudioAt(string audioEvent, Vector3 position)
    {
        // Audio emitters come from pool slot 1 and are placed at the hit point before the event is
        // posted.
        GameObject audioObject = fzb.Use(1, () => GameObjectExtensions.AddRecycleOnDisableForAudio(fzb));
        audioObject.SetActive(true);
        audioObject.transform.position = position;
        EventManager.Instance.PostEvent(audioEvent, EventAction.PlaySound, null, audioObject);
    }

    private bool IsElectroplateHit(int targetId, Byte3 gridPosition, TargetType targetType)
    {
        CubeEventBus cubes = gbz().Resolve(targetType, targetId);
        CubeEntity cube = BoundsUtility.uir(gridPosition, cubes);
        // A cube counts as electroplate only when it exists and its aazp is above zero.
        bool isElectroplate = cube != null && cube.aazp > 0;
        return isElectroplate;
    }

    private void PlayFireSound()
    {
        EventManager.Instance.PostEvent(fze.AudioFire, EventAction.PlaySound, null, fze.MuzzleFlashLocation.gameObject);
    }

    internal override void ApplyOverclock(OverclockerLevelData overclockData)
    {
        damageMultiplier = overclockData.aeroflakDamage;
    }

    public void HandleRaycastHit(bool isLocal, BeamCast.CastResult castResult, CubeEventBus cubes)
    {
        Vector3 position = castResult.qbl;
        Vector3 normal = castResult.qbm;
        TargetType targetType = castResult.qbj;
        Rigidbody rigidbody = gbx().GetRigidbody(targetType, castResult.qbk);
        // Any direct damage is reported through SendDamage; the plain hit event is sent only on a
        // miss.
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

    public void HandleBlastHit(Vector3 position, int shooterId, TargetType targetType)
    {
        // Splash targets are gathered before the explosion effect plays and the damage is sent.
        ICollection<PlasmaCannonWeapon.HitTarget> targets = CollectSplashTargets(position);
        List<BeamHit> splashHits = CollectSplashHits(targets, targetType);
        PlayExplosion(position);
        if (splashHits.Count > 0)
        {
            SendDamage(splashHits, position, Vector3.up, targetType);
            PlayHitSound(position, splashHits[0], targetType, false);
        }
        else
        {
            // A blast that hurts no one is marked as self when the reported shooter is this
            // weapon's owner.
            bool isSelf = shooterId == fyy;
            SendHitEvent(position, Vector3.up, true, isSelf, targetType);
            PlayMissSound(position, targetType, isSelf);
        }
    }

    public void HandleDirectHit(Vector3 position, Vector3 normal, bool isSelf, TargetType targetType)
    {
        SendHitEvent(position, normal, false, isSelf, targetType);
        PlayImpact(position, targetType);
    }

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
        TargetType targetType = castResult.qbj;
        hits.Clear();
        CubeEntity hitCube = null;
        if (TargetRules.dmc(targetType))
        {
            hitCube = BoundsUtility.uir(castResult.qbq.eyx, cubes);
        }
        // Damage is rounded up after scaling, e.g. 10 * 1.15 * 1 = 11.5 gives 12.
        Dictionary<CubeEntity, int> damagedCubes = gcj().las(hitCube, Mathf.CeilToInt(fyz * damageMultiplier * directHitDamage), fyr.DamageRatioPassedToChasis, fyr.DamageRatioConducted, fyr.ProtoniumDamageScale, cubes, rigidbody, targetType);
        gcj().lav(castResult.qbk, damagedCubes, ref hits, targetType, cubes);
        UpdateHitCube(damagedCubes, targetType);
        return hits;
    }

    private List<BeamHit> CollectSplashHits(ICollection<PlasmaCannonWeapon.HitTarget> targets, TargetType targetType)
    {
        hits.Clear();
        foreach (PlasmaCannonWeapon.HitTarget target in targets)
        {
            CubeEventBus cubes = gbz().Resolve(targetType, target.targetId);
            Rigidbody rigidbody = gbx().GetRigidbody(targetType, target.targetId);
            Dictionary<CubeEntity, int> damagedCubes = gcj().las(target.Target, Mathf.CeilToInt(fyz * damageMultiplier * target.damage), fyr.DamageRatioPassedToChasis, fyr.DamageRatioConducted, fyr.ProtoniumDamageScale, cubes, rigidbody, targetType);
            gcj().lav(target.targetId, damagedCubes, ref hits, targetType, cubes);
            UpdateHitCube(damagedCubes, targetType);
        }
        return hits;
    }

    private void UpdateHitCube(Dictionary<CubeEntity, int> damagedCubes, TargetType targetType)
    {
        // Only player targets record a hit cube; the first damaged cube is used and dictionary
        // order is not defined.
        if (targetType == TargetType.Player)
        {
            Dictionary<CubeEntity, int>.Enumerator enumerator = damagedCubes.GetEnumerator();
            if (enumerator.MoveNext())
            {
                gct(true);
                gcv(enumerator.Current.Key);
                return;
            }
        }
        gct(false);
    }

    private void SendDamage(List<BeamHit> damageHits, Vector3 position, Vector3 normal, TargetType targetType)
    {
        if (damageHits.Count > 0)
        {
            BeamHit firstHit = damageHits[0];
            Rigidbody rigidbody = gbx().GetRigidbody(targetType, firstHit.aasg);
            Vector3 hitCenter = AimCalculator.twh(firstHit.aash, rigidbody, targetType);
            // The direction points from the hit cube's centre toward the impact point.
            Vector3 hitDirection = position - hitCenter;
            fzp.gwn(fyq.position, position, hitDirection, normal, fyx, gbj(), damageHits, ImpactContext.xqp());
            __n8dc6b7aad48838e848c87405(targetType, fzp);
        }
    }

    private ICollection<PlasmaCannonWeapon.HitTarget> CollectSplashTargets(Vector3 position)
    {
        targetQuery.iqs = position;
        targetQuery.iqt = damageRadius;
        targetResults = TargetingUtility.iqr(ref targetQuery, ref targetContext);
        splashTargets.Clear();
        // Splash checks use Player targets only, whatever the projectile hit.
        TargetType targetType = TargetType.Player;
        foreach (KeyValuePair<int, TargetingUtility.sy> pair in targetResults.iqx)
        {
            int targetId = pair.Key;
            TargetingUtility.sy targetInfo = pair.Value;
            int playerId = gcf().GetSlot(targetType, targetId);
            // Targets for which scq returns true take no splash damage.
            if (!gcd().scq(targetType, playerId))
            {
                // Damage falls off linearly with distance: with a radius of 4, distance 1, edge 10
                // and centre 50, proximity is 0.75 and damage is 40.
                float proximity = 1f - targetInfo.irc / damageRadius;
                int damage = Mathf.CeilToInt(splashDamageAtEdge + proximity * (splashDamageAtCenter - splashDamageAtEdge));
                AddSplashTarget(splashTargets, targetId, damage, targetInfo.irb);
            }
        }
        return splashTargets.Values;
    }

    private void AddSplashTarget(Dictionary<int, PlasmaCannonWeapon.HitTarget> targets, int targetId, int damage, CubeEntity cube)
    {
        int currentDamage = 0;
        PlasmaCannonWeapon.HitTarget existing;
        // When one target is listed more than once, only its highest damage is kept.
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
        SpawnEffect(position, fyw ? explosionEffectEnemy : explosionEffect);
    }

    public void PlaySuccessfulImpact(Vector3 position)
    {
        SpawnEffect(position, fyw ? fzf.successfulImpactPrefab_E : fzf.successfulImpactPrefab);
    }

    private void PlayFusionShieldHit(Vector3 position)
    {
        SpawnEffect(position, fyw ? fzf.fusionShieldHitPrefab_E : fzf.fusionShieldHitPrefab);
    }

    private void PlayDefaultImpact(Vector3 position)
    {
        SpawnEffect(position, fzf.impactPrefab);
    }

    private void SpawnEffect(Vector3 position, GameObject effectPrefab)
    {
        // A missing prefab is skipped, so an unset effect plays nothing.
        if (effectPrefab != null)
        {
            GameObject effect = fzb.Use(effectPrefab.name, () => GameObjectExtensions.AddRecycleOnDisableForParticles(fzb, effectPrefab, true, true));
            effect.transform.position = position;
            effect.gameObject.SetActive(true);
        }
    }

    public bool IsGrounded(Rigidbody rigidbody, TargetType targetType)
    {
        if (targetType != TargetType.Player)
        {
            return true;
        }
        // The rigidbody must not be null for a player target.
        Transform rigidbodyTransform = rigidbody.transform;
        GameObject root = GameUtility.GetRootObject(rigidbodyTransform);
        int machineId = gbv().rcp(targetType, root);
        MachineContext machine = gcb().ozo(machineId);
        if (machine == null)
        {
            return true;
        }
        Vector3 machineSize = machine.Info.MachineSize;
        // The ray reaches half the machine's height plus the clearance, measured from the centre
        // of mass.
        float rayLength = groundClearance + machineSize.y * 0.5f;
        bool grounded = Physics.Raycast(rigidbody.worldCenterOfMass, Vector3.down, rayLength, LayerIds.iyp);
        if (!grounded)
        {
            // A second ray along the machine's own down axis catches tilted or flipped machines
            // standing on a surface.
            grounded = Physics.Raycast(rigidbody.worldCenterOfMass, -rigidbodyTransform.up, rayLength, LayerIds.iyp);
        }
        return grounded;
    }
}
