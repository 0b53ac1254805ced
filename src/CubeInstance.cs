using UnityEngine;

/// <summary>
/// Marks the root object of one cube of a machine.
/// </summary>
internal sealed class CubeInstance : MonoBehaviour
{
}
