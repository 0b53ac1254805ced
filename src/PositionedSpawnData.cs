/*
 * Extends LegGroup with a start and an end vector. Initialize passes all the other arguments to
 * Assign and then sets the two vectors.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class PositionedSpawnData : LegGroup
{
	public Vector3 StartPosition;

	public Vector3 EndPosition;

	public void Initialize(Vector3 pos, Vector3 dir, Byte3 target, int targetType, bool isYourShot, bool isSlime, Vector3 deflect, int deflectionCount, Byte3 deflectionTarget, List<BeamHit> listhit1, List<BeamHit> listhit2, float speedPercentage)
	{
		Assign(target, targetType, isYourShot, isSlime, deflect, deflectionCount, deflectionTarget, listhit1, listhit2, speedPercentage);
		StartPosition = pos;
		// EndPosition takes the dir argument exactly as given; it is not computed as pos plus dir.
		EndPosition = dir;
	}
}
