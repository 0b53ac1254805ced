using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The cube launcher in the mothership; where it stands and faces is its transform's.
    /// </summary>
    internal sealed class CubeLauncher : MonoBehaviour, Svelto.ES.Legacy.IComponent
    {
    }
}
