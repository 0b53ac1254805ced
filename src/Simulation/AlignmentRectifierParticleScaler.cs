/*
 * Multiplies local scale, and unless scaleTransformOnly is set the particle start size, by a
 * factor; repeated calls compound.
 */
using UnityEngine;

namespace Simulation
{
	public sealed class AlignmentRectifierParticleScaler : MonoBehaviour
	{
		public bool scaleTransformOnly;

		private ParticleSystem _particleSystem;

		private void OnEnable()
		{
			if(_particleSystem == null)
			{
				_particleSystem = GetComponent<ParticleSystem>();
			}
		}

		public void ScaleSize(float scalar)
		{
			Vector3 scale = transform.localScale;
			scale *= scalar;	
			transform.localScale = scale;

			// Relies on _particleSystem cached in OnEnable.
			if (!scaleTransformOnly)
				_particleSystem.startSize *= scalar;
		}
	}
}
