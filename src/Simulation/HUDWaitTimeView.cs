using System.Collections;
using Fabric;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The HUD's respawn wait: a label, a fill that empties as the wait runs out, and a tick sound.
    /// </summary>
    internal sealed class HUDWaitTimeView : MonoBehaviour
    {
        private const float AnimationSeconds = 0.25f;

        public UILabel label;

        public float fillAmount { get; private set; }

        public void UpdateLabel(string text)
        {
            label.text = text;
        }

        public void PlaySound()
        {
            EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.RespawnCountdownTick));
        }

        public void UpdateSprite(float fill)
        {
            StopAllCoroutines();
            fillAmount = fill;
        }

        /// <summary>
        /// Moves the fill to the value over a quarter second (at once while the HUD is hidden).
        /// </summary>
        public void AnimateSprite(float fill)
        {
            StopAllCoroutines();
            if (!gameObject.activeInHierarchy)
            {
                fillAmount = fill;
                return;
            }
            StartCoroutine(Animate(fillAmount, fill));
        }

        private IEnumerator Animate(float from, float to)
        {
            for (float t = 0f; t < AnimationSeconds; t += Time.deltaTime)
            {
                fillAmount = Mathf.Lerp(from, to, t / AnimationSeconds);
                yield return null;
            }
            fillAmount = to;
        }
    }
}
