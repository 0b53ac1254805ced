/*
 * A rocket that SetProjectileParamaters configures and that then moves on each physics step. It
 * flies at constant speed, or steers toward a random entry of a live lock target under capped
 * angular acceleration and speed. Each step casts from the previous position to the new one. A
 * hit, which reports damage through the launcher when allowed, or passing max range hides the
 * visuals and starts a countdown, and the object deactivates itself when the countdown ends.
 * OnEnable restores the children and the trail time for reuse.
 */
using UnityEngine;
using Simulation;

namespace Simulation
{
	public sealed class RocketLauncherProjectile : MonoBehaviour
	{
		/// <summary>
		/// Seconds, counted down in fixed steps, between hiding the visuals and deactivating the
		/// whole object.
		/// </summary>
		const float	DISABLE_DELAY = 20f;
		/// <summary>
		/// Serves two roles: the gain that turns the aim error into a desired angular velocity, and
		/// the remaining countdown at or below which the trail is cleared.
		/// </summary>
		const float	RESPONSIVITY = 10f;
	
		Transform		T;

		RocketLauncherController				_rocketLauncher;
		Vector3			_initialPosition;

		float			_initTime;
		float			_speed;
		float			_maxRange;
		bool			_reportDamage;
		/// <summary>
		/// Created once and reused for every cast.
		/// </summary>
		BeamCast.CastRequest	        _raycastRay = new BeamCast.CastRequest();
		BeamCast.CastResult	        _hitResult = new BeamCast.CastResult();
		BeamCast.CastContext	_raycastParamaters;
	
		GameRules			_livePlayersContainer;
		bool			_hasFired;

		Vector3			_machineVelocity;

		GameObject[]	_children;
		TrailRenderer	_trailRenderer;
		float			_aliveTime;
		float			_disableCountdown;
		float			_trailTime = 1f;

		bool			_hasAcquiredLock;
		int				_targetMachineId;
		int				_targetPlayerId;
		Vector3			_angularVelocity = Vector3.zero;
		float			_maxRotationSpeedRad;
		float			_maxRotationAccelRad;
		Vector3			_lastPosition;

		Transform		_targetTransform;

		void	Awake()
		{
			T = transform;

			Transform[]	allTransforms = GetComponentsInChildren<Transform>();
			// Collects every descendant GameObject except the root. When the root's entry turns
			// up, j steps back and delta skips it. Example: transforms [root, a, b] give length 2,
			// and j=0 meets root, so the pass repeats with delta 1 and takes a, then b.
			_children = new GameObject[allTransforms.Length - 1];
			int	delta = 0;

			for (int j = 0; j < _children.Length; ++j)
			{
				GameObject	go = allTransforms[j + delta].gameObject;
				
				if (go == gameObject)
				{
					--j;
					++delta;
				}
				else
					_children[j] = go;
			}

			_trailRenderer = GetComponentInChildren<TrailRenderer>();
			if (_trailRenderer != null)
			{
				_trailTime = _trailRenderer.time;
				// Under the root, the trail stays visible when DisableProjectile deactivates the
				// other children, which could include its former parent.
				_trailRenderer.transform.parent = T;
			}
		}

		void	OnEnable()
		{
			for (int j = 0; j < _children.Length; ++j)
			{
				_children[j].SetActive(true);
			}

			if (_trailRenderer != null)
			{
				_trailRenderer.time = _trailTime;
			}

			_aliveTime = 0;
		}

		void	DisableProjectile()
		{
			for (int j = 0; j < _children.Length; ++j)
			{
				GameObject	go = _children[j];
				if (_trailRenderer == null || go != _trailRenderer.gameObject)
					go.SetActive(false);
			}

			_disableCountdown = DISABLE_DELAY;

			// The trail is shortened to the time the rocket has lived. For example, 0.3 s alive
			// with a 1 s trail sets time to 0.3.
			if (_aliveTime < _trailTime && _trailRenderer != null)
			{
				_trailRenderer.time = _aliveTime;
			}
		}

		bool	CheckIfDisabled()
		{
			// Returns true for the whole countdown, so FixedUpdate stops moving and casting. At 20
			// s the trail is kept for the first 10 s, then set to -1. The countdown ends at or
			// below zero, so a re-enabled rocket is not treated as disabled.
			if (_disableCountdown > 0)
			{
				_disableCountdown -= Time.fixedDeltaTime;
				if (_disableCountdown <= 0)
				{
					gameObject.SetActive(false);
				}
				else if (_disableCountdown <= RESPONSIVITY && _trailRenderer != null)
				{
					_trailRenderer.time = -1;
				}
			
				return true;
			}

			return false;
		}

		/// <summary>
		/// Must run before the first FixedUpdate after enabling. It stores speed, range and start
		/// time, converts the turn limits from degrees to radians, reads the shooter's rigidbody
		/// velocity via the id mapped through mapV, and builds the cast context.
		/// </summary>
		internal void	SetProjectileParamaters(RocketLauncherController rocketLauncher, Vector3 initialPosition, Vector3 fireDir, float initialSpeed,
			float maxRange, int machineId, bool isTitan, bool onlyDamageAll, string shootingPlayerId,
			ArenaLayout livePlayers, GameplayRules rulesets, TargetLookupTable mapV,
			FactoryRegistry toDonnybrook, IRigidbodyProvider lifetimeEvent,
			GameRules livePlayersContainer, IPlayerStateProvider machineCluster,
			bool useLock, int lockPlayerId, float maxRotationSpeedDeg, float maxRotationAccelDeg)
		{
			_rocketLauncher = rocketLauncher;
			_initialPosition = initialPosition;
			_angularVelocity = Vector3.zero;
			_maxRotationAccelRad = maxRotationAccelDeg * Mathf.Deg2Rad;
			_maxRotationSpeedRad = maxRotationSpeedDeg * Mathf.Deg2Rad;

			int machineAsBoltEntityId = mapV.GetValue(TargetType.Player, machineId);
			_machineVelocity = lifetimeEvent.GetRigidbody(TargetType.Player, machineAsBoltEntityId).velocity;
			_speed = initialSpeed;
			_maxRange = maxRange;
			_initTime = Time.time;
			T.position = _initialPosition;
		
			// Damage is reported for the local player's rocket, or when onlyDamageAll is set.
			_reportDamage = rulesets.IsLocalPlayer(TargetType.Player, machineId) || onlyDamageAll;

			bool isLockPlayerDead = livePlayersContainer.IsTargetDisabled(TargetType.Player, lockPlayerId);

			// The lock is kept only if requested and the target is not disabled.
			_hasAcquiredLock = useLock && !isLockPlayerDead;

			if (_hasAcquiredLock)
			{
				_targetPlayerId = lockPlayerId;
				_targetMachineId = mapV.GetValue(TargetType.Player, _targetPlayerId);

				MovementState	targetMachine = machineCluster.GetMovementState(TargetType.Player, _targetMachineId);
				var hardpoints = targetMachine.GetTargetEntries();

				// The int overload of Random.Range excludes the upper bound, so any entry can be
				// chosen.
				int random = Random.Range(0, hardpoints.Count);
				_targetTransform = hardpoints[random].owner.transform;
			}
		
			Vector3	cross = Vector3.Cross(fireDir, T.right);
			// The up vector comes from the current right axis, so the roll follows the existing
			// orientation.
			T.rotation = Quaternion.LookRotation(fireDir, cross);

			_raycastParamaters = new BeamCast.CastContext()
			{
				rootContainer = livePlayers,
				teamsContainer = rulesets,
				machinesContainer = mapV,
				machineManager = toDonnybrook,
				machineLayer = isTitan ? BeamCast.MachineFocusedLayer : BeamCast.MachineUnfocusedLayer,
				ownerPlayerId = machineId,
				ignoreHintCollider = onlyDamageAll
			};

			_livePlayersContainer = livePlayersContainer;

			_hasFired = false;
		}

		void	FixedUpdate()
		{
			_aliveTime += Time.fixedDeltaTime;
			float	fireTime  = Time.time - _initTime;

			if (!_hasFired)
			{
				// On the first step, the start point moves by the shooter's velocity times the
				// time since setup. For example, 10 m/s over 0.05 s adds 0.5 m.
				_hasFired = true;
				_initialPosition += fireTime * _machineVelocity;
				_lastPosition = _initialPosition;
				T.position = _initialPosition;
			}

			if (!CheckIfDisabled())
			{
				Vector3	newPosition = CurrentPosition(Time.fixedDeltaTime, fireTime);
				T.position = newPosition;
				CheckForCollison(fireTime, _lastPosition, newPosition);
				_lastPosition = newPosition;
			}
		}

		Vector3	CurrentPosition(float dt, float fireTime)
		{
			if (_hasAcquiredLock)
			{
				// Once the target is gone, the lock is dropped for good and the rocket flies
				// straight.
				bool isPlayerAlive = _livePlayersContainer.Exists(TargetType.Player, _targetPlayerId);

				// turning
				if (isPlayerAlive)
				{
					Vector3	targetPosition = _targetTransform.position;

					Vector3	directionToTarget = (targetPosition - T.position).normalized;
					// The axis length is the sine of the angle to the target. A 30° offset gives
					// 0.5, which times 10 is a desired 5 rad/s.
					Vector3	rotationMagnitudes = Vector3.Cross(T.forward, directionToTarget);

					Vector3	torqueToApply = rotationMagnitudes * RESPONSIVITY;

					// limiting acceleration
					Vector3	angularAcceleration = (torqueToApply - _angularVelocity) / dt;

					// The cap applies only when speeding up. With dt 0.02 and a 45°/s² limit
					// (0.785 rad/s²), the gain is held to about 0.0157 rad/s per step.
					if (torqueToApply.sqrMagnitude > _angularVelocity.sqrMagnitude && 
						angularAcceleration.sqrMagnitude > _maxRotationAccelRad * _maxRotationAccelRad)
					{
						angularAcceleration = angularAcceleration.normalized * _maxRotationAccelRad;
					}

					_angularVelocity += angularAcceleration * dt;
				
					// limiting speed
					Vector3	rotationDir = _angularVelocity.normalized;
					if (_angularVelocity.sqrMagnitude > _maxRotationSpeedRad * _maxRotationSpeedRad)
					{
						_angularVelocity = rotationDir * _maxRotationSpeedRad;
					}

					// Rotate takes degrees about a world axis, hence the Rad2Deg.
					T.Rotate(rotationDir, _angularVelocity.magnitude * dt * Mathf.Rad2Deg, Space.World);
				}
				else
				{
					_hasAcquiredLock = false;
				}
			}

			// moving
			Vector3	nextPosition = T.forward * _speed * dt;
			return T.position + nextPosition;
		}


		void	CheckForCollison(float time, Vector3 from, Vector3 to)
		{
			// Range is measured as speed times time since setup, not path length, so a turning
			// rocket ends when a straight one would. For example, speed 100 and range 500 end it
			// after 5 s.
			float	distance = time * _speed;

			if (distance > _maxRange)
			{
				DisableProjectile();
				return;
			}

			bool	hasDetected = CheckForImpact(from, to);

			if (hasDetected)
			{
				DisableProjectile();
			}
		}

		bool	CheckForImpact(Vector3 from, Vector3 to)
		{
			Vector3	direction;
			float	length;
			CreateRay(from, to, out direction, out length);

			// Preset so the result holds defined values before DoRayCast runs.
			_hitResult.HitPoint = from;
			_hitResult.HitNormal = -direction;

			bool	hasHit = BeamCast.DoRayCast(ref _raycastRay, ref _raycastRay, ref _raycastParamaters, ref _hitResult);

			if (hasHit)
			{
				if (_reportDamage)
				{
					// The damage scan runs from the launch point to the hit point, only for
					// rockets allowed to report damage.
					_rocketLauncher.ScanTargets(_initialPosition, _hitResult.HitPoint, _hitResult.HitNormal);
				}

				return true;
			}

			return false;
		}

		void	CreateRay(Vector3 from, Vector3 to, out Vector3 direction, out float length)
		{
			// The cast covers exactly this step's segment.
			direction = to - from;
			length = direction.magnitude;
			direction = direction / length;

			_raycastRay.Origin = from;
			_raycastRay.Direction = direction;
			_raycastRay.Range = length;
		}
	}
}
