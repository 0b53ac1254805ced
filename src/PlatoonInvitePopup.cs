using UnityEngine;

/// <summary>
/// The popup that asks whether to join the platoon of the player who sent the invite.
/// </summary>
internal sealed class PlatoonInvitePopup : MonoBehaviour
{
    public string InviterName { get; private set; }

    public void Show(string inviterName)
    {
        InviterName = inviterName;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
