/*
 * Raises OnCollisionDetected on any collision or trigger entry, with no filtering by collider.
 */
using System;
using UnityEngine;

namespace Simulation
{
	public class AlignmentRectifierCollisionDetection : MonoBehaviour
	{
		/// <summary>
		/// The empty default handler lets it be raised without a null check.
		/// </summary>
		public event Action OnCollisionDetected = () => { };

		private void OnCollisionEnter(Collision collision)
		{
			OnCollisionDetected();
		}

		private void OnTriggerEnter(Collider collider)
		{
			OnCollisionDetected();
		}
	}
}
