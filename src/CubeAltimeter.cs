using UnityEngine;

/// <summary>
/// Marks an altimeter cube; the machine's altitude is read where it stands.
/// </summary>
internal sealed class CubeAltimeter : MonoBehaviour
{
}
