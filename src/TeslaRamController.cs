/*
 * Drives a ram weapon cube on a machine: it spawns hit effects, deals damage, and shows a number
 * of blades set by thresholds. Initialize reads the ram's settings, registers with zoneService and
 * teslaRegistry, and switches on the blades; Activate and Deactivate later repeat or undo that
 * registration. Collision and trigger handlers pass contacts to HandleContact. It either attaches
 * environment effects to the touched object, or, for a valid cube target, finds the struck cube,
 * deals damage, pushes the target and starts a one-second cooldown.
 */
#pragma warning disable 0162

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fabric;
using Simulation;

internal sealed class TeslaRamController : ny
{
    public string OwnerId;

    private Animation bladeAnimation;

    private GameObject[] bladeRenderers;

    private CameraShake cameraShake;

    private Collider[] bladeColliders;

    private CommandBuilder commandBuilder;

    private CubeEntity ownCube;

    private int damage;

    private float damageRatioConducted;

    private float damageRatioPassedToChassis;

    private CubeDamageHandler damageHandler;

    private TeslaRamEffects effects;

    private float forceMagnitude;

    private GameObjectPool gameObjectPool;

    private CleanupService cleanupService;

    private gs.gu hitResult;

    private Byte3 gridPosition;

    private float[] healthPercents;

    private int baseDamage;

    private bool isInitialized;

    private float baseProtoniumDamageScale;

    private Vector3 initialLocalPosition;

    private Quaternion initialLocalRotation;

    private bool isAiControlled;

    private bool isEnemy;

    private bool isLocalPlayer;

    private Collider[] leftArmColliders;

    private GameObject[] leftArmRenderers;

    private int machineId;

    private FactoryRegistry registry;

    private ArenaLayout arenaLayout;

    private int playerId;

    private MachineConfigurator machineConfigurator;

    private TargetLookupTable targetLookup;

    private GameplayRules gameplayRules;

    private float protoniumDamageScale;

    private IZoneService zoneService;

    private Collider[] rightArmColliders;

    private GameObject[] rightArmRenderers;

    private IRigidbodyProvider rigidbodyProvider;

    private int activeBladeCount;

    private bxa teslaRegistry;

    private Transform ramTransform;

    /// <summary>
    /// Cleared after each landed hit and set again by ImpactCooldown, so a ram lands at most one
    /// hit per second.
    /// </summary>
    private bool canHit = true;

    private int ramLayer = LayerIds.machine;

    /// <summary>
    /// Environment effects grouped by the object they were spawned against. MoveEffects makes them
    /// follow the contact point, and they are disabled when that contact is released.
    /// </summary>
    private Dictionary<GameObject, List<GameObject>> attachedEffects = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// Multiplier from player buffs; 1 leaves damage unchanged until a buff arrives.
    /// </summary>
    private float damageBuff = 1f;

    private gs.gt hitQuery = new gs.gt();

    /// <summary>
    /// Overwritten in ApplyDamage before every use, so this starting value is never dealt.
    /// </summary>
    private int selfDamage = 50;

    public TeslaRamController(FactoryRegistry registry, GameplayRules gameplayRules, TargetLookupTable targetLookup, IRigidbodyProvider rigidbodyProvider, ArenaLayout arenaLayout, CubeDamageHandler damageHandler, CommandBuilder commandBuilder, GameObjectPool gameObjectPool, IZoneService zoneService, bxa teslaRegistry, CleanupService cleanupService, MachineConfigurator machineConfigurator, string id)
    {
        this.registry = registry;
        this.gameplayRules = gameplayRules;
        this.targetLookup = targetLookup;
        this.rigidbodyProvider = rigidbodyProvider;
        this.arenaLayout = arenaLayout;
        this.damageHandler = damageHandler;
        this.commandBuilder = commandBuilder;
        this.gameObjectPool = gameObjectPool;
        this.zoneService = zoneService;
        this.teslaRegistry = teslaRegistry;
        this.cleanupService = cleanupService;
        this.machineConfigurator = machineConfigurator;
        OwnerId = id;
        // The pool factories are built once as delegates. The lambdas read impactEffectPrefab and
        // effects only when called, so they work even though those fields are set later, in
        // Initialize.
        protoniumImpactFactory = CreateProtoniumImpact;
        impactEffectFactory = () => this.gameObjectPool.AddRecycleOnDisableForParticles(impactEffectPrefab, true, true);
        audioFactory = CreateAudioObject;
        environmentImpactFactory = () => this.gameObjectPool.AddRecycleOnDisableForGameObject(effects.environmentImpactPrefab, true, true);
    }

    void ny.__n0b3c9bb06f3ecb5936e687a1(PlayerBuffsData buffs)
    {
        // Stored for ApplyDamage, which multiplies the current damage by it.
        damageBuff = buffs.damageBuff;
    }

    int ny.__neb8d054149ba58622b82da11()
    {
        return playerId;
    }

    public void RemoveExcessBlades()
    {
        // Only shrinks the active blades toward the allowed count; AddMissingBlades is the growing
        // counterpart.
        int expected = ComputeExpectedBladeCount();
        if(expected < activeBladeCount)
        {
            DisableBlades(activeBladeCount - expected);
        }
    }

    public void AddMissingBlades()
    {
        int expected = ComputeExpectedBladeCount();
        if(expected > activeBladeCount)
        {
            EnableBlades(expected - activeBladeCount);
        }
    }

    public void SubscribeAnimation()
    {
        cleanupService.RemoveListener(PlayActivation);
    }

    public void Deactivate()
    {
        // Does nothing before Initialize has run, since the ids, arrays and effects are not yet
        // set.
        if(isInitialized)
        {
            zoneService.RemoveTargetListener(OnZoneHit);
            teslaRegistry.ackb(playerId, this);
            DisableBlades(activeBladeCount);
            ReleaseAllEffects();
        }
    }

    public void Activate()
    {
        if(isInitialized)
        {
            zoneService.AddTargetListener(OnZoneHit);
            teslaRegistry.acka(playerId, this);
            // Counting restarts at zero so EnableBlades walks every blade from the first; blades
            // that are already on are switched on again.
            activeBladeCount = 0;
            EnableBlades(bladeRenderers.Length);
            PlayActivation();
        }
    }

    public void ResetTransform()
    {
        ramTransform.localPosition = initialLocalPosition;
        ramTransform.localRotation = initialLocalRotation;
    }

    public void ApplyOverclock(OverclockerLevelData levelData)
    {
        // Scales from baseDamage, not from the current damage, so repeated overclocks do not
        // compound; e.g. teslaDamage 1.25 with base 80 gives 100.
        damage = Mathf.FloorToInt(levelData.teslaDamage * baseDamage);
    }

    internal void HandleContactCollision(Collision collision)
    {
        // Only the first contact point is used.
        ContactPoint contact = collision.contacts[0];
        HandleContact(contact.otherCollider, contact.point, contact.normal);
    }

    internal void ReleaseCollidedEffects(Collision collision)
    {
        ReleaseEffects(collision.gameObject);
    }

    internal void HandleCollisionImpact(Collision collision)
    {
        MoveEffects(collision.gameObject, collision.contacts[0].point);
    }

    internal void HandleTriggerProximity(Collider other)
    {
        Vector3 ramPosition = ramTransform.position;
        Vector3 closestPoint = other.ClosestPointOnBounds(ramPosition);
        // The normal points from the target's bounds toward the ram.
        Vector3 normal = ramPosition - closestPoint;
        HandleContact(other, closestPoint, normal);
    }

    internal void ReleaseTriggerEffects(Collider other)
    {
        ReleaseEffects(other.attachedRigidbody.gameObject);
    }

    internal void HandleTriggerImpact(Collider other)
    {
        MoveEffects(other.attachedRigidbody.gameObject, other.ClosestPointOnBounds(ramTransform.position));
    }

    internal void Initialize(CubeTeslaRam ram)
    {
        ramTransform = ram.transform;
        // The starting pose is kept for ResetTransform.
        initialLocalPosition = ramTransform.localPosition;
        initialLocalRotation = ramTransform.localRotation;
        GameObject root = GameUtility.GetRootObject(ramTransform);
        machineId = arenaLayout.GetMachineIndex(TargetType.Player, root);
        playerId = targetLookup.GetSlot(TargetType.Player, machineId);
        isEnemy = !gameplayRules.IsAlly(TargetType.Player, playerId);
        isLocalPlayer = gameplayRules.IsLocalPlayer(TargetType.Player, playerId);
        isAiControlled = DetectAiControl();
        // Only a local player's or an AI machine's ram gets a non-kinematic Rigidbody frozen in
        // place, using continuous dynamic detection, and a layer of its own (ixr for the local
        // player, machine for AI).
        if(isLocalPlayer || isAiControlled)
        {
            Rigidbody body = ram.gameObject.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.isKinematic = false;
            body.constraints = RigidbodyConstraints.FreezeAll;
            body.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            ramLayer = isLocalPlayer ? LayerIds.ixr : LayerIds.machine;
            ram.gameObject.layer = ramLayer;
        }
        gridPosition = new Byte3(AimCalculator.twc(ramTransform.parent.localPosition, TargetType.Player));
        ownCube = BoundsUtility.FindCube(gridPosition, registry.Resolve(TargetType.Player, machineId));
        // ReadSettings must run before PreallocateEffects, which reads effects and isEnemy.
        ReadSettings(ram);
        PreallocateEffects();
        cameraShake = Camera.main.GetComponent<CameraShake>();
        zoneService.AddTargetListener(OnZoneHit);
        teslaRegistry.acka(playerId, this);
        // Only rams not driven by AI are passed to machineConfigurator.
        if(!isAiControlled)
        {
            machineConfigurator.__n3162d38fd7037cf83f4df9cd(this);
        }
        // isInitialized is still false here, so EnableNextBlade switches on arms and collider
        // layers but leaves the blade renderers as they are.
        activeBladeCount = 0;
        EnableBlades(bladeRenderers.Length);
        isInitialized = true;
        cleanupService.AddListener(PlayActivation);
    }

    internal void SetProtoniumScale(float scale)
    {
        // The scale applies to the configured base, not to the previous scale; e.g. 2 with a base
        // of 0.5 gives 1.
        protoniumDamageScale = scale * baseProtoniumDamageScale;
    }

    private void EnableNextBlade()
    {
        // Blades are enabled in index order, and once all are on the call does nothing.
        if(activeBladeCount < bladeRenderers.Length)
        {
            if(isInitialized)
            {
                bladeRenderers[activeBladeCount].SetActive(true);
            }
            leftArmRenderers[activeBladeCount].SetActive(true);
            rightArmRenderers[activeBladeCount].SetActive(true);
            SetBladeLayers(activeBladeCount, true);
            activeBladeCount++;
        }
    }

    private void EnableBlades(int count)
    {
        for(int i = 0; i < count; i++)
        {
            EnableNextBlade();
        }
    }

    private void ShakeCamera()
    {
        if(cameraShake != null)
        {
            // Effect settings are clamped before use: duration to 0–10.1 and angle to 0–15.
            float duration = Mathf.Clamp(effects.CameraShakeDuration, 0f, 10.1f);
            float angle = Mathf.Clamp(effects.CameraShakeAngle, 0f, 15f);
            cameraShake.StartShake(duration, angle);
        }
    }

    private void ApplyImpactForce(Transform target, Vector3 point)
    {
        Rigidbody body = GameUtility.GetRigidbodyInParents(target);
        // Missing or kinematic bodies get no push.
        if(body != null && !body.isKinematic)
        {
            body.AddForceAtPosition(ComputeImpactForce(point), point, ForceMode.Impulse);
        }
    }

    private void HandleContact(Collider other, Vector3 point, Vector3 normal)
    {
        int layer = other.gameObject.layer;
        // Layers in the BeamCast.qav mask only spawn an environment effect, even during the
        // cooldown or with no blades left.
        if((1 << layer & BeamCast.qav) != 0)
        {
            SpawnEnvironmentImpact(other.gameObject, point);
        }
        else if(canHit && activeBladeCount > 0)
        {
            // Reached only when a hit is allowed and at least one blade is active; target types
            // that are not cube targets are ignored.
            TargetType targetType = TargetRules.GetTargetType(layer);
            if(TargetRules.IsCubeTarget(targetType))
            {
                point = TryHitTarget(other, point, normal, targetType);
            }
        }
    }

    private void ReleaseEffects(GameObject target)
    {
        List<GameObject> targetEffects;
        if(attachedEffects.TryGetValue(target, out targetEffects))
        {
            for(int i = 0; i < targetEffects.Count; i++)
            {
                targetEffects[i].SetActive(false);
            }
            // The entry is removed so a later contact with the same object starts a new list.
            attachedEffects.Remove(target);
        }
    }

    private void MoveEffects(GameObject target, Vector3 position)
    {
        List<GameObject> targetEffects;
        if(attachedEffects.TryGetValue(target, out targetEffects))
        {
            for(int i = 0; i < targetEffects.Count; i++)
            {
                targetEffects[i].transform.position = position;
            }
        }
    }

    private Vector3 ComputeImpactForce(Vector3 point)
    {
        Vector3 direction;
        Vector3 force;
        // A unit vector from the ram to the point, scaled by forceMagnitude; e.g. a point straight
        // ahead with a magnitude of 300 gives a force of 300 along that axis.
        direction = (point - ramTransform.position).normalized;
        force = direction * forceMagnitude;
        return force;
    }

    private void ApplyDamage(int targetId, CubeEntity hitCube, Vector3 hitPoint, Vector3 normal, CubeEventBus targetBus, Rigidbody targetRigidbody, TargetType targetType)
    {
        // Buffed damage is truncated to an int; e.g. a buff of 1.5 on 101 gives 151.
        Dictionary<CubeEntity, int> damagedCubes = damageHandler.CalculateDamage(hitCube, (int) (damageBuff * damage), damageRatioPassedToChassis, damageRatioConducted, protoniumDamageScale, targetBus, targetRigidbody, targetType);
        List<BeamHit> hits = new List<BeamHit>();
        damageHandler.CollectHits(targetId, damagedCubes, ref hits, targetType, targetBus);
        Vector3 force = ComputeImpactForce(hitPoint);
        // When destroyedStage equals aazn, the ram also damages its own cube by a tenth of that
        // value (500 gives 50), with no chassis or conducted share, and reports it as a to command
        // on its own machine.
        if(ownCube.destroyedStage == ownCube.aazn)
        {
            selfDamage = ownCube.destroyedStage / 10;
            CubeEventBus ownBus = registry.Resolve(TargetType.Player, machineId);
            List<BeamHit> selfHits = new List<BeamHit>();
            Rigidbody ownRigidbody = rigidbodyProvider.GetRigidbody(TargetType.Player, machineId);
            Dictionary<CubeEntity, int> selfDamagedCubes = damageHandler.CalculateDamage(ownCube, selfDamage, 0f, 0f, protoniumDamageScale, ownBus, ownRigidbody, TargetType.Player);
            damageHandler.CollectHits(machineId, selfDamagedCubes, ref selfHits, TargetType.Player, ownBus);
            HitReport selfReport = new HitReport();
            selfReport.Init(ramTransform.position, hitPoint, force, normal, machineId, gridPosition, selfHits, ImpactContext.CurrentTime());
            to selfCommand = commandBuilder.Build<to>();
            selfCommand.Inject(selfReport);
            selfCommand.Execute();
        }
        // Nothing is reported when the damage produced no hits, and target types other than the
        // three below get no command.
        if(hits.Count > 0)
        {
            HitReport report = new HitReport();
            report.Init(ramTransform.position, hitPoint, force, normal, machineId, gridPosition, hits, ImpactContext.CurrentTime());
            if(targetType == TargetType.TeamBase)
            {
                FireWeaponAtBaseCommand baseCommand = commandBuilder.Build<FireWeaponAtBaseCommand>();
                baseCommand.Inject(report);
                baseCommand.Execute();
            }
            else if(targetType == TargetType.Player)
            {
                to playerCommand = commandBuilder.Build<to>();
                playerCommand.Inject(report);
                playerCommand.Execute();
            }
            else if(targetType == TargetType.FusionTower)
            {
                mb towerCommand = commandBuilder.Build<mb>();
                towerCommand.Inject(report);
                towerCommand.Execute();
            }
        }
    }

    private void SetBladeLayers(int index, bool enabled)
    {
        // Only the outermost active blade's colliders carry ramLayer. Enabling blade i moves it
        // onto ramLayer and moves blade i-1 to machineCenter, and disabling does the reverse.
        int currentLayer = enabled ? ramLayer : LayerIds.machineCenter;
        int previousLayer = !enabled ? ramLayer : LayerIds.machineCenter;
        if(isLocalPlayer || isAiControlled)
        {
            // Blade colliders come in pairs: blade i uses 2i and 2i+1; e.g. enabling index 2 sets
            // colliders 4 and 5 to ramLayer and colliders 2 and 3 to machineCenter.
            bladeColliders[index * 2 + 1].gameObject.layer = currentLayer;
            bladeColliders[index * 2].gameObject.layer = currentLayer;
            if(index > 0)
            {
                int previousIndex = (index - 1) * 2;
                bladeColliders[previousIndex].gameObject.layer = previousLayer;
                bladeColliders[previousIndex + 1].gameObject.layer = previousLayer;
            }
        }
        // Arm colliders change layer for every ram, not only local or AI ones.
        leftArmColliders[index].gameObject.layer = currentLayer;
        rightArmColliders[index].gameObject.layer = currentLayer;
    }

    private CubeEntity FindHitCube(Vector3 hitPoint, Rigidbody targetRigidbody, CubeEventBus targetBus, Vector3 direction, TargetType targetType)
    {
        hitQuery.eyw(hitPoint, targetRigidbody, ramTransform.position, direction, 10f, targetBus, targetType, null);
        // A null result means no cube was found, and HitTarget then deals no damage.
        if(gs.exx(hitQuery, ref hitResult))
        {
            return BoundsUtility.FindCube(hitResult.Position, targetBus);
        }
        return null;
    }

    private int ComputeExpectedBladeCount()
    {
        // Returns the index of the first threshold above the ratio; e.g. thresholds {0.25, 0.5,
        // 0.75} and a ratio of 0.6 give 2 blades. A ratio at or above every threshold gives all of
        // them.
        float healthRatio = (float) ownCube.destroyedStage / (float) ownCube.aazn;
        for(int i = 0; i < healthPercents.Length; i++)
        {
            if(healthRatio < healthPercents[i])
            {
                return i;
            }
        }
        return healthPercents.Length;
    }

    private void OnZoneHit(TeslaRamController ram, Vector3 position, TargetType targetType)
    {
        // zoneService notifies every registered ram, so each instance reacts only to events about
        // itself.
        if(ram == this)
        {
            PlayImpactEffects(position, Quaternion.identity, targetType);
            DisableLastBlade();
        }
    }

    private void ReadSettings(CubeTeslaRam ram)
    {
        forceMagnitude = ram.forceMagnitude;
        // baseDamage keeps the configured value for overclock scaling, while damage is the live
        // value.
        baseDamage = damage = ram.damage;
        damageRatioPassedToChassis = ram.DamageRatioPassedToChassis;
        damageRatioConducted = ram.DamageRatioConducted;
        baseProtoniumDamageScale = protoniumDamageScale = ram.ProtoniumDamageScale;
        effects = ram.effects;
        leftArmRenderers = ram.renderers.leftArm;
        rightArmRenderers = ram.renderers.rightArm;
        bladeRenderers = ram.renderers.blades;
        bladeColliders = ram.colliders.blades;
        leftArmColliders = ram.colliders.leftArm;
        rightArmColliders = ram.colliders.rightArm;
        healthPercents = ram.healthPercents;
        bladeAnimation = ram.animation;
    }

    private bool IsValidTarget(Collider other, TargetType targetType, out int targetId)
    {
        GameObject root = GameUtility.GetRootObject(other.transform);
        targetId = arenaLayout.GetMachineIndex(targetType, root);
        int slot = targetLookup.GetSlot(targetType, targetId);
        // Team bases are valid when gameplayRules.scr returns false for their slot. AI rams hit
        // only the local player, and other rams hit any non-ally.
        if(targetType == TargetType.TeamBase)
        {
            int teamSlot = slot;
            return !gameplayRules.scr(teamSlot);
        }
        if(isAiControlled)
        {
            return gameplayRules.IsLocalPlayer(targetType, slot);
        }
        return !gameplayRules.IsAlly(targetType, slot);
    }

    private bool DetectAiControl()
    {
        // AI control is detected by a MachineMind on the object that holds the parent Rigidbody.
        GameObject root = GameUtility.GetParentRigidbodyObject(ramTransform);
        return root.GetComponent<MachineMind>() != null;
    }

    private GameObject CreateAudioObject()
    {
        return gameObjectPool.AddRecycleOnDisableForAudio();
    }

    private readonly System.Func<GameObject> audioFactory;

    private readonly System.Func<GameObject> environmentImpactFactory;

    private readonly System.Func<GameObject> impactEffectFactory;

    private GameObject CreateProtoniumImpact()
    {
        return gameObjectPool.AddRecycleOnDisableForParticles(protoniumImpactPrefab, true, true);
    }

    private readonly System.Func<GameObject> protoniumImpactFactory;

    private Vector3 TryHitTarget(Collider other, Vector3 point, Vector3 normal, TargetType targetType)
    {
        int targetId;
        if(IsValidTarget(other, targetType, out targetId))
        {
            HitTarget(targetId, other.transform, point, normal, targetType);
            // Further hits are blocked until ImpactCooldown finishes.
            canHit = false;
            TaskRunner.Instance.Run(ImpactCooldown(), true);
        }
        else
        {
            // An invalid target is treated like environment, with the effect attached to its
            // rigidbody's object.
            SpawnEnvironmentImpact(other.attachedRigidbody.gameObject, point);
        }
        return point;
    }

    private void PlayImpactEffects(Vector3 position, Quaternion rotation, TargetType targetType)
    {
        // Team bases and fusion towers also get the protonium impact effect.
        bool isStructure = false;
        if(targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
        {
            isStructure = true;
        }
        if(isStructure)
        {
            SpawnProtoniumImpact(position, rotation);
        }
        SpawnImpactEffect(position, rotation);
        PlayImpactAudio(position);
    }

    private void HitTarget(int targetId, Transform target, Vector3 point, Vector3 normal, TargetType targetType)
    {
        CubeEventBus targetBus = registry.Resolve(targetType, targetId);
        Rigidbody targetRigidbody = rigidbodyProvider.GetRigidbody(targetType, targetId);
        Vector3 direction;
        CubeEntity hitCube;
        // The cube probe aims from the contact point toward the target's centre of mass.
        direction = (targetRigidbody.worldCenterOfMass - point).normalized;
        hitCube = FindHitCube(point, targetRigidbody, targetBus, direction, targetType);
        if(hitCube == null)
        {
            return;
        }
        ApplyDamage(targetId, hitCube, point, normal, targetBus, targetRigidbody, targetType);
        teslaRegistry.ackd(playerId);
        // Only the local player's ram shows effects, loses a blade and shakes the camera on a hit;
        // the push below happens for every ram.
        if(isLocalPlayer)
        {
            PlayImpactEffects(ramTransform.position, Quaternion.identity, targetType);
            DisableLastBlade();
            ShakeCamera();
        }
        ApplyImpactForce(target, point);
    }

    private void PlayActivation()
    {
        bladeAnimation.Play();
        PlayEnabledAudio();
    }

    private void SpawnEnvironmentImpact(GameObject target, Vector3 position)
    {
        GameObject impact = gameObjectPool.Use(effects.environmentImpactPrefab.name, environmentImpactFactory);
        impact.SetActive(true);
        impact.transform.position = position;
        List<GameObject> targetEffects;
        // The first effect against an object creates its list, and later effects are appended to
        // it.
        if(!attachedEffects.TryGetValue(target, out targetEffects))
        {
            targetEffects = new List<GameObject>();
            attachedEffects.Add(target, targetEffects);
        }
        targetEffects.Add(impact);
    }

    private void PlayImpactAudio(Vector3 position)
    {
        // Audio objects are pooled under the numeric key 1, which PreallocateEffects also uses.
        GameObject audioObject = gameObjectPool.Use(1, audioFactory);
        audioObject.SetActive(true);
        audioObject.transform.position = position;
        EventManager.Instance.PostEvent(effects.AudioOnImpact, EventAction.PlaySound, null, audioObject);
    }

    private void SpawnImpactEffect(Vector3 position, Quaternion rotation)
    {
        GameObject impact = gameObjectPool.Use(impactEffectPrefab.name, impactEffectFactory);
        impact.SetActive(true);
        impact.transform.position = position;
        impact.transform.rotation = rotation;
    }

    private void SpawnProtoniumImpact(Vector3 position, Quaternion rotation)
    {
        GameObject impact = gameObjectPool.Use(protoniumImpactPrefab.name, protoniumImpactFactory);
        impact.SetActive(true);
        impact.transform.position = position;
        impact.transform.rotation = rotation;
    }

    private void PlayEnabledAudio()
    {
        EventManager.Instance.PostEvent(effects.AudioOnEnabled, EventAction.PlaySound, null, ramTransform.gameObject);
    }

    private GameObject protoniumImpactPrefab;

    private GameObject impactEffectPrefab;

    private void PreallocateEffects()
    {
        // Enemy rams use the alternate prefab of each pair.
        protoniumImpactPrefab = isEnemy ? effects.protoniumImpactE : effects.protoniumImpact;
        impactEffectPrefab = isEnemy ? effects.impactEffectPrefabE : effects.impactEffectPrefab;
        gameObjectPool.Preallocate(protoniumImpactPrefab.name, 1, protoniumImpactFactory);
        gameObjectPool.Preallocate(impactEffectPrefab.name, 1, impactEffectFactory);
        // Five audio objects are prepared because several impacts can play at once, against one
        // object each for the other effects.
        gameObjectPool.Preallocate(1, 5, audioFactory);
        gameObjectPool.Preallocate(effects.environmentImpactPrefab.name, 1, environmentImpactFactory);
    }

    private void DisableLastBlade()
    {
        // With no active blades left, the call does nothing.
        if(activeBladeCount >= 1)
        {
            activeBladeCount--;
            bladeRenderers[activeBladeCount].SetActive(false);
            leftArmRenderers[activeBladeCount].SetActive(false);
            rightArmRenderers[activeBladeCount].SetActive(false);
            SetBladeLayers(activeBladeCount, false);
        }
    }

    private void DisableBlades(int count)
    {
        for(int i = 0; i < count; i++)
        {
            DisableLastBlade();
        }
    }

    private void ReleaseAllEffects()
    {
        Dictionary<GameObject, List<GameObject>>.ValueCollection.Enumerator enumerator = attachedEffects.Values.GetEnumerator();
        while(enumerator.MoveNext())
        {
            List<GameObject> effectList = enumerator.Current;
            for(int i = 0; i < effectList.Count; i++)
            {
                effectList[i].SetActive(false);
            }
        }
        // Cleared only after the loop, since changing a Dictionary while enumerating its values
        // throws.
        attachedEffects.Clear();
    }

    private IEnumerator ImpactCooldown()
    {
        float elapsedSeconds = 0f;
        // Waits until at least one second of frame time has built up; at 60 frames per second that
        // is about 60 frames.
        while(elapsedSeconds < 1f)
        {
            yield return null;
            elapsedSeconds += Time.deltaTime;
        }
        canHit = true;
    }
}
