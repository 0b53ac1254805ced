using UnityEngine;

/// <summary>
/// The component of an electroplate cube.
/// </summary>
internal sealed class ElectroplateCube : MonoBehaviour
{
}
