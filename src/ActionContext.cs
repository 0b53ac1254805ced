using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One action a machine can start, such as a weapon firing; the components of its engine decide
/// whether it may start. A weapon's action knows its weapon, the trigger, its accuracy settings
/// and the spread it fires with. It is the base every weapon extends: the weapon's MonoBehaviour
/// builds it, sets it up once the machine's owner is known (InitialiseWeapon), switches it on and
/// off with its object (OnActivated, OnDeactivated) and drives it each frame (UpdateFiring); a
/// shot leaves through FireShot.
/// </summary>
internal abstract class ActionContext
{
    /// <summary>
    /// The player who owns the weapon, and the targeting state of the machine it is on.
    /// </summary>
    protected int PlayerId;
    protected MovementState OwnerMachine;
    /// <summary>
    /// Null until the weapon is given a trigger.
    /// </summary>
    internal FireInput fireInput;
    /// <summary>
    /// When the weapon last fired (Time.time); it has not fired yet at the start.
    /// </summary>
    protected float lastFireTime = float.NegativeInfinity;
    private readonly BaseWeapon owner;
    private float inaccuracyDegrees;

    /// <summary>
    /// Set up by InitialiseWeapon: the id the owner's machine has among the targets, whether the
    /// machine is the local player's, driven by this client (an AI's), or on another team than
    /// the local player's, and the transform the weapon aims and fires along.
    /// </summary>
    protected int MachineId;
    protected bool IsLocal;
    protected bool IsAi;
    protected bool IsEnemy;
    protected Transform AimTransform;
    /// <summary>
    /// Set while the weapon's object is on (OnActivated until OnDeactivated).
    /// </summary>
    protected bool IsEnabled;
    /// <summary>
    /// Hides the weapon's own effects (a weapon out of sight).
    /// </summary>
    protected bool HideEffects;
    /// <summary>
    /// A shot asked for and not yet fired: fired on the next update while the weapon is on.
    /// </summary>
    internal bool PendingShot;
    /// <summary>
    /// A shot asked for from outside the trigger; the weapon clears it when the shot goes.
    /// </summary>
    protected bool fireRequested;
    protected bool skipSelfHitEffect;
    /// <summary>
    /// The buff on the owner's damage; every hit is scaled by it.
    /// </summary>
    protected float DamageMultiplier = 1f;
    /// <summary>
    /// Set for a weapon no camera aims (an AI's or a remote copy): its shots follow its barrel.
    /// </summary>
    protected bool fzj;
    /// <summary>
    /// Flipped by each shot of a weapon that fires from two sides in turn.
    /// </summary>
    protected bool gal;
    /// <summary>
    /// The controller the weapon's MonoBehaviour joined it to (a local rail gun's charge
    /// controller), null for none.
    /// </summary>
    internal object Owner;
    /// <summary>
    /// The machine's weapon manager, which allows each shot.
    /// </summary>
    protected bhp fireController;
    protected WeaponHitEffects HitEffects;
    protected GameObjectPool Pool;
    /// <summary>
    /// What the owner's machine aims at (the local machine's weapon raycast), null for none.
    /// </summary>
    protected WeaponRaycast aimController;
    /// <summary>
    /// The weapon's own object: sounds play on it.
    /// </summary>
    internal Transform Root;
    /// <summary>
    /// The payloads and commands of the weapon's network events, kept and filled again for each
    /// shot: the shot leaving (fzr, fzq), its result when nothing is damaged (ShotPayload,
    /// ShotCommand) and the cubes it damaged (fzp).
    /// </summary>
    protected FireEffectData fzr = new FireEffectData();
    protected FireEffectCommand fzq;
    protected FireCommandData ShotPayload = new FireCommandData();
    protected MissCommand ShotCommand;
    protected HitReport fzp = new HitReport();
    private bool targetHit;
    private CubeEntity hitCube;

    protected ActionContext(BaseWeapon owner)
    {
        this.owner = owner;
        Root = owner.transform;
        AimTransform = owner.transform;
    }

    /// <summary>
    /// The spawner hands the owner over once the machine's setup message names it.
    /// </summary>
    public void gcz(int ownerId, MovementState ownerMachine)
    {
        PlayerId = ownerId;
        OwnerMachine = ownerMachine;
    }

    /// <summary>
    /// A weapon is ready while its cube is not destroyed.
    /// </summary>
    internal virtual bool IsReady()
    {
        return !GetCube().IsDestroyed();
    }

    internal CubeEntity GetCube()
    {
        return owner.cube;
    }

    /// <summary>
    /// The spread, in degrees, the weapon's shots leave within.
    /// </summary>
    internal void SetInaccuracy(float degrees)
    {
        inaccuracyDegrees = degrees;
    }

    internal float GetLastFireTime()
    {
        return lastFireTime;
    }

    /// <summary>
    /// The velocity of the machine body the weapon sits on; zero without one.
    /// </summary>
    internal Vector3 GetVelocity()
    {
        Rigidbody body = owner.GetComponentInParent<Rigidbody>();
        return body != null ? body.velocity : Vector3.zero;
    }

    /// <summary>
    /// How fast the machine turns the weapon, squared (radians per second).
    /// </summary>
    internal float GetRotationSpeedSqr()
    {
        Rigidbody body = owner.GetComponentInParent<Rigidbody>();
        return body != null ? body.angularVelocity.sqrMagnitude : 0f;
    }

    internal bool IsRotatingQuickly()
    {
        return GetRotationSpeedSqr() > weaponAccuracy.GunRotationThresholdFast * weaponAccuracy.GunRotationThresholdFast;
    }

    /// <summary>
    /// The weapon's figures (damage, range, speed, level), shared by the weapons of its type.
    /// </summary>
    internal WeaponStats weaponStats
    {
        get { return owner.WeaponStats; }
    }

    /// <summary>
    /// How the weapon's spread grows and recovers.
    /// </summary>
    internal WeaponAccuracy weaponAccuracy
    {
        get { return owner.weaponAccuracy; }
    }

    /// <summary>
    /// The weapon's sounds and where its muzzle flash shows.
    /// </summary>
    protected WeaponEffects weaponEffects
    {
        get { return owner.Effects; }
    }

    /// <summary>
    /// Reads what the owner is, once the owner is known: the machine's id, whether it is the local
    /// player's, an AI's and an enemy of the local player, what it aims at, its weapon manager and
    /// the commands its shots go out through.
    /// </summary>
    internal virtual void InitialiseWeapon(BaseWeapon weapon)
    {
        Pool = weapon.EffectsPool;
        GameplayRules rules = GetGameplayRules();
        TargetLookupTable machines = GetMachineLookup();
        MachineId = machines.HasSlot(TargetType.Player, PlayerId) ? machines.GetValue(TargetType.Player, PlayerId) : PlayerId;
        IsLocal = rules.IsLocalPlayer(TargetType.Player, PlayerId);
        IsAi = weapon.GetComponentInParent<MachineMind>() != null;
        int team = rules.GetTeam(TargetType.Player, PlayerId);
        IsEnemy = !IsLocal && team != rules.GetTeam(TargetType.Player, rules.GetLocalPlayerId());
        aimController = IsLocal ? weapon.GetComponentInParent<WeaponRaycast>() : null;
        fzj = aimController == null;
        fireController = weapon.GetComponentInParent<WeaponManager>();
        fzq = GetCommandFactory().Build<FireEffectCommand>();
        ShotCommand = GetCommandFactory().Build<MissCommand>();
    }

    /// <summary>
    /// Fills the pool every weapon draws from: the emitters its impact sounds play on.
    /// </summary>
    protected void PrepareCommonPools()
    {
        Pool.Preallocate(GameObjectExtensions.AudioKey, 2, () => GameObjectExtensions.AddRecycleOnDisableForAudio(Pool));
    }

    internal virtual void OnActivated()
    {
        IsEnabled = true;
    }

    internal virtual void OnDeactivated()
    {
        IsEnabled = false;
    }

    /// <summary>
    /// Once a frame: a shot asked for goes while the weapon is on.
    /// </summary>
    internal virtual void UpdateFiring()
    {
        if (IsEnabled && PendingShot)
        {
            PendingShot = false;
            BeginFiring();
            FireShot();
        }
    }

    /// <summary>
    /// A shot is leaving: the trigger reads as fired this frame.
    /// </summary>
    internal virtual void BeginFiring()
    {
        if (fireInput != null)
            fireInput.fired = true;
    }

    /// <summary>
    /// One shot leaves the weapon.
    /// </summary>
    internal virtual void FireShot()
    {
    }

    internal virtual void ApplyOverclockerLevel(OverclockerLevelData levelData)
    {
    }

    internal virtual void OnVisibilityChanged(VisibilityState state, float distance)
    {
    }

    /// <summary>
    /// How far the weapon's shots reach.
    /// </summary>
    internal virtual float GetEffectiveRange()
    {
        return weaponStats.ProjectileRange;
    }

    /// <summary>
    /// Where the shots leave: the muzzle flash's place, or the weapon itself without one.
    /// </summary>
    internal virtual Transform GetMuzzleTransform()
    {
        return weaponEffects.MuzzleFlashLocation != null ? weaponEffects.MuzzleFlashLocation : Root;
    }

    internal Vector3 GetMuzzlePosition()
    {
        return GetMuzzleTransform().position;
    }

    /// <summary>
    /// The direction turned by a random angle within the current spread, about a random axis
    /// across it; with no spread it stays as it is.
    /// </summary>
    protected Vector3 ApplyInaccuracy(Vector3 direction)
    {
        if (inaccuracyDegrees <= 0f)
            return direction;
        Vector3 across = Vector3.Cross(direction, Vector3.up);
        if (across.sqrMagnitude < 1e-6f)
            across = Vector3.Cross(direction, Vector3.right);
        across = Quaternion.AngleAxis(Random.Range(0f, 360f), direction) * across;
        return Quaternion.AngleAxis(Random.Range(0f, inaccuracyDegrees), across) * direction;
    }

    /// <summary>
    /// Only the local player's and the AI's weapons work out what their shots damage; the others
    /// hear it from the server.
    /// </summary>
    protected bool ComputesDamageLocally()
    {
        return IsLocal || IsAi;
    }

    /// <summary>
    /// The cell of the weapon's cube: it names the weapon in the shot's events.
    /// </summary>
    protected Byte3 GetWeaponType()
    {
        return GetCube().GridPosition;
    }

    /// <summary>
    /// Whether the last shot hit a target, and the cube it hit.
    /// </summary>
    protected void SetTargetHit(bool hit)
    {
        targetHit = hit;
    }

    protected void RegisterHitCube(CubeEntity cube)
    {
        hitCube = cube;
    }

    /// <summary>
    /// The cooldown after a shot runs from now.
    /// </summary>
    protected void StartCooldown()
    {
        lastFireTime = Time.time;
    }

    private System.Action<int> onShot = delegate { };

    /// <summary>
    /// The shot listeners hear the owner's id each time the weapon fires.
    /// </summary>
    internal void AddShotListener(System.Action<int> listener)
    {
        onShot += listener;
    }

    internal void RemoveShotListener(System.Action<int> listener)
    {
        onShot -= listener;
    }

    /// <summary>
    /// Tells that the player fired: the trigger reads as fired this frame, and the shot listeners
    /// hear of it.
    /// </summary>
    protected void NotifyFired(int playerId)
    {
        BeginFiring();
        onShot(playerId);
    }

    /// <summary>
    /// The muzzle flash plays at the muzzle, unless the weapon's effects are hidden.
    /// </summary>
    protected void PlayFiringEffects()
    {
        if (HideEffects)
            return;
        ParticleSystem flash = GetMuzzleTransform().GetComponentInChildren<ParticleSystem>();
        if (flash != null)
            flash.Play();
    }

    /// <summary>
    /// The local player's own shot shakes the main camera.
    /// </summary>
    protected void PlayLocalFiringEffects()
    {
        Camera camera = Camera.main;
        CameraShake shake = camera != null ? camera.GetComponent<CameraShake>() : null;
        if (shake != null)
            shake.StartShake(weaponEffects.CameraShakeDuration, weaponEffects.CameraShakeAngle);
    }

    /// <summary>
    /// Another player's shot that struck the local player's machine pushes its body along the
    /// shot at the point it landed; no body, or a kinematic one, is not pushed.
    /// </summary>
    internal void __n71511013f7ec5ee485ff38a3(Rigidbody body, Vector3 direction, Vector3 point)
    {
        if (body != null && !body.isKinematic)
            new ApplyImpactForceToRigidBodyCommand(body, direction, direction.magnitude, point).Execute();
    }

    /// <summary>
    /// The hits in order of damage, the heaviest first: the first names the cube the report is
    /// placed on.
    /// </summary>
    protected void SortHits(ref List<BeamHit> hits)
    {
        hits.Sort((a, b) => b.damage.CompareTo(a.damage));
    }

    /// <summary>
    /// Sends the cubes a shot damaged through the hit command of their target type, which applies
    /// the damage here and tells the server (a team base's damage comes back from the server).
    /// </summary>
    protected void ReportHit(TargetType targetType, HitReport report)
    {
        Svelto.Command.ICommand command;
        switch (targetType)
        {
            case TargetType.Player:
                command = GetCommandFactory().Build<to>();
                break;
            case TargetType.FusionTower:
                command = GetCommandFactory().Build<mb>();
                break;
            case TargetType.TeamBase:
                command = GetCommandFactory().Build<FireWeaponAtBaseCommand>();
                break;
            default:
                return;
        }
        ((Svelto.Command.IInjectableCommand<object>)command).Inject(report);
        command.Execute();
    }

    /// <summary>
    /// The effect a shot plays where it lands: the successful impact on a target with cubes, the
    /// shield's on a fusion shield, the plain one elsewhere; the enemy's colours for an enemy.
    /// </summary>
    protected GameObject GetImpactPrefab(TargetType targetType, bool isEnemy)
    {
        if (TargetRules.IsCubeTarget(targetType))
            return isEnemy ? HitEffects.successfulImpactPrefab_E : HitEffects.successfulImpactPrefab;
        if (targetType == TargetType.FusionShield)
            return isEnemy ? HitEffects.fusionShieldHitPrefab_E : HitEffects.fusionShieldHitPrefab;
        return HitEffects.impactPrefab;
    }

    /// <summary>
    /// The effect the target itself shows: protonium for a team base or a fusion tower, none for
    /// the rest.
    /// </summary>
    protected GameObject GetTargetImpactPrefab(TargetType targetType, bool isEnemy)
    {
        if (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
            return isEnemy ? HitEffects.protoniumHitPrefab_E : HitEffects.protoniumHitPrefab;
        return null;
    }

    /// <summary>
    /// The sound of a shot landing: on the shooter itself or a shield that blocked it, on a
    /// fusion shield, on a cube (the target's own sounds when the target is this player, the
    /// shooter's feedback when the shooter is, electroplate apart), or a miss.
    /// </summary>
    protected string GetImpactAudioEvent(TargetType targetType, bool blocked, bool targetIsMe, CubeEntity hitCube)
    {
        if (blocked)
            return weaponEffects.AudioImpactSelf;
        if (targetType == TargetType.FusionShield)
            return weaponEffects.AudioImpactFusionShield;
        if (!TargetRules.IsCubeTarget(targetType) || hitCube == null)
            return weaponEffects.AudioImpactMiss;
        bool electroplate = hitCube.electroplateCount > 0;
        if (targetIsMe)
            return electroplate ? weaponEffects.AudioImpactTargetIsMeElectroplate : weaponEffects.AudioImpactTargetIsMeCube;
        if (electroplate)
            return IsLocal ? weaponEffects.AudioImpactFeedbackElectroplate : weaponEffects.AudioImpactElectroplate;
        return IsLocal ? weaponEffects.AudioImpactPlayerCube : weaponEffects.AudioImpactCube;
    }

    /// <summary>
    /// A shot at the barrel's forward while nothing is aimed at.
    /// </summary>
    protected bool gbq()
    {
        return aimController == null || !aimController.hitSomething;
    }

    /// <summary>
    /// A shot at the barrel's forward while the point aimed at lies behind the muzzle.
    /// </summary>
    protected bool gco()
    {
        return Vector3.Dot(aimController.targetPoint - GetMuzzlePosition(), AimTransform.forward) <= 0f;
    }

    /// <summary>
    /// The battle's registries, as the weapon's MonoBehaviour was given them.
    /// </summary>
    protected FactoryRegistry GetFactoryRegistry()
    {
        return owner.machineManager;
    }

    protected IRigidbodyProvider GetRigidbodyProvider()
    {
        return owner.rigidbodyDataContainer;
    }

    protected ArenaLayout GetEntityMap()
    {
        return owner.machineRootContainer;
    }

    protected GameplayRules GetGameplayRules()
    {
        return owner.GameplayRules;
    }

    protected TargetLookupTable GetMachineLookup()
    {
        return owner.TargetLookupTable;
    }

    /// <summary>
    /// The rules on which targets are switched off: a team base or tower that is, is shielded.
    /// </summary>
    protected GameRules GetShieldRegistry()
    {
        return owner.GameRules;
    }

    protected SpawnPointDirectory gcb()
    {
        return owner.Machines;
    }

    protected CubeDamageHandler GetDamageCalculator()
    {
        return owner.DamageHandler;
    }

    protected CommandBuilder GetCommandFactory()
    {
        return owner.Commands;
    }

    /// <summary>
    /// What a beam weapon reads besides: the beam impacts heard from the server, the heal
    /// multipliers of the machines it heals, its own heal boost (the larger of the two counts),
    /// the camera it aims from, and how its own shot stands (Idle until a weapon that fires in
    /// steps moves it on). While its shot is idle an aiming weapon follows its target.
    /// </summary>
    protected IZoneService beamInput
    {
        get { return owner.ZoneService; }
    }

    protected HealModifiers GetHealModifiers()
    {
        return owner.HealModifiers;
    }

    protected float healBoost = 1f;
    protected FireState fireState;
    private Vector3 aimTarget;

    protected Transform cameraTransform
    {
        get { return Camera.main.transform; }
    }

    /// <summary>
    /// Whether the last shot hit a target (SetTargetHit).
    /// </summary>
    protected bool HasTarget()
    {
        return targetHit;
    }

    /// <summary>
    /// The point the weapon turns to; FireAtTarget turns its aim there.
    /// </summary>
    protected void SetTarget(Vector3 point)
    {
        aimTarget = point;
    }

    protected void FireAtTarget()
    {
        AimTransform.LookAt(aimTarget);
    }
}
