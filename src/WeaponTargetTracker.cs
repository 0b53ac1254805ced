using System;
using UnityEngine;
using Svelto.Command;
using Svelto.IoC;
using System.Collections.Generic;
using Simulation;
using Svelto;
using Utility;
using Svelto.Context;
using Svelto.Ticker;

/// <summary>
/// Tracks the local weapon managers and keeps one active per tick. It answers the crosshair's
/// questions: whether the aimed target can be fired at, the weapon group, and heat and charge
/// state.
/// </summary>
internal sealed class WeaponTargetTracker : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, ITickable {
	private List<CrosshairViewBase> stateListeners = new List<CrosshairViewBase>();
	private bool frameworkReady;
	private WeaponRaycast weaponRaycast;
	private List<BaseWeapon> weapons = new List<BaseWeapon>();
	private IGameStateController activeManager;
	/// <summary>
	/// The three dictionaries share their keys: each registered manager maps to its root object,
	/// its raycast and its weapon list.
	/// </summary>
	private Dictionary<IGameStateController, UnityEngine.GameObject> managerObjects = new Dictionary<IGameStateController, UnityEngine.GameObject>();
	private Dictionary<IGameStateController, WeaponRaycast> managerRaycasts = new Dictionary<IGameStateController, WeaponRaycast>();
	private Dictionary<IGameStateController, List<BaseWeapon>> managerWeapons = new Dictionary<IGameStateController, List<BaseWeapon>>();
	private System.Action onReady = delegate() { };
	private System.Action<bool> onPause = delegate(bool paused) { };
	private ArenaLayout resolver;
	private GameplayRules stateChecker;
	private TargetLookupTable playerIds;
	private ScreenNavigator navigator;
	private UnityEngine.Vector3 aimPoint;
	public WeaponTargetTracker() {
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddReadyListener(System.Action listener) {
		onReady += listener;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveReadyListener(System.Action listener) {
		onReady -= listener;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddPauseListener(System.Action<bool> listener) {
		onPause += listener;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemovePauseListener(System.Action<bool> listener) {
		onPause -= listener;
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized() {
		this.Navigator.acat(this.OnFrameworkPhaseChanged);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
		this.Navigator.acau(this.OnFrameworkPhaseChanged);
	}
	[Inject]
	public ArenaLayout Resolver {
		private get {
			return this.resolver;
		}
		set {
			this.resolver = value;
		}
	}
	[Inject]
	public GameplayRules StateChecker {
		private get {
			return this.stateChecker;
		}
		set {
			this.stateChecker = value;
		}
	}
	[Inject]
	public TargetLookupTable PlayerIds {
		private get {
			return this.playerIds;
		}
		set {
			this.playerIds = value;
		}
	}
	[Inject]
	public ScreenNavigator Navigator {
		private get {
			return this.navigator;
		}
		set {
			this.navigator = value;
		}
	}

	public void SetAimPoint(UnityEngine.Vector3 point) {
		this.aimPoint = point;
	}

	public UnityEngine.Vector3 GetAimPoint() {
		return this.aimPoint;
	}

	/// <summary>
	/// Weapons and raycast always replace the current ones. They are stored per manager only when
	/// the root has a FireTimingMonoBehaviour. Ready listeners are notified in every case.
	/// </summary>
	public void RegisterWeaponManager(UnityEngine.GameObject weaponManagerObject) {
		UnityEngine.GameObject root = weaponManagerObject;
		this.weapons = new List<BaseWeapon>(root.GetComponentsInChildren<BaseWeapon>());
		this.weaponRaycast = root.GetComponentInChildren<WeaponRaycast>();
		Simulation.FireTimingMonoBehaviour fireTiming = root.GetComponent<Simulation.FireTimingMonoBehaviour>();
		if (fireTiming != null) {
			this.activeManager = fireTiming.weaponManager;
			// Registering the same manager again overwrites its entries instead of adding new
			// ones.
			this.managerObjects[this.activeManager] = root;
			this.managerWeapons[this.activeManager] = this.weapons;
			this.managerRaycasts[this.activeManager] = this.weaponRaycast;
		}
		this.onReady.Invoke();
	}

	/// <summary>
	/// Clears only the current raycast; the stored per-manager raycast returns when Tick switches
	/// managers.
	/// </summary>
	public void ClearTargetRaycast(UnityEngine.GameObject weaponManagerObject) {
		this.weaponRaycast = null;
	}

	public void AddStateListener(CrosshairViewBase listener) {
		this.stateListeners.Add(listener);
	}

	public void RemoveStateListener(CrosshairViewBase listener) {
		this.stateListeners.Remove(listener);
	}

	/// <summary>
	/// The current manager is kept while its object is active in the hierarchy. Otherwise the first
	/// entry in dictionary order with an active object takes over. If none is active, the old
	/// selection stays.
	/// </summary>
	public void Tick(float deltaTime) {
		if (this.managerObjects != null && this.activeManager != null) {
			bool needsSwitch = true;
			UnityEngine.GameObject activeObject;
			if (this.activeManager != null && this.managerObjects.TryGetValue(this.activeManager, out activeObject) && activeObject != null && activeObject.activeInHierarchy) {
				needsSwitch = false;
			}
			if (needsSwitch) {
				foreach (KeyValuePair<IGameStateController, UnityEngine.GameObject> entry in new List<KeyValuePair<IGameStateController, UnityEngine.GameObject>>(this.managerObjects)) {
					// A manager whose root was destroyed is dropped before its object is read.
					if (entry.Value == null) {
						this.managerObjects.Remove(entry.Key);
						this.managerWeapons.Remove(entry.Key);
						this.managerRaycasts.Remove(entry.Key);
					}
					else if (entry.Value.activeInHierarchy) {
						this.activeManager = entry.Key;
						this.weapons = this.managerWeapons[this.activeManager];
						this.weaponRaycast = this.managerRaycasts[this.activeManager];
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Every listener gets all three values in this order. Pause listeners hear only when notify is
	/// true, and they receive state.
	/// </summary>
	public void UpdateStateListeners(float heatLevel, bool notify, bool state) {
		for (int i = 0; i < this.stateListeners.Count; i++) {
			CrosshairViewBase listener = this.stateListeners[i];
			listener.gnq(heatLevel);
			listener.gnr(notify);
			listener.gnt(state);
		}
		if (notify) {
			this.onPause.Invoke(state);
		}
	}

	/// <summary>
	/// True only when the raycast hit a rigidbody in range of every weapon and the owning player's
	/// slot passes IsLocalPlayer. The body's transform must have a parent.
	/// </summary>
	public bool CanFireAtTarget() {
		if (this.weaponRaycast != null && this.weaponRaycast.hitSomething) {
			UnityEngine.Rigidbody targetBody = this.weaponRaycast.targetRigidbody;
			bool hasBody = targetBody != null;
			if (hasBody && !this.IsTargetOutOfRange()) {
				int playerId = this.Resolver.GetMachineIndex(TargetType.Player, targetBody.transform.parent.gameObject);
				int slot = this.PlayerIds.GetSlot(TargetType.Player, playerId);
				return !this.StateChecker.IsLocalPlayer(TargetType.Player, slot);
			}
		}
		return false;
	}

	/// <summary>
	/// Destroyed weapons are dropped while scanning, and i-- keeps the next element from being
	/// skipped. Squared distances are compared: a range of 100 is exceeded past a squared distance
	/// of 10000. One weapon out of reach is enough.
	/// </summary>
	private bool IsTargetOutOfRange() {
		for (int i = 0; i < this.weapons.Count; i++) {
			BaseWeapon weapon = this.weapons[i];
			if (weapon == null) {
				this.weapons.RemoveAt(i--);
			}
			else if ((this.weaponRaycast.targetPoint - weapon.transform.position).sqrMagnitude > weapon.WeaponStats.ProjectileRange * weapon.WeaponStats.ProjectileRange) {
				return true;
			}
		}
		return false;
	}

	private void OnFrameworkPhaseChanged(FrameworkPhase phase, float progress) {
		this.frameworkReady = phase == FrameworkPhase.Ready;
	}

	/// <summary>
	/// Refreshes the active manager first. Only the first weapon decides the group; an empty list
	/// or an unknown type gives Laser.
	/// </summary>
	public WeaponGroupType GetWeaponGroup() {
		this.Tick(UnityEngine.Time.deltaTime);
		if (this.weapons.Count == 0) {
			return WeaponGroupType.Laser;
		}
		if (this.weapons[0] is InstantProjectileWeapon) {
			return WeaponGroupType.Laser;
		}
		if (this.weapons[0] is PlasmaCannon) {
			return WeaponGroupType.Plasma;
		}
		if (this.weapons[0] is RailGun) {
			return WeaponGroupType.Rail;
		}
		if (this.weapons[0] is Simulation.NanoBeam) {
			return WeaponGroupType.NanoBeam;
		}
		if (this.weapons[0] is Simulation.AeroflakCannon) {
			return WeaponGroupType.Aeroflak;
		}
		if (this.weapons[0] is Simulation.RocketLauncher) {
			return WeaponGroupType.Rocket;
		}
		return WeaponGroupType.Laser;
	}

	/// <summary>
	/// These read activeManager without a null check, so a manager must already be registered.
	/// </summary>
	public float GetHeatLevel() {
		return this.activeManager.GetTimeElapsed();
	}

	public int GetWeaponLevel() {
		return this.activeManager.GetMaxScore();
	}

	public int GetWeaponCount() {
		return this.weapons.Count;
	}

	public bool IsCharging() {
		return this.activeManager.GetTimeElapsed() > 0f;
	}

	public bool IsFrameworkReady() {
		return this.frameworkReady;
	}

	public int GetSlotIndex() {
		return this.activeManager.GetRoundIndex();
	}
}
