using UnityEngine;

/// <summary>
/// The return-to-lobby button, shown while the pause menu is open.
/// </summary>
internal sealed class ReturnToLobbyButtonController : MonoBehaviour
{
    public void ToggleActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
