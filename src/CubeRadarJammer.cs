using UnityEngine;

/// <summary>
/// The component of a radar jammer cube.
/// </summary>
internal sealed class CubeRadarJammer : MonoBehaviour
{
}
