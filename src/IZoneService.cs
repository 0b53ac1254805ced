using System;
using UnityEngine;
using Svelto.Command;
using Svelto.IoC;
using Simulation;
using Svelto;
using System.Linq;
using Utility;

/// <summary>
/// Replays weapon hits reported for other players. It finds the shooter's weapon cube and the
/// target body, then runs the effect for that weapon's category. Nano beam impacts and tesla ram
/// hits are also passed to the registered listeners.
/// </summary>
internal sealed class IZoneService {
	private GameRules relations;
	private FactoryRegistry weaponData;
	private GameplayRules weaponState;
	private WeaponLibrary gridRepository;
	private IRigidbodyProvider bodyProvider;
	private SimulationCubeResolver slotProvider;
	private TargetLookupTable playerIds;
	/// <summary>
	/// Both events start with an empty delegate, so Invoke needs no null check even when nobody is
	/// listening.
	/// </summary>
	private System.Action<NanoBeamController, BeamState, UnityEngine.Vector3> onImpact = delegate(NanoBeamController beam, BeamState state, UnityEngine.Vector3 point) { };
	private System.Action<TeslaRamController, UnityEngine.Vector3, TargetType> onTargetHit = delegate(TeslaRamController ram, UnityEngine.Vector3 point, TargetType target) { };
	public IZoneService() {
	}
	/// <summary>
	/// Synchronized locks on the instance, so adds and removes from different threads cannot lose a
	/// subscription.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddImpactListener(System.Action<NanoBeamController, BeamState, UnityEngine.Vector3> listener) {
		onImpact += listener;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveImpactListener(System.Action<NanoBeamController, BeamState, UnityEngine.Vector3> listener) {
		onImpact -= listener;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddTargetListener(System.Action<TeslaRamController, UnityEngine.Vector3, TargetType> listener) {
		onTargetHit += listener;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveTargetListener(System.Action<TeslaRamController, UnityEngine.Vector3, TargetType> listener) {
		onTargetHit -= listener;
	}
	[Inject]
	internal GameRules Relations {
		private get {
			return this.relations;
		}
		set {
			this.relations = value;
		}
	}
	[Inject]
	internal FactoryRegistry WeaponData {
		private get {
			return this.weaponData;
		}
		set {
			this.weaponData = value;
		}
	}
	[Inject]
	internal GameplayRules WeaponState {
		private get {
			return this.weaponState;
		}
		set {
			this.weaponState = value;
		}
	}
	[Inject]
	internal WeaponLibrary GridRepository {
		private get {
			return this.gridRepository;
		}
		set {
			this.gridRepository = value;
		}
	}
	[Inject]
	internal IRigidbodyProvider BodyProvider {
		private get {
			return this.bodyProvider;
		}
		set {
			this.bodyProvider = value;
		}
	}
	[Inject]
	internal SimulationCubeResolver SlotProvider {
		private get {
			return this.slotProvider;
		}
		set {
			this.slotProvider = value;
		}
	}
	[Inject]
	internal TargetLookupTable PlayerIds {
		private get {
			return this.playerIds;
		}
		set {
			this.playerIds = value;
		}
	}

	/// <summary>
	/// Both the shooter's player slot and the target's slot must pass their checks, or the hit is
	/// dropped without notice. Any exception during the replay is logged and not rethrown, so one
	/// bad hit does not stop the caller.
	/// </summary>
	public void FireWeapon(TargetType targetType, BeamHit hit, bool isLocal, Byte3 gridPosition, int shooterId, UnityEngine.Vector3 offset, UnityEngine.Vector3 direction) {
		int shooterSlot = this.PlayerIds.GetSlot(TargetType.Player, shooterId);
		bool shooterBlocked = this.WeaponState.IsLocalPlayer(TargetType.Player, shooterSlot);
		// hit.ownerID serves as the target's id for targetType here and in the lookups below.
		int targetSlot = this.PlayerIds.GetSlot(targetType, hit.ownerID);
		bool targetBlocked = this.Relations.IsTargetDisabled(targetType, targetSlot);
		if (!shooterBlocked && !targetBlocked) {
			try {
				CubeEventBus eventBus = this.WeaponData.Resolve(targetType, hit.ownerID);
				UnityEngine.Rigidbody targetBody = this.BodyProvider.GetRigidbody(targetType, hit.ownerID);
				this.HandleWeaponFire(hit, isLocal, ref gridPosition, shooterId, ref offset, ref direction, eventBus, targetBody, targetType);
			}
			catch (System.Exception exception) {
				Utility.Console.LogException(exception);
			}
		}
	}

	private void HandleWeaponFire(BeamHit hit, bool isLocal, ref Byte3 gridPosition, int shooterId, ref UnityEngine.Vector3 offset, ref UnityEngine.Vector3 direction, CubeEventBus eventBus, UnityEngine.Rigidbody targetBody, TargetType targetType) {
		BaseWeapon baseWeapon;
		UnityEngine.Vector3 targetPoint;
		CubeEntity hitCube;
		UnityEngine.Vector3 hitPosition;
		UnityEngine.GameObject weaponObject;
		// cubeArgs may be null; hitCube then stays null and is passed on as null.
		CubeEventArgs cubeArgs = eventBus.__nd53feac67f6bc2bc75e57441(hit.chunkBlockIndex);
		hitCube = null;
		if (cubeArgs != null) {
			hitCube = cubeArgs.GetPlacedCube();
		}
		weaponObject = this.SlotProvider.GetCubeObjectAt(gridPosition, shooterId);
		// If no cube exists at gridPosition for this shooter, nothing is fired.
		if (!this.IsMissing(weaponObject)) {
			baseWeapon = weaponObject.GetComponentInChildren<BaseWeapon>();
			WeaponBase weaponInfo = this.GridRepository.GetWeapons(shooterId)[gridPosition.GridKey()];
			hitPosition = AimCalculator.GetWorldPosition(targetBody.transform, hit.chunkBlockIndex, targetType);
			// The sent offset shifts the hit position; a hit at (1,2,3) with offset (0,0.5,0)
			// gives (1,2.5,3).
			targetPoint = hitPosition + offset;
			switch (weaponInfo.GetCategory()) {
			case WeaponCategory.LaserCannon:
				// The direction runs from the weapon's GetMuzzlePosition() point to targetPoint and is not
				// normalized, so its length is the shot distance.
				UnityEngine.Vector3 laserDirection = targetPoint - baseWeapon.weapon.GetMuzzlePosition();
				this.FireLaser(baseWeapon.weapon as LaserCannonWeapon, targetType, null, laserDirection, targetPoint, isLocal, hitCube);
				break;
			case WeaponCategory.RailGun:
				UnityEngine.Vector3 railDirection = targetPoint - baseWeapon.weapon.GetMuzzlePosition();
				this.FireRailGun(baseWeapon.weapon as RailGunWeapon, null, railDirection, targetPoint, isLocal, hitCube, targetType);
				break;
			case WeaponCategory.PlasmaCannon:
				this.FirePlasma(baseWeapon.weapon as PlasmaCannonWeapon, UnityEngine.Vector3.up, targetPoint, hitPosition, hitCube, targetType, isLocal);
				break;
			case WeaponCategory.TeslaRam:
				Simulation.CubeTeslaRam teslaRam = weaponObject.GetComponentInChildren<Simulation.CubeTeslaRam>();
				// A tesla ram hit on the shooter's own player is ignored: no listener call and no
				// force.
				bool hitSelf = shooterId == hit.ownerID && targetType == TargetType.Player;
				if (!hitSelf) {
					this.onTargetHit.Invoke(teslaRam.internalTeslaRam, hitPosition, targetType);
					// Force is applied only to non-kinematic bodies. Here offset is used as the
					// force vector, not as a position shift.
					if (!targetBody.isKinematic) {
						this.ApplyImpactForce(targetBody, offset, hitPosition);
					}
				}
				break;
			case WeaponCategory.Aeroflak:
				this.FireAeroflak(baseWeapon.weapon as AeroflakCannonWeapon, hit, targetPoint, hit.ownerID, targetType, isLocal);
				break;
			case WeaponCategory.RocketLauncher:
				this.FireRocket(baseWeapon.weapon as RocketLauncherController, hit, targetPoint, direction, targetType, isLocal);
				break;
			}
		}
	}

	/// <summary>
	/// Uses the same gating as FireWeapon, but targetId is checked as given. Only afterwards is it
	/// mapped through GetValue to the id used for the body and event bus lookups.
	/// </summary>
	public void SendImpactEvent(Byte3 hitCubePosition, int targetId, bool isLocal, Byte3 gridPosition, int shooterId, UnityEngine.Vector3 offset, bool isFrozen, bool isLocked, TargetType targetType) {
		UnityEngine.GameObject weaponObject;
		int targetValue;
		int shooterSlot = this.PlayerIds.GetSlot(TargetType.Player, shooterId);
		bool shooterBlocked = this.WeaponState.IsLocalPlayer(TargetType.Player, shooterSlot);
		if (!shooterBlocked && !this.Relations.IsTargetDisabled(targetType, targetId)) {
			try {
				weaponObject = this.SlotProvider.GetCubeObjectAt(gridPosition, shooterId);
				if (!this.IsMissing(weaponObject)) {
					BaseWeapon baseWeapon = weaponObject.GetComponentInChildren<BaseWeapon>();
					targetValue = this.PlayerIds.GetValue(targetType, targetId);
					UnityEngine.Rigidbody targetBody = this.BodyProvider.GetRigidbody(targetType, targetValue);
					UnityEngine.Vector3 hitPosition = AimCalculator.GetWorldPosition(targetBody.transform, hitCubePosition, targetType);
					UnityEngine.Vector3 targetPoint = hitPosition + offset;
					CubeEventBus eventBus = this.WeaponData.Resolve(targetType, targetValue);
					CubeEventArgs cubeArgs = eventBus.__nd53feac67f6bc2bc75e57441(hitCubePosition);
					// A null cubeArgs throws here and is logged by the catch below, so no impact
					// is sent.
					bool isSelected = cubeArgs.GetPlacedCube().electroplateCount > 0;
					BeamState beamState;
					beamState = new BeamState();
					beamState.stopped = isFrozen;
					beamState.isFusionHit = isLocked;
					// The state sent from here is always enabled and active; only frozen, locked,
					// target and selection vary.
					beamState.hasHit = true;
					beamState.hitTarget = true;
					beamState.hitTargetType = targetType;
					beamState.hitLiveCube = isSelected;
					this.onImpact.Invoke(baseWeapon.weapon as NanoBeamController, beamState, targetPoint);
				}
			}
			catch (System.Exception exception) {
				Utility.Console.LogException(exception);
			}
		}
	}

	/// <summary>
	/// beamState is forwarded to the listeners unchanged.
	/// </summary>
	public void SendNanoBeamHit(Byte3 gridPosition, int shooterId, ref BeamState beamState, UnityEngine.Vector3 targetPoint) {
		try {
			UnityEngine.GameObject weaponObject = this.SlotProvider.GetCubeObjectAt(gridPosition, shooterId);
			if (!this.IsMissing(weaponObject)) {
				Simulation.NanoBeam nanoBeam = weaponObject.GetComponentInChildren<Simulation.NanoBeam>();
				this.onImpact.Invoke(nanoBeam.weapon as NanoBeamController, beamState, targetPoint);
			}
		}
		catch (System.Exception exception) {
			Utility.Console.LogException(exception);
		}
	}

	/// <summary>
	/// The hit effect always spawns. The second call runs only for the local shooter and gets the
	/// targetBody it was handed, which HandleWeaponFire passes as null.
	/// </summary>
	private void FireLaser(LaserCannonWeapon weapon, TargetType targetType, UnityEngine.Rigidbody targetBody, UnityEngine.Vector3 direction, UnityEngine.Vector3 targetPoint, bool isLocal, CubeEntity hitCube) {
		weapon.SpawnShot(targetType, true, false, UnityEngine.Vector3.up, direction, direction.magnitude, false, false, hitCube, isLocal);
		if (isLocal) {
			weapon.__n71511013f7ec5ee485ff38a3(targetBody, direction.normalized, targetPoint);
		}
	}

	private void FireRailGun(RailGunWeapon weapon, UnityEngine.Rigidbody targetBody, UnityEngine.Vector3 direction, UnityEngine.Vector3 targetPoint, bool isLocal, CubeEntity hitCube, TargetType targetType) {
		weapon.SpawnShot(true, true, false, UnityEngine.Vector3.up, direction, false, false, hitCube, targetType, isLocal);
		if (isLocal) {
			weapon.__n71511013f7ec5ee485ff38a3(targetBody, direction.normalized, targetPoint);
		}
	}

	private void FirePlasma(PlasmaCannonWeapon weapon, UnityEngine.Vector3 normal, UnityEngine.Vector3 targetPoint, UnityEngine.Vector3 hitPosition, CubeEntity hitCube, TargetType targetType, bool isLocal) {
		weapon.SpawnImpactEffects(targetPoint, hitPosition, normal, true, false, hitCube, targetType, isLocal);
	}

	private void FireAeroflak(AeroflakCannonWeapon weapon, BeamHit hit, UnityEngine.Vector3 targetPoint, int targetId, TargetType targetType, bool isLocal) {
		weapon.HandleTargetHit(targetPoint, hit, targetId, targetType, isLocal);
	}

	private void FireRocket(RocketLauncherController launcher, BeamHit hit, UnityEngine.Vector3 targetPoint, UnityEngine.Vector3 direction, TargetType targetType, bool isLocal) {
		launcher.OnProjectileHit(targetPoint, direction, hit, targetType, isLocal);
	}

	/// <summary>
	/// Unity's overloaded == treats a destroyed GameObject as null, so destroyed cubes also count
	/// as missing.
	/// </summary>
	private bool IsMissing(UnityEngine.GameObject target) {
		return target == null;
	}

	/// <summary>
	/// The force's magnitude is passed alongside it; force (3,4,0) gives 5.
	/// </summary>
	private void ApplyImpactForce(UnityEngine.Rigidbody body, UnityEngine.Vector3 force, UnityEngine.Vector3 position) {
		ApplyImpactForceToRigidBodyCommand command = new ApplyImpactForceToRigidBodyCommand(body, force, force.magnitude, position);
		command.Execute();
	}
}
