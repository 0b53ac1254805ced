/*
 * Keeps bounds points for each player and answers whether a world position lies near that player's
 * box. IsInRange moves the target into the player's local frame using the player's position, look
 * rotation and the offset from the injected position map. It then shifts the stored bounds by that
 * same offset and sums the squared per-axis distance outside the box. RegisterTargets must come
 * first for a player id, since the lookups index the dictionary directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Object = UnityEngine.Object;

using UnityEngine;

internal sealed class TargetBoundsTracker
{
	private Dictionary<int, TrackedTargetData> _personalAreaGroupingData
		= new Dictionary<int, TrackedTargetData>();

	[Inject]
	public PositionMap TargetService
	{
		private get; set;
	}

	[Inject]
	public IPlayerTransformProvider PlayerTransformProvider
	{
		private get;
		set;
	}

	public void RegisterTargets(int playerId, IEnumerable<IPlayerEntry> targets)
	{
		TrackedTargetData data = new TrackedTargetData();
		data.BoundsPoints = AimCalculator.ArrangeBoundsPoints(targets, TargetType.Player);
		
		// Dictionary.Add throws if the same player id is registered twice.
		_personalAreaGroupingData.Add(playerId, data);
	}

	public bool IsInRange(int playerId, Vector3 targetPos, float distance)
	{
		Vector3 targetPointLocal = getTargetInBoundsLocal(playerId, targetPos);
		Vector3[] playerBounds = getLocalBoundsPoints(playerId);

		// Is the target point distance to nearest bounds point withing the distance
		return isPointInRange (playerId, targetPointLocal, distance, playerBounds);
	}
		
	/// <summary>
	/// Rotates the map offset by the look rotation before adding it to the player position, then
	/// applies the inverse rotation to the target's displacement, so the result is in the player's
	/// unrotated frame.
	/// </summary>
	private Vector3 getTargetInBoundsLocal(int playerId, Vector3 targetPos)
	{
		// The world position of this player.
		Vector3 unityPos = PlayerTransformProvider.GetPlayerUnityPosition(TargetType.Player, playerId) +
			(PlayerTransformProvider.GetPlayerLookDirection(TargetType.Player, playerId) * TargetService.GetPosition(playerId));
		
		// Distance of target from player
		return Quaternion.Inverse(PlayerTransformProvider.GetPlayerLookDirection(TargetType.Player, playerId)) * (targetPos - unityPos);
	}
	
	private Vector3[] getLocalBoundsPoints(int playerId)
	{
		Vector3[] playerBounds = new Vector3[2];
		// Only the first two points are used, taken as the box minimum and maximum; fewer than two
		// stored points makes Array.Copy throw.
		Array.Copy(_personalAreaGroupingData [playerId].BoundsPoints, playerBounds, 2);
		
		Vector3 unityOffset = TargetService.GetPosition(playerId);
		
		for(int i = 0; i < playerBounds.Length; i++)
		{
			playerBounds [i] -= unityOffset;
		}
		
		return playerBounds;
	}
	
	private bool isPointInRange(int playerId, Vector3 targetPointLocal, float dist, Vector3[] playerLocalBoundPoints)
	{
		// Closest point in relation to bounds
		float sqrCurDistFromBounds = 0;
		
		// Each axis adds its squared gap only when the target lies outside that axis's range, so a
		// point inside the box sums to 0; for example, local x 3 against the range -1 to 1 adds 4.
		if(targetPointLocal.x < playerLocalBoundPoints [0].x)
		{
			sqrCurDistFromBounds += sqr(targetPointLocal.x - playerLocalBoundPoints [0].x);
		}
		else if(targetPointLocal.x > playerLocalBoundPoints [1].x)
		{
			sqrCurDistFromBounds += sqr(targetPointLocal.x - playerLocalBoundPoints [1].x);
		}
		
		if(targetPointLocal.y < playerLocalBoundPoints [0].y)
		{
			sqrCurDistFromBounds += sqr(targetPointLocal.y - playerLocalBoundPoints [0].y);
		}
		else if(targetPointLocal.y > playerLocalBoundPoints [1].y)
		{
			sqrCurDistFromBounds += sqr(targetPointLocal.y - playerLocalBoundPoints [1].y);
		}
		
		if(targetPointLocal.z < playerLocalBoundPoints [0].z)
		{
			sqrCurDistFromBounds += sqr(targetPointLocal.z - playerLocalBoundPoints [0].z);
		}
		else if(targetPointLocal.z > playerLocalBoundPoints [1].z)
		{
			sqrCurDistFromBounds += sqr(targetPointLocal.z - playerLocalBoundPoints [1].z);
		}

		return sqrCurDistFromBounds <= dist;
	}
	
	private float sqr(float a)
	{
		return a * a;
	}

	public void Deactivate(int playerId)
	{
		EnableServerTracker (playerId);
	}
		
	private void EnableServerTracker(int playerId)
	{
		_personalAreaGroupingData [playerId].PauseTracking = false;
	}
}
