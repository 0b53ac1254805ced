// Stand-in for HOTween's callback types (Holoville.HOTween.Core).
namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}
