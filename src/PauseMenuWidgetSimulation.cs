using UnityEngine;

/// <summary>
/// The pause menu panel of the simulation: shown in the variant of the current mode, hidden when
/// the menu closes.
/// </summary>
internal sealed class PauseMenuWidgetSimulation : MonoBehaviour, IPauseMenuWidget
{
    public enum MenuType
    {
        PitMode,
        TestMode
    }

    public MenuType menuType { get; private set; }

    public void Show(MenuType type)
    {
        menuType = type;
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
