using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The see-through preview of the cube about to be placed in the garage.
    /// </summary>
    internal sealed class GhostCube : MonoBehaviour
    {
    }
}
