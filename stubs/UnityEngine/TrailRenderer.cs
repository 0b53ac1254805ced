// Stand-in for UnityEngine.TrailRenderer: a trail behind a moving object; time is how long, in
// seconds, each point of the trail stays (nothing is drawn).
namespace UnityEngine
{
    public sealed class TrailRenderer : Renderer
    {
        public float time = 1f;
    }
}
