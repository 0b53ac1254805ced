// Stand-in for UnityEngine.Collision: what a collision callback is told (no physics runs, so
// only a test or the host sends one).
namespace UnityEngine
{
    public class Collision
    {
    }
}
