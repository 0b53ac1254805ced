using UnityEngine;

/// <summary>
/// The component of an enemy radar cube.
/// </summary>
internal sealed class CubeEnemyRadar : MonoBehaviour
{
}
