/*
 * Carries a Unity Rigidbody reference as a Svelto legacy component.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation
{
    public sealed class LocalPlayerRigidbody : MonoBehaviour, IComponent
    {
        public Rigidbody Body;
    }
}
