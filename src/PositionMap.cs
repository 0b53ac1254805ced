/*
 * Stores the latest position for each integer id. GetPosition throws KeyNotFoundException for an
 * id that was never set.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class PositionMap
{
	private Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

	public void SetPosition(int id, Vector3 position)
	{
		positions[id] = position;
	}

	public Vector3 GetPosition(int id)
	{
		return positions[id];
	}
}
