using UnityEngine;
using Svelto.Command;
using Svelto.IoC;
using Simulation;
using Svelto;
using Utility;

/// <summary>
/// Result holder for a hit test. Points and normals start at zero, hasHit false and hitRigidbody
/// null until filled.
/// </summary>
internal sealed class HitInfo {
	public bool hasHit;
	public UnityEngine.Rigidbody hitRigidbody;
	public UnityEngine.Vector3 hitPoint = UnityEngine.Vector3.zero;
	public UnityEngine.Vector3 hitNormal = UnityEngine.Vector3.zero;
	public HitInfo() {
	}
}
