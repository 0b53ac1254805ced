using UnityEngine;

/// <summary>
/// A panel shown and hidden with its object.
/// </summary>
internal abstract class PanelView : MonoBehaviour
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
