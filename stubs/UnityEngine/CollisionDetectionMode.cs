// Stand-in for UnityEngine.CollisionDetectionMode: how a body's contacts are looked for.
namespace UnityEngine
{
    public enum CollisionDetectionMode
    {
        Discrete,
        ContinuousDynamic
    }
}
