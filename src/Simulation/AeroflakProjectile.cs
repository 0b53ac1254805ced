using UnityEngine;
using System.Collections.Generic;

namespace Simulation
{
	/// <summary>
	/// Flies along a straight line set once per shot and recomputes its position from elapsed time
	/// each frame instead of stepping it. After a hit or after leaving range it hides its children,
	/// lets the trail fade, and then deactivates itself. OnEnable makes it reusable.
	/// </summary>
	public class AeroflakProjectile : MonoBehaviour
	{
		private const float TIME_TO_CLEAR_OWN_BLOCKS = 0.05f;
		private const float DISABLE_DELAY = 2f;

		private Transform T;

		private AeroflakCannonWeapon _aeroflakCannon;
		private Vector3 _aeroflakVelocity;
		private FactoryRegistry _machineManager;

		private Vector3 _initPos;
		private Vector3 _initVel;
		private float _initTime;
		private float _speed;
		private float _maxRange;
		private float _proximityRadius;

		bool _reportDamage;

		private BeamCast.CastContext _raycastParamaters;

		private int _ownerId;
		private int _ownerTeam;

		GameplayRules _playerTeamsContainer;
		ArenaLayout _machineRootContainer;
		TargetLookupTable _playerMachinesContainer;
		IRigidbodyProvider _rigidbodyContainer;

		private bool _hasFired;
		private Vector3 _robotVelocity;

		private HashSet<Rigidbody> _checkedMachines = new HashSet<Rigidbody>();

		BeamCast.CastRequest _raycastRay = new BeamCast.CastRequest();
		BeamCast.CastResult _hitResult = new BeamCast.CastResult();

		private GameObject[] _children;

		private TrailRenderer _trailRenderer;
		private float _trailTime = 1f;
		private float _disableCountdown;

		public AeroflakProjectile()
		{
		}

		private void Awake()
		{
			// get own transform
			T = transform;

			// get projectile children
			Transform[] transChildren = GetComponentsInChildren<Transform>();
			// GetComponentsInChildren also returns this object's own Transform, so the array has
			// one slot fewer. This assumes the own Transform appears exactly once.
			_children = new GameObject[transChildren.Length - 1];

			int skipped = 0;
			for (int ix = 0; ix < _children.Length; ix++)
			{
				GameObject go = transChildren[ix + skipped].gameObject;

				// don't keep own reference!
				if (go == gameObject)
				{
					// Stepping ix back and raising skipped retries the same slot with the next
					// transform. Later entries are read shifted by one.
					ix--;
					skipped++;
					continue;
				}

				_children[ix] = go;
			}

			_trailRenderer = GetComponentInChildren<TrailRenderer>();
			if (_trailRenderer != null)
			{
				// The configured trail time is kept because CheckIfDisabled overwrites it and
				// OnEnable restores it.
				_trailTime = _trailRenderer.time;
			}
		}

		internal void SetProjectileParamaters(AeroflakCannonWeapon cannon, Vector3 pos, Vector3 dir, float speed, float maxRange, int ownerId, bool focused, bool ignoreAlignmentStatus, float proximityRadius,
			ArenaLayout machineRootContainer, GameplayRules playerTeamsContainer, TargetLookupTable playerMachinesContainer, FactoryRegistry machineManager, IRigidbodyProvider rigidbodyContainer)
		{
			_aeroflakCannon = cannon;
			_machineManager = machineManager;

			_initPos = pos;
			_initVel = dir * speed;
			_speed = speed;
			_maxRange = maxRange;
			_proximityRadius = proximityRadius;
			_initTime = Time.time;

			T.position = _initPos;
			// Hits are reported only if the owner belongs to the Player mode or alignment status
			// is ignored. Otherwise the projectile still explodes, but nothing is reported.
			_reportDamage = playerTeamsContainer.IsLocalPlayer(TargetType.Player, ownerId) || ignoreAlignmentStatus;

			// direction vector is normally up vector when it is oriented correctly
			Vector3 rightVector = Vector3.Cross(dir, T.right);
			T.rotation = Quaternion.LookRotation(dir, rightVector);

			_raycastParamaters = new BeamCast.CastContext
			{
				rootContainer = machineRootContainer,
				teamsContainer = playerTeamsContainer,
				machinesContainer = playerMachinesContainer,
				machineManager = machineManager,
				machineLayer = focused ? BeamCast.MachineFocusedLayer : BeamCast.MachineUnfocusedLayer,
				ownerPlayerId = ownerId,
				ignoreHintCollider = ignoreAlignmentStatus
			};

			_ownerId = ownerId;
			_ownerTeam = playerTeamsContainer.GetTeam(TargetType.Player, _ownerId);

			_playerTeamsContainer = playerTeamsContainer;
			_machineRootContainer = machineRootContainer;
			_playerMachinesContainer = playerMachinesContainer;
			_rigidbodyContainer = rigidbodyContainer;

			_hasFired = false;
			// The owner's velocity is captured at fire time. Update applies it once.
			int playerMachineIx = _playerMachinesContainer.GetValue(TargetType.Player, ownerId);
			_robotVelocity = rigidbodyContainer.GetRigidbody(TargetType.Player, playerMachineIx).velocity;
		}

		private void Update()
		{
			float diffFromInit = Time.time - _initTime;

			// The projectile may be moving in the direction opposite of the player motion
			// We get the first frame where it's up to date with the delayed firing time, and then move forward by some frames
			// In order for the alignment shots to be in the direction that the user is moving
			if (!_hasFired)
			{
				_hasFired = true;
				// Runs once per shot. It shifts the start by the owner's velocity times the delay
				// before the first frame. For example, 10 units/s and a 0.03 s delay move it 0.3
				// units. The range check and the behind test measure from this shifted point.
				_initPos = _initPos + diffFromInit * _robotVelocity;
			}

			// For the whole fade countdown the projectile neither moves nor checks for hits.
			if (CheckIfDisabled())
				return;

			T.position = Position(diffFromInit);

			CheckForCollison(diffFromInit);
		}

		private void OnEnable()
		{
			for (int ix = 0; ix < _children.Length; ix++)
			{
				_children[ix].SetActive(true);
			}

			if (_trailRenderer != null)
			{
				_trailRenderer.time = _trailTime;
			}
		}

		private void CheckForCollison(float diffFromInit)
		{
			// check where we will be one frame before
			float cacheTimeAdjustedPosition = diffFromInit;

			// cache old position to see if stepping/going really fast
			float cacheOldTime = cacheTimeAdjustedPosition;
			// Both times are one frame back, and currentFramePos is one frame ahead. The checks
			// therefore span about two frames of travel.
			cacheOldTime -= Time.deltaTime;
			cacheTimeAdjustedPosition -= Time.deltaTime;

			Vector3 oldFramePos = Position(cacheOldTime);
			Vector3 preFramePos = Position(cacheTimeAdjustedPosition);
			Vector3 currentFramePos = Position(Time.time - _initTime + Time.deltaTime);

			// check if too far away
			float dist = (T.position - _initPos).sqrMagnitude;
			// Squared values avoid a square root. A range of 100 compares against 10000.
			if (dist > _maxRange * _maxRange)
			{
				DisableProjectile();
				return;
			}

			// check if projectile hit a robot on this frame
			bool proximityHit = CheckForProximityHit(preFramePos, currentFramePos);
			if (proximityHit)
				return;

			// check the actual current position on this frame, and the path up to that position for an incoming machine
			bool directHit = CheckForDirectHit(oldFramePos, preFramePos, currentFramePos);
			if (directHit)
				return;

		}

		private bool CheckForDirectHit(Vector3 originPos, Vector3 prevFramePos, Vector3 currentProjPosition)
		{
			Vector3 flatRayDir;
			float rayLenght;
			CreateRay(originPos, currentProjPosition, out flatRayDir, out rayLenght);

			_hitResult.HitPoint = originPos;
			_hitResult.HitNormal = -flatRayDir;

			bool raycastHit = BeamCast.DoRayCast(ref _raycastRay, ref _raycastRay, ref _raycastParamaters, ref _hitResult);

			if (raycastHit)
			{
				if (_aeroflakCannon != null && _reportDamage)
				{
					TargetType targetType = _hitResult.TargetType;
					// This stays true unless an enemy rigidbody was found and reported. Non-player
					// targets, missing rigidbodies and own-team hits all go to HandleDirectHit.
					bool shotAlignedMachines = true;
					int playerMachineIx = -1;
					bool hitOwnerTeam = false;
					bool isLocalPlayerId = TargetRules.HasLocalPlayerId(targetType);
					if (isLocalPlayerId)
					{
						Rigidbody rig = _rigidbodyContainer.GetRigidbody(targetType, _hitResult.TargetId);

						if (rig != null)
						{
							playerMachineIx = GetPlayerId(rig, targetType);
							hitOwnerTeam = IsOnOwnersTeam(playerMachineIx, targetType);

							if (!hitOwnerTeam)
							{
								shotAlignedMachines = false;
								ReportDirectHitToWeapon(_hitResult.HitPoint, rig, targetType, playerMachineIx);
							}
						}
					}

					if (shotAlignedMachines)
					{
						_aeroflakCannon.HandleDirectHit(_hitResult.HitPoint, _hitResult.HitNormal, hitOwnerTeam, targetType);
					}
				}

				// Any raycast hit ends the projectile, whether or not damage was reported.
				DisableProjectile();
				return true;
			}

			return false;
		}

		private bool CheckForProximityHit(Vector3 preFramePos, Vector3 currentFramePos)
		{
			//temp variables used in this frame, simple way not to create new ones every frame
			TargetType targetType;
			int playerMachineIx = -1;
			Collider[] ps;
			int rootIx;
			Rigidbody rig;

			// For example, a speed of 200 and a deltaTime of 0.016 give 3.2 units.
			float distanceMovedThisFrame = _speed * Time.deltaTime;

			_checkedMachines.Clear(); // since sometimes there are two colliders
			// OverlapSphere allocates a new array on every call.
			ps = Physics.OverlapSphere(currentFramePos, _proximityRadius, LayerIds.LayerMaskAllMachines);

			targetType = TargetType.Player;
			// Here playerMachineIx counts colliders, not machines.
			for (playerMachineIx = 0; playerMachineIx < ps.Length; playerMachineIx++)
			{
				GameObject machineRoot = GameUtility.GetRootObject(ps[playerMachineIx].transform);
				rootIx = _machineRootContainer.GetMachineIndex(targetType, machineRoot);
				rig = _rigidbodyContainer.GetRigidbody(targetType, rootIx);

				if (!IsMachineValidForDamage(rig, targetType, rootIx))
					continue;

				// The first qualifying machine ends the projectile, and the remaining colliders
				// are skipped.
				if (CheckClosestMachine(rig, preFramePos, currentFramePos, distanceMovedThisFrame, targetType))
				{
					DisableProjectile();
					return true;
				}
			}

			return false;
		}

		private bool IsMachineValidForDamage(Rigidbody rig, TargetType targetType, int rootIx)
		{
			// fix for overlapsphere returning multiple coliders for each machine
			if (_checkedMachines.Contains(rig))
				return false;

			// The machine is marked before the behind and team tests. This way another collider of
			// a rejected machine is not tested again this frame.
			_checkedMachines.Add(rig);

			//we dont want to be shot by machines behind us
			if (MachineBehindFirePoint(rig.worldCenterOfMass))
				return false;

			//do not react to allied machines
			int playerMachineIx = _playerMachinesContainer.GetSlot(targetType, rootIx);
			if (IsOnOwnersTeam(playerMachineIx, targetType))
				return false;

			return true;
		}

		private bool IsOnOwnersTeam(int playerMachineIx, TargetType targetType)
		{
			// A negative index, meaning the machine was not resolved, counts as not being on the
			// owner's team.
			if (playerMachineIx < 0)
				return false;
		
			int team = _playerTeamsContainer.GetTeam(targetType, playerMachineIx);
			return _ownerTeam == team;
		}

		private int GetPlayerId(Rigidbody rig, TargetType targetType)
		{
			if (rig == null)
				return -1;

			GameObject machineRoot = GameUtility.GetRootObject(rig.transform);
			int rootIx = _machineRootContainer.GetMachineIndex(targetType, machineRoot);
			int playerMachineIx = _playerMachinesContainer.GetSlot(targetType, rootIx);
			return playerMachineIx;
		}

		private bool MachineBehindFirePoint(Vector3 targetPos)
		{
			Vector3 targetDir = targetPos - _initPos;
			// A negative dot product means more than 90 degrees from the firing direction. Exactly
			// perpendicular counts as in front.
			return Vector3.Dot(targetDir, _initVel) < 0f;
		}

		private void ReportDirectHitToWeapon(Vector3 hitPosition, Rigidbody rig, TargetType targetType, int id)
		{
			// If IsGrounded returns true, the raycast path is taken with the event bus for hitId.
			// Otherwise a blast is reported at the hit position.
			bool isOwner = _aeroflakCannon.IsGrounded(rig, targetType);

			if (isOwner)
			{
				if (_reportDamage)
				{
					CubeEventBus level = _machineManager.Resolve(targetType, _hitResult.TargetId);
					_aeroflakCannon.HandleRaycastHit(true, _hitResult, level);
				}
			}
			else
			{
				if (_reportDamage)
				{
					_aeroflakCannon.HandleBlastHit(hitPosition, id, targetType);
				}
			}
		}

		private bool CheckClosestMachine(Rigidbody rig, Vector3 prevPosition, Vector3 currentPosition, float distanceMovedInStep, TargetType targetType)
		{
			// Machines for which IsGrounded returns true never trigger a proximity blast.
			bool isOwner = _aeroflakCannon.IsGrounded(rig, targetType);
			if (isOwner)
			{
				return false;
			}

			float currentDist = (rig.worldCenterOfMass - prevPosition).sqrMagnitude;
			float prevDist = (rig.worldCenterOfMass + rig.velocity * Time.deltaTime - currentPosition).sqrMagnitude;

			Vector3 closestPoint = ClosetPointOnLine(prevPosition, currentPosition, rig.worldCenterOfMass);
			float missDist = (rig.worldCenterOfMass - closestPoint).sqrMagnitude;

			// It triggers when prevDist exceeds currentDist, or when missDist is within half a
			// step. A step of 3.2 gives a squared limit of 2.56, which is a distance of 1.6.
			if (prevDist > currentDist || missDist < (distanceMovedInStep * distanceMovedInStep) * 0.25f)
			{
				if (_aeroflakCannon != null)
				{
					int playerMachineIx = GetPlayerId(rig, targetType);

					if (_reportDamage)
					{
						// The blast is placed at the closest point on the frame segment.
						_aeroflakCannon.HandleBlastHit(closestPoint, playerMachineIx, targetType);
					}
				}

				return true;
			}

			return false;
		}

		private void CreateRay(Vector3 firePos, Vector3 currentPosition, out Vector3 flatDir, out float rayLength)
		{
			flatDir = currentPosition - firePos;
			rayLength = flatDir.magnitude;
			// This expects distinct points, since it divides by the length.
			flatDir = flatDir / rayLength;

			// set the ray co ordinates
			_raycastRay.Origin = firePos;
			_raycastRay.Direction = flatDir;
			_raycastRay.Range = rayLength;
		}

		private Vector3 Position(float time)
		{
			Vector3 distFromInit = _initVel * time;
			return _initPos + distFromInit;
		}

		private Vector3 ClosetPointOnLine(Vector3 firstPoint, Vector3 secondPoint, Vector3 sphereCenter)
		{
			// Equal points return early, which avoids dividing by zero below.
			if (firstPoint == secondPoint) return firstPoint;

			//get the vector between those two points
			Vector3 VectorFromTToS = sphereCenter - firstPoint;

			Vector3 LineDir = secondPoint - firstPoint;
			float LengthSqr = LineDir.x * LineDir.x + LineDir.y * LineDir.y + LineDir.z * LineDir.z;

			// this is the dot product of the two vectors above
			float DotValue = VectorFromTToS.x * LineDir.x + VectorFromTToS.y * LineDir.y + VectorFromTToS.z * LineDir.z;

			// then this is what you are looking for
			float ValueBetweenZeroAndOne = DotValue / (LengthSqr);

			// clamp to line
			if (ValueBetweenZeroAndOne < 0)
			{
				// Clamping t to the range 0 to 1 keeps the result on the segment.
				ValueBetweenZeroAndOne = 0;
			}
			else if (ValueBetweenZeroAndOne > 1)
			{
				ValueBetweenZeroAndOne = 1;
			}

			// get the places where p- q is the closest
			Vector3 onLine = firstPoint + (LineDir * ValueBetweenZeroAndOne);


			return onLine;
		}

		private void DisableProjectile()
		{
			for (int ix = 0; ix < _children.Length; ix++)
			{
				GameObject child = _children[ix];
			
				// don't disable trail as it needs to fade
				if (_trailRenderer == null || child != _trailRenderer.gameObject)
					child.SetActive(false);
			}

			// Update skips movement and checks until this counts down to zero.
			_disableCountdown = DISABLE_DELAY;
		}

		// this function is used to delay
		// the disabling of the child objects until the end of the trail renderer
		// and countdown until full deactivation of this object
		private bool CheckIfDisabled()
		{
			if (_disableCountdown > 0f)
			{
				_disableCountdown -= Time.deltaTime;

				if (_disableCountdown <= 0f)
				{
					gameObject.SetActive(false);
				}
				else if (_disableCountdown <= 1f && _trailRenderer != null)
				{
					// The trail time is set to -1 only in the final second. OnEnable restores the
					// stored value.
					_trailRenderer.time = -1f;
				}

				return true;
			}

			return false;
		}
	}
}
