using UnityEngine;

/// <summary>
/// The HUD battle clock; it shows the time the countdown reports.
/// </summary>
internal sealed class GameTimer : MonoBehaviour
{
    internal float time;

    public void SetTime(float time)
    {
        this.time = time;
    }
}
