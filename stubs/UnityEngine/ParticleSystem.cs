// Stand-in for UnityEngine.ParticleSystem: the start settings of the particles it would emit
// (nothing is emitted or drawn).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor = new Color(1f, 1f, 1f, 1f);
        public float startSize = 1f;
    }
}
