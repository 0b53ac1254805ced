/*
 * Serializable settings for player markers: alpha and scale values at the far and near distance
 * limits.
 */
using System;

namespace Simulation
{
	[Serializable]
	public sealed class PlayerMarkerConfig
	{
		public float maxDistance = 200f;
		public float minDistance = 20f;
		public float maxDistanceAlpha = 0.2f;
		public float minDistanceAlpha = 0.9f;

		public float maxDistanceScale = 0.5f;
		public float minDistanceScale = 1f;
	}
}
