using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// Sits on the hangar prop and switches it on and off.
    /// </summary>
    internal sealed class MothershipPropActivator : MonoBehaviour
    {
        public void ActivateMothership()
        {
            gameObject.SetActive(true);
        }

        public void DeactivateMothership()
        {
            gameObject.SetActive(false);
        }
    }
}
