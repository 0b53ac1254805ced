using UnityEngine;
using System.Collections.Generic;
using Svelto.Ticker;
using Utility;

namespace Simulation
{
	/// <summary>
	/// Debug check that stores each rigidbody's expected centre of mass and logs a warning on every
	/// Tick and LateTick when it differs.
	/// </summary>
	public class RigidbodyCOMTracker : ILateTickable, ITickable
	{
		/// <summary>
		/// Static, so it counts ticks across all instances.
		/// </summary>
		internal static int TickCount;

		Dictionary<Rigidbody, Vector3>	tracking = new Dictionary<Rigidbody, Vector3>();

		public void SetCOM(Rigidbody rb, Vector3 com)
		{	
			tracking[rb] = com;
		}

		public Vector3 GetCOM(Rigidbody rb)
		{
			if (tracking.ContainsKey(rb))
			{
				return tracking[rb];
			}

			return Vector3.zero;
		}

		/// <summary>
		/// Verifies that a rigidbody has not changed its Center of Mass.
		/// This is a heavy cost function, here to help catch these types of errors.
		/// </summary>
		public	void	VerifyCOM(Rigidbody rb, string at)
		{
			if (rb != null)
			{
				// Throws for a rigidbody never passed to SetCOM; GetCOM returns zero instead.
				Vector3 savedCOM = tracking[rb];

				if (rb.centerOfMass != savedCOM)
				{
					// The saved value is a local offset, rotated and added to the body position to
					// get a world point.
					Vector3 comTransformed = rb.transform.rotation * savedCOM;
					Vector3 comWorldSpace = rb.position + comTransformed;
						
					Debug.DrawLine(rb.worldCenterOfMass, comWorldSpace, Color.blue);
					Console.LogWarning(string.Format("{0} - Dist: {1}", at, Vector3.Distance(rb.worldCenterOfMass, comWorldSpace)));
				}
			}
		}

		public void Tick(float time)
		{
			TickCount++;
			foreach(var track in tracking)
				VerifyCOM(track.Key, "Tick");
		}

		public void LateTick(float time)
		{
			foreach (var track in tracking)
				VerifyCOM(track.Key, "LateTick");
		}
	}
}
