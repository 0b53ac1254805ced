using UnityEngine;

/// <summary>
/// Marks a compound body built from cubes; it carries no data beyond its GameObject.
/// </summary>
internal sealed class InactiveTerrainDetector : MonoBehaviour
{
}
