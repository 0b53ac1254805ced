/*
 * Drives a continuous nano beam that damages armour and heals through fusion-shield hits. Each
 * UpdateBeam call casts the beam and adds the time the beam rests on each cube to per-target
 * records. On start, on stop, or once more than 0.1 of time has passed, it either dispatches hits
 * to the beam-hit listeners or sends a beam update to the update listeners. A dispatch turns the
 * accumulated time into damage through the damage calculator and into heal through BeamHitService.
 * Auto-aim picks the best-scoring enemy rigidbody. Overclocker levels rescale damage, heal and
 * range from the stored base values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class NanoBeamController : ActionContext
{
	/// <summary>
	/// Minimum value _timeSinceDispatch must exceed before a mid-beam dispatch; UpdateBeam tests it
	/// with a strict greater-than.
	/// </summary>
	readonly float _hitDispatchInterval = 0.1f;

	BeamHitService _beamHitService;

	Simulation.NanoBeamGfxController _gfx;
	Simulation.BeamEffects _beamEffects;

	/// <summary>
	/// Shared across instances, so Setup gives each controller's _targetSearchCounter a different
	/// start value and their full target searches fall on different calls.
	/// </summary>
	static int _instanceCount;
	int _targetSearchCounter;

	float _timeSinceDispatch;
	float _deltaTime;

	bool _hasAutoTarget;
	Vector3 _autoTargetPosition;
	Rigidbody _autoTargetRigidbody;

	/// <summary>
	/// For each target type and target id, holds the beam time accumulated on each cube of that
	/// target; DispatchHits drains it.
	/// </summary>
	readonly Dictionary<TargetType, Dictionary<int, BeamTargetRecord>> _armorHitData = new Dictionary<TargetType, Dictionary<int, BeamTargetRecord>>(new TargetTypeComparer());
	readonly Dictionary<TargetType, Dictionary<int, BeamTargetRecord>> _fusionShieldHitData = new Dictionary<TargetType, Dictionary<int, BeamTargetRecord>>(new TargetTypeComparer());

	/// <summary>
	/// Reused by every dispatch: DispatchHits clears it first, then it is refilled with per-type
	/// lists of armour hits.
	/// </summary>
	Dictionary<TargetType, List<BeamHit>> _disabledHitDataList = new Dictionary<TargetType, List<BeamHit>>(new TargetTypeComparer());

	Dictionary<CubeEntity, int> _healToDistribute = new Dictionary<CubeEntity, int>();
	Dictionary<CubeEntity, int> _damageToDistribute = new Dictionary<CubeEntity, int>();

	int _damage;
	int _heal;
	float _range;

	int _baseDamage;
	int _baseHeal;
	float _baseRange;

	readonly BeamHitData _lastHit = new BeamHitData();
	Vector3 _aimDirection = Vector3.forward;
	readonly BeamUpdateData _beamUpdate = new BeamUpdateData();

	/// <summary>
	/// One reusable payload per dispatched target type, keyed 0 for Player, 2 for TeamBase and 4
	/// for FusionTower, as DispatchHits reads them.
	/// </summary>
	readonly Dictionary<uint, PositionedSpawnData> _hitDispatchData = new Dictionary<uint, PositionedSpawnData>
	{
		{ 0u, new PositionedSpawnData() },
		{ 2u, new PositionedSpawnData() },
		{ 4u, new PositionedSpawnData() }
	};

	/// <summary>
	/// The empty delegates let both events be invoked without a null check when no listener is
	/// attached.
	/// </summary>
	Action<PositionedSpawnData, TargetType> _beamHit = delegate { };
	Action<BeamUpdateData> _beamUpdated = delegate { };

	bool _isFiring;

	internal NanoBeamController(BeamHitService beamHitService, Simulation.NanoBeam nanoBeam) : base(nanoBeam)
	{
		HitEffects = nanoBeam.hitEffects;
		_beamHitService = beamHitService;
		Construct(nanoBeam);
	}

	/// <summary>
	/// Synchronized locks on this instance, so concurrent add and remove calls cannot lose a
	/// subscription.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddBeamHitListener(Action<PositionedSpawnData, TargetType> listener)
	{
		_beamHit += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveBeamHitListener(Action<PositionedSpawnData, TargetType> listener)
	{
		_beamHit -= listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddBeamUpdateListener(Action<BeamUpdateData> listener)
	{
		_beamUpdated += listener;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveBeamUpdateListener(Action<BeamUpdateData> listener)
	{
		_beamUpdated -= listener;
	}

	internal bool IsFiring()
	{
		return _isFiring;
	}

	private void SetFiring(bool value)
	{
		_isFiring = value;
	}

	/// <summary>
	/// Runs from the constructor after the base constructor, so weaponStats is available here. The
	/// base values stored here are what overclocking scales from.
	/// </summary>
	private void Construct(Simulation.NanoBeam owner)
	{
		_beamEffects = owner.beamEffects;
		_baseDamage = _damage = owner.beamStats.damagePerSecond;
		_baseHeal = _heal = owner.beamStats.healPerSecond;
		_baseRange = _range = weaponStats.ProjectileRange;
	}

	internal void Setup(Simulation.NanoBeam owner)
	{
		InitialiseWeapon(owner);
		CreateBeamEffect();
		CreateImpactEffects();
		CreateMuzzleFlashEffects();

		// Example: a controller starting at 0 searches once its counter passes 15, while one
		// starting at 16 searches on its first AcquireTarget call.
		_targetSearchCounter = _instanceCount++;
	}

	internal override void ApplyOverclockerLevel(OverclockerLevelData ocLevelData)
	{
		// Scales from the base values rather than the current ones, so repeated levels don't
		// compound. Example: base damage 40 at power 1.25 gives 50, and base 33 gives floor(41.25)
		// = 41.
		_damage = Mathf.FloorToInt(ocLevelData.nanoDamagePower * _baseDamage);
		_heal = Mathf.FloorToInt(ocLevelData.nanoHealPower * _baseHeal);

		_range = ocLevelData.nanoRange * _baseRange;

		// The graphics controller and the aim controller may not exist yet; when they do, their
		// range is kept in step.
		if (_gfx != null)
			_gfx.MaxRange = _range;

		if (aimController != null)
			aimController.range = _range;
	}

	internal override void OnActivated()
	{
		// Only the local instance subscribes to beam input, and OnDeactivated removes the same
		// listener under the same check.
		if (IsLocal)
		{
			base.OnActivated();
			beamInput.AddImpactListener(OnReceivedInput);
		}
	}

	private void OnReceivedInput(NanoBeamController nano, BeamState state, Vector3 target)
	{
		// The listener receives input for every nano beam, so input meant for another controller
		// is ignored. A state that is not stopped sets the auto target. The graphics are then
		// drawn out to the distance from the muzzle to that target.
		if (this == nano)
		{
			nano.SetAutoTarget(!state.stopped, target);
			var maxHitDistance = Vector3.Distance(GetMuzzlePosition(), target);
			UpdateGfx(ref state, Vector3.up, maxHitDistance, null);
		}
	}

	/// <summary>
	/// Creates a pooled effect under the muzzle flash location and resets its local transform so it
	/// sits exactly at the muzzle. It returns the effect inactive, for the graphics controller to
	/// toggle.
	/// </summary>
	private GameObject BeamEffect(GameObject effect)
	{
		GameObject obj = GameObjectPool.CreateGameObjectFromPrefab(effect);

		obj.transform.parent = weaponEffects.MuzzleFlashLocation;

		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;

		obj.SetActive(false);

		return obj;
	}

	private void CreateBeamEffect()
	{
		GameObject obj;

		// Enemy controllers use the _E prefab variants in each of these effect methods.
		if (IsEnemy)
			obj = _beamEffects.BeamPrefab_E;
		else
			obj = _beamEffects.BeamPrefab;

		var prefab = GameObjectPool.CreateGameObjectFromPrefab(obj);
		prefab.transform.parent = weaponEffects.MuzzleFlashLocation;
		prefab.transform.localPosition = Vector3.zero;
		prefab.transform.localRotation = Quaternion.identity;
		prefab.transform.localScale = Vector3.one;

		// The beam prefab must carry a NanoBeamGfxController. CreateImpactEffects and
		// CreateMuzzleFlashEffects write into it, so this method has to run before them in Setup.
		_gfx = prefab.GetComponent<Simulation.NanoBeamGfxController>();

		_gfx.Effects = _beamEffects;
		_gfx.MaxRange = _range;
	}

	private void CreateImpactEffects()
	{
		GameObject obj;
		if (IsEnemy)
			obj = _beamEffects.SuccessfulImpactPrefab_E;
		else
			obj = _beamEffects.SuccessfulImpactPrefab;

		var prefab = BeamEffect(obj);

		_gfx.AttackingEffect = prefab;

		//heal
		if (IsEnemy)
			obj = _beamEffects.SuccessfulHealPrefab_E;
		else
			obj = _beamEffects.SuccessfulHealPrefab;
		prefab = BeamEffect(obj);
		_gfx.HealingEffect = prefab;

		//hit self
		prefab = BeamEffect(_beamEffects.HitSelf);
		_gfx.HitSelfEffect = prefab;

		//hit dust
		prefab = BeamEffect(_beamEffects.ImpactDust);
		_gfx.DustImpactEffect = prefab;

		if (IsEnemy)
			obj = HitEffects.protoniumHitPrefab_E;
		else
			obj = HitEffects.protoniumHitPrefab;

		prefab = BeamEffect(obj);
		_gfx.ProtoniumEffect = prefab;

		if (IsEnemy)
			obj = HitEffects.fusionShieldHitPrefab_E;
		else
			obj = HitEffects.fusionShieldHitPrefab;

		prefab = BeamEffect(obj);
		_gfx.FusionShieldEffect = prefab;
	}

	private void CreateMuzzleFlashEffects()
	{
		GameObject obj;
		if (IsEnemy)
			obj = _beamEffects.MuzzleFlashPrefab_E;
		else
			obj = _beamEffects.MuzzleFlashPrefab;

		var prefab = BeamEffect(obj);
		_gfx.MuzzleFlash = prefab;

		if (IsEnemy)
			obj = _beamEffects.MuzzleFlashAttackPrefab_E;
		else
			obj = _beamEffects.MuzzleFlashAttackPrefab;

		prefab = BeamEffect(obj);
		_gfx.MuzzleFlashAttack = prefab;
	}

	private void SetAutoTarget(bool hasTarget, Vector3 targetPosition)
	{
		_hasAutoTarget = hasTarget;
		_autoTargetPosition = targetPosition;
	}

	internal override void UpdateFiring()
	{
		// While auto-targeting, the target is set only when the fire state is Idle, and the weapon
		// then fires at it. Without an auto target, the base handling runs instead.
		if (_hasAutoTarget)
		{
			if (fireState == FireState.Idle)
				SetTarget(_autoTargetPosition);

			FireAtTarget();
		}
		else
			base.UpdateFiring();
	}

	/// <summary>
	/// Runs a full search only when the counter exceeds 15 or forceSearch is set. Otherwise it
	/// increments the counter and keeps the earlier choice, so the return value reflects the last
	/// search.
	/// </summary>
	private bool AcquireTarget(bool forceSearch)
	{
		if (_targetSearchCounter > 15 || forceSearch)
		{
			var pos = GetMuzzlePosition();

			IList<int> multiTargets = GetGameplayRules().GetEnemyPlayerIds(TargetType.Player);

			float minimumDistance = float.PositiveInfinity;
			_autoTargetRigidbody = null;
			for (int i = 0; i < multiTargets.Count; i++)
			{
				var targetId = multiTargets[i];
				// A candidate must not be this player and must exist in the shield registry. It
				// must also be a valid beam target with a rigidbody inside _range. The range test
				// compares squared values.
				if (targetId != PlayerId && GetShieldRegistry().Exists(TargetType.Player, targetId))
				{
					int machineId = GetMachineLookup().GetValue(TargetType.Player, targetId);
					if (_beamHitService.IsValidTarget(TargetType.Player, machineId))
					{
						var rb = GetRigidbodyProvider().GetRigidbody(TargetType.Player, machineId);
						if (rb != null)
						{
							var towTargetCenter = rb.worldCenterOfMass;
							var beamTargetVector = towTargetCenter - pos;
							var distanceSquared = beamTargetVector.sqrMagnitude;
							var canHit = distanceSquared < _range * _range;
							if (canHit)
							{
								int localMachineId = GetMachineLookup().GetValue(TargetType.Player, GetGameplayRules().GetLocalPlayerId());
								var towMainTargetCenter = GetRigidbodyProvider().GetRigidbody(TargetType.Player, localMachineId).worldCenterOfMass;

								// The aim direction runs from the camera to the local player's
								// machine centre of mass, not along the muzzle.
								_aimDirection = (towMainTargetCenter - cameraTransform.position).normalized;
								beamTargetVector.Normalize();

								float dotCoefficient = Vector3.Dot(beamTargetVector, _aimDirection);

								// The dot product lies in [-1, 1]; adding 2 and squaring maps it
								// to [1, 9]. A target straight ahead therefore has its squared
								// distance divided by 9, and one directly behind by 1. Example:
								// ahead at 10 units scores 100/9 ≈ 11.1 and behind at 6 units
								// scores 36, so the farther target ahead wins.
								dotCoefficient += 2f;
								dotCoefficient *= dotCoefficient;

								float adjustedDistance = distanceSquared / dotCoefficient;
								if (adjustedDistance < minimumDistance)
								{
									minimumDistance = adjustedDistance;
									_autoTargetRigidbody = rb;
								}
							}
						}
					}
				}
			}

			// Only scheduled searches reset the counter; a forced search leaves this instance's
			// staggered schedule unchanged.
			if (!forceSearch)
				_targetSearchCounter = 0;
		}
		else
			_targetSearchCounter++;

		return _autoTargetRigidbody != null;
	}

	internal void OnIdle()
	{
	}

	/// <summary>
	/// Converts accumulated beam time into damage and heal, then raises one beam-hit event per
	/// target type that has hits. The heal list is attached to every event. Returns whether any
	/// event was raised, and UpdateBeam uses that to decide whether to send a plain beam update
	/// instead.
	/// </summary>
	private bool DispatchHits(bool beamStopped)
	{
		bool dealtDamage = false;
		_disabledHitDataList.Clear();
		List<BeamHit> fusionHitDataList = null;

		CollectArmorHits(ref _disabledHitDataList);
		CollectFusionShieldHits(ref fusionHitDataList);

		List<BeamHit> hitDataList = null;

		// && binds tighter than ||, so the Player event fires when Player armour hits exist or
		// when a heal list was created.
		if (_disabledHitDataList.TryGetValue(TargetType.Player, out hitDataList) && hitDataList.Count > 0 || fusionHitDataList != null)
		{
			// Every payload is built from _lastHit, the most recent recorded hit, whichever target
			// the accumulated damage came from.
			_hitDispatchData[0u].Initialize(_lastHit.aimOrigin, _lastHit.hitPoint, _lastHit.hitCube.GridPosition, _lastHit.cubeIndex, _lastHit.isFusionHit, beamStopped, _lastHit.hitOffset, MachineId, GetWeaponType(), hitDataList, fusionHitDataList, _lastHit.damageRatio);
			_beamHit(_hitDispatchData[0u], TargetType.Player);
			dealtDamage = true;
		}

		if (_disabledHitDataList.TryGetValue(TargetType.TeamBase, out hitDataList) && hitDataList.Count > 0)
		{
			_hitDispatchData[2u].Initialize(_lastHit.aimOrigin, _lastHit.hitPoint, _lastHit.hitCube.GridPosition, _lastHit.cubeIndex, _lastHit.isFusionHit, beamStopped, _lastHit.hitOffset, MachineId, GetWeaponType(), hitDataList, fusionHitDataList, _lastHit.damageRatio);
			_beamHit(_hitDispatchData[2u], TargetType.TeamBase);
			dealtDamage = true;
		}

		if (_disabledHitDataList.TryGetValue(TargetType.FusionTower, out hitDataList) && hitDataList.Count > 0)
		{
			_hitDispatchData[4u].Initialize(_lastHit.aimOrigin, _lastHit.hitPoint, _lastHit.hitCube.GridPosition, _lastHit.cubeIndex, _lastHit.isFusionHit, beamStopped, _lastHit.hitOffset, MachineId, GetWeaponType(), hitDataList, fusionHitDataList, _lastHit.damageRatio);
			_beamHit(_hitDispatchData[4u], TargetType.FusionTower);
			dealtDamage = true;
		}

		return dealtDamage;
	}

	private void CollectArmorHits(ref Dictionary<TargetType, List<BeamHit>> disabledHitDataList)
	{
		var enumerator = _armorHitData.GetEnumerator();
		while (enumerator.MoveNext())
		{
			var kvp = enumerator.Current;
			ExploreHitDataForArmorDamage(kvp.Value, kvp.Key, ref disabledHitDataList);
		}
	}

	private void CollectFusionShieldHits(ref List<BeamHit> fusionHitDataList)
	{
		var enumerator = _fusionShieldHitData.GetEnumerator();
		while (enumerator.MoveNext())
		{
			var kvp = enumerator.Current;
			ExploreHitDataForFusionShieldDamage(kvp.Value, ref fusionHitDataList);
		}
	}

	/// <summary>
	/// Handles each recorded target that is still in the machine lookup and is not disabled. It
	/// turns the beam time accumulated per cube into integer damage and passes that to the damage
	/// calculator, which fills _damageToDistribute.
	/// </summary>
	private void ExploreHitDataForArmorDamage(Dictionary<int, BeamTargetRecord> armorLookup, TargetType targetType, ref Dictionary<TargetType, List<BeamHit>> disabledHitDataList)
	{
		var keys = armorLookup.Keys.GetEnumerator();
		while (keys.MoveNext())
		{
			int armorKey = keys.Current;

			// Targets skipped here keep their accumulated time, since the clear further down is
			// never reached for them.
			if (!GetMachineLookup().HasSlot(targetType, armorKey))
				continue;

			int machineIndex = GetMachineLookup().GetSlot(targetType, armorKey);

			if (GetShieldRegistry().IsTargetDisabled(targetType, machineIndex))
				continue;

			_damageToDistribute.Clear();
			var damageByCube = armorLookup[armorKey].damageByCube;
			var hitInfo = armorLookup[armorKey].hitInfo;
			var enumerator = damageByCube.GetEnumerator();

			while (enumerator.MoveNext())
			{
				var kvp2 = enumerator.Current;

				float totalDamageInPartition = kvp2.Value;

				// Damage per second times accumulated time is truncated, then scaled by
				// DamageMultiplier and truncated again. Example: _damage 100 over 0.12 gives 12,
				// and a multiplier of 1.5 gives 18.
				var intDamage = (int)(_damage * totalDamageInPartition);

				GetDamageCalculator().DealDamage(kvp2.Key,
					(int)(DamageMultiplier * intDamage),
					weaponStats.DamageRatioPassedToChasis,
					weaponStats.DamageRatioConducted,
					weaponStats.ProtoniumDamageScale,
					hitInfo,
					ref _damageToDistribute,
					targetType);
			}
			// Clearing the per-cube time means each dispatch covers only the time since the
			// previous one.
			damageByCube.Clear();

			// Makes a new list for each target with damage to distribute and stores it under that
			// target's type. CollectHits then fills it for DispatchHits to send.
			if (_damageToDistribute.Count > 0)
			{
				var disabledHitDataToDispatch = new List<BeamHit>(_damageToDistribute.Count);
				disabledHitDataList[targetType] = disabledHitDataToDispatch;

				var newList = disabledHitDataToDispatch;

				GetDamageCalculator().CollectHits(armorKey,
					_damageToDistribute,
					ref newList,
					targetType,
					hitInfo);
			}
		}
	}

	/// <summary>
	/// Follows the armour pass for fusion-shield hits, but always looks keys up as Player targets
	/// and turns accumulated time into heal through BeamHitService.
	/// </summary>
	private void ExploreHitDataForFusionShieldDamage(Dictionary<int, BeamTargetRecord> shieldLookup, ref List<BeamHit> fusionHitDataList)
	{
		var keys = shieldLookup.Keys.GetEnumerator();
		while (keys.MoveNext())
		{
			int shieldKey = keys.Current;

			if (!GetMachineLookup().HasSlot(TargetType.Player, shieldKey))
				continue;

			float healRatio = healBoost;

			int machineIndex = GetMachineLookup().GetSlot(TargetType.Player, shieldKey);

			if (GetShieldRegistry().IsTargetDisabled(TargetType.Player, machineIndex))
				continue;

			// The larger of this weapon's healBoost and the target's heal multiplier is used.
			float shieldRatio = GetHealModifiers().GetHealMultiplier(machineIndex);

			if (shieldRatio > healRatio)
			{
				healRatio = shieldRatio;
			}

			_healToDistribute.Clear();

			var damageByCube = shieldLookup[shieldKey].damageByCube;
			var enumerator = damageByCube.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var kvp2 = enumerator.Current;

				float totalDamageInPartition = kvp2.Value;

				// The value is rounded up, so any positive product heals at least 1. Example:
				// _heal 50 over 0.1 at ratio 1.5 gives 7.5, which becomes 8.
				int intHeal = Mathf.CeilToInt(_heal * totalDamageInPartition * healRatio);

				_beamHitService.ApplyHeal(machineIndex, TargetType.Player, shieldKey, kvp2.Key, intHeal, ref _healToDistribute);
			}
			damageByCube.Clear();

			if (_healToDistribute.Count > 0)
			{
				// The list is created only when needed and is shared by all shield targets in one
				// dispatch. Once it is non-null, DispatchHits raises the Player event.
				if (fusionHitDataList == null)
				{
					fusionHitDataList = new List<BeamHit>(_healToDistribute.Count);
				}

				_beamHitService.DistributeHeal(shieldKey, _healToDistribute, fusionHitDataList);
			}
		}
	}

	/// <summary>
	/// The dispatch timer resets on the start frame and otherwise grows by the frame's delta time.
	/// With auto-aim, the start frame forces a fresh search and later frames track the chosen
	/// rigidbody's centre of mass. Stopping the beam or turning auto-aim off clears the auto
	/// target.
	/// </summary>
	private void UpdateFiringState(bool started, bool stopped, bool autoAim)
	{
		if (started)
		{
			_timeSinceDispatch = 0f;
			SetFiring(true);
		}
		else
			_timeSinceDispatch += _deltaTime;

		if (stopped)
			SetFiring(false);

		if (autoAim)
		{
			if (stopped)
				_hasAutoTarget = false;
			else
			{
				_hasAutoTarget = AcquireTarget(started);
				if (_autoTargetRigidbody != null)
					_autoTargetPosition = _autoTargetRigidbody.worldCenterOfMass;
			}
		}
		else
			_hasAutoTarget = false;
	}

	/// <summary>
	/// Called once per beam frame with that frame's started and stopped flags. deltaTime feeds both
	/// the dispatch timer and hit accumulation.
	/// </summary>
	internal void UpdateBeam(bool started, bool stopped, bool autoAim, float deltaTime)
	{
		_deltaTime = deltaTime;
		UpdateFiringState(started, stopped, autoAim);

		var state = new BeamState();
		state.started = started;
		state.stopped = stopped;

		var request = new BeamCast.CastRequest();
		request.Origin = GetMuzzlePosition();
		request.Direction = AimTransform.forward;
		request.Range = _range;

		var result = new BeamCast.CastResult();
		CastBeam(ref request, ref result, ref state);

		// Without a hit, the beam is drawn out to the aim controller's target point.
		float hitDistance = Vector3.Distance(result.HitPoint, request.Origin);
		if (!state.hasHit)
			hitDistance = Vector3.Distance(request.Origin, aimController.targetPoint);

		CubeEntity hitCube = null;
		CubeEventBus hitInfo = null;
		Rigidbody body = null;
		Vector3 cubeOffset = Vector3.zero;

		// Hits on this weapon's own machine are marked protected and are neither resolved nor
		// recorded.
		if (state.hitTarget && !state.isProtected)
		{
			hitInfo = GetFactoryRegistry().Resolve(result.TargetType, result.TargetId);
			hitCube = BoundsUtility.FindCube(result.HitInfo.Position, hitInfo);
			body = GetRigidbodyProvider().GetRigidbody(result.TargetType, result.TargetId);

			if (TargetRules.IsCubeTarget(result.TargetType))
			{
				cubeOffset = AimCalculator.LocalToWorld(hitCube.GridPosition, body, result.TargetType);

				// A fusion hit counts as a target only if BeamHitService accepts it, and it is not
				// reported as a surface hit.
				if (state.isFusionHit)
				{
					state.hitTarget = _beamHitService.IsValidTarget(result.TargetType, result.TargetId);
					state.hasHit = false;
				}
				else if (hitCube.electroplateCount > 0)
				{
					state.hitLiveCube = true;
				}

				// Shielded targets are neither accumulated nor drawn as hits.
				if (result.TargetShielded)
				{
					state.hitTarget = false;
					state.hasHit = false;
				}
			}

			if (state.hitTarget)
			{
				if (!state.isFusionHit)
				{
					// Records are created on the start frame too, but time is added to them only
					// on later frames.
					if (!_armorHitData.ContainsKey(result.TargetType))
						_armorHitData.Add(result.TargetType, new Dictionary<int, BeamTargetRecord>());

					var armorLookup = _armorHitData[result.TargetType];
					if (!armorLookup.ContainsKey(result.TargetId))
					{
						var record = new BeamTargetRecord();
						record.hitInfo = hitInfo;
						record.body = body;
						armorLookup.Add(result.TargetId, record);
					}

					if (!started)
						AccumulateHit(armorLookup[result.TargetId], hitCube);
				}
				else
				{
					if (!_fusionShieldHitData.ContainsKey(result.TargetType))
						_fusionShieldHitData.Add(result.TargetType, new Dictionary<int, BeamTargetRecord>());

					var shieldLookup = _fusionShieldHitData[result.TargetType];
					if (!shieldLookup.ContainsKey(result.TargetId))
					{
						var record = new BeamTargetRecord();
						record.hitInfo = hitInfo;
						record.body = body;
						shieldLookup.Add(result.TargetId, record);
					}

					if (!started)
						AccumulateHit(shieldLookup[result.TargetId], hitCube);
				}
			}

			// The snapshot is taken for every unprotected target hit, including ones rejected
			// above as shielded or invalid. DispatchHits builds its payloads from it.
			_lastHit.hitCube = hitCube;
			_lastHit.hitOffset = result.HitPoint - cubeOffset;
			_lastHit.hitPoint = result.HitPoint;
			_lastHit.aimOrigin = request.Origin;
			_lastHit.isFusionHit = state.isFusionHit;
			_lastHit.cubeIndex = GetMachineLookup().GetSlot(result.TargetType, result.TargetId);
			_lastHit.targetType = result.TargetType;
			_lastHit.damageRatio = ImpactContext.CurrentTime();
		}

		// The start frame always sends a beam update. The stop frame forces a final dispatch
		// flagged as stopped. Otherwise a dispatch happens once the timer exceeds 0.1. In the
		// dispatch cases, a beam update is sent only when no hit event was raised.
		if (started)
			SendBeamUpdate(ref state, ref result);
		else if (stopped)
		{
			if (!DispatchHits(true))
				SendBeamUpdate(ref state, ref result);
		}
		else if (_timeSinceDispatch > _hitDispatchInterval)
		{
			if (!DispatchHits(false))
				SendBeamUpdate(ref state, ref result);

			_timeSinceDispatch = 0f;
		}

		UpdateGfx(ref state, result.HitNormal, hitDistance, hitCube);
		NotifyFired(PlayerId);
	}

	private void SendBeamUpdate(ref BeamState state, ref BeamCast.CastResult result)
	{
		_beamUpdate.Set(MachineId, GetWeaponType(), result.HitPoint, state.hasHit, state.isProtected, state.isFusionHit, state.hitTarget, state.started, state.stopped, state.hitTargetType, ImpactContext.CurrentTime());
		_beamUpdated(_beamUpdate);
	}

	private void UpdateGfx(ref BeamState state, Vector3 normal, float distance, CubeEntity hitCube)
	{
		var origin = GetMuzzlePosition();
		var endPoint = origin + AimTransform.forward * distance;

		// Only an unprotected target hit counts as a target hit, and the hit cube is registered
		// only when HasTarget then reports a target.
		SetTargetHit(state.hitTarget && !state.isProtected);
		if (HasTarget())
			RegisterHitCube(hitCube);

		if (state.started)
			_gfx.StartBeam(endPoint, distance, ref state, normal);
		else if (state.stopped)
			_gfx.StopBeam();
		else
			_gfx.UpdateBeam(endPoint, distance, ref state, normal);
	}

	/// <summary>
	/// Resets the per-frame state, casts on the machine layer chosen by enemy status, and fills the
	/// state from the result. Only cube targets set hitTarget, isProtected and isFusionHit; other
	/// hits set just hasHit and the target type.
	/// </summary>
	private void CastBeam(ref BeamCast.CastRequest request, ref BeamCast.CastResult result, ref BeamState state)
	{
		state.hasHit = false;
		state.isFusionHit = false;
		state.hitTarget = false;
		state.hitTargetType = TargetType.Environment;

		var context = new BeamCast.CastContext();
		context.rootContainer = GetEntityMap();
		context.teamsContainer = GetGameplayRules();
		context.machinesContainer = GetMachineLookup();
		context.machineManager = GetFactoryRegistry();

		int castTag;
		if (IsEnemy)
			castTag = BeamCast.MachineFocusedLayer;
		else
			castTag = BeamCast.MachineUnfocusedLayer;

		context.machineLayer = castTag;
		context.ownerPlayerId = PlayerId;

		bool didHit = BeamCast.Cast(ref request, ref context, ref result);
		if (didHit)
		{
			state.hasHit = true;
			state.hitTargetType = result.TargetType;

			if (TargetRules.IsCubeTarget(result.TargetType))
			{
				state.hitTarget = true;
				state.isProtected = result.HitSelf;
				state.isFusionHit = result.isFusionHit;
			}
		}
	}

	/// <summary>
	/// Adds this frame's delta time to the cube's running total. Example: three frames of 0.02 on
	/// the same cube leave 0.06.
	/// </summary>
	private void AccumulateHit(BeamTargetRecord record, CubeEntity cube)
	{
		if (record.damageByCube.ContainsKey(cube))
			record.damageByCube[cube] += _deltaTime;
		else
			record.damageByCube.Add(cube, _deltaTime);
	}

	internal override void OnDeactivated()
	{
		if (IsLocal)
		{
			beamInput.RemoveImpactListener(OnReceivedInput);

			if (_gfx != null)
				_gfx.Deactivate();

			SetFiring(false);
			// Clearing the records drops any beam time that was accumulated but not yet
			// dispatched.
			_armorHitData.Clear();
			_fusionShieldHitData.Clear();
			_autoTargetRigidbody = null;
			_hasAutoTarget = false;

			base.OnDeactivated();
		}
	}

	/// <summary>
	/// Snapshot of the latest hit, reused across frames and read when building hit payloads.
	/// </summary>
	private sealed class BeamHitData
	{
		public Vector3 aimOrigin;
		public Vector3 hitPoint;
		public Vector3 hitOffset;
		public bool isFusionHit;
		public CubeEntity hitCube;
		public int cubeIndex;
		public TargetType targetType;
		public float damageRatio;
	}

	/// <summary>
	/// For one target, holds its resolved event bus, its rigidbody and the beam time accumulated on
	/// each of its cubes since the last dispatch.
	/// </summary>
	private sealed class BeamTargetRecord
	{
		public CubeEventBus hitInfo;
		public Rigidbody body;
		public Dictionary<CubeEntity, float> damageByCube = new Dictionary<CubeEntity, float>();
	}
}
