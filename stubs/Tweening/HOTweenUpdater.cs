// Stand-in for HOTween's scene object: moves the running tweens on in each frame's Update.
using UnityEngine;

namespace Holoville.HOTween
{
    internal sealed class HOTweenUpdater : MonoBehaviour
    {
        void Update()
        {
            HOTween.Update(Time.deltaTime);
        }
    }
}
