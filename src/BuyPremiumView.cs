using UnityEngine;

/// <summary>
/// The panel of the buy-premium screen.
/// </summary>
internal sealed class BuyPremiumView : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
}
