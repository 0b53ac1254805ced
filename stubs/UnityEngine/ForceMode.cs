// Stand-in for UnityEngine.ForceMode: how a force changes a body's velocity.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }
}
