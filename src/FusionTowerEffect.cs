using System;
using UnityEngine;

/// <summary>
/// The glow of a fusion tower, in the colour of the side that holds it for the local player.
/// </summary>
internal sealed class FusionTowerEffect : MonoBehaviour
{
    public Color allyColour = new Color(0f, 0.5f, 1f, 1f);
    public Color enemyColour = new Color(1f, 0.2f, 0f, 1f);

    /// <summary>
    /// Recolours every particle system of the glow, then tells the caller it is done.
    /// </summary>
    public void ChangeTeam(bool isAlly, Action onChanged)
    {
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true))
            particles.startColor = isAlly ? allyColour : enemyColour;
        onChanged();
    }
}
