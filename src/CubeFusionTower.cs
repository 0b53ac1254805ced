using UnityEngine;

/// <summary>
/// The core cube of a fusion tower: it is drawn in the colour of the side that holds the tower for
/// the local player.
/// </summary>
internal sealed class CubeFusionTower : MonoBehaviour
{
    public Color allyColour = new Color(0f, 0.5f, 1f, 1f);
    public Color enemyColour = new Color(1f, 0.2f, 0f, 1f);
    public Color colour = new Color(1f, 1f, 1f, 1f);

    public void SwitchColours(bool isAlly)
    {
        colour = isAlly ? allyColour : enemyColour;
    }
}
