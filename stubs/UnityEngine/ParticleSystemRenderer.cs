// Stand-in for UnityEngine.ParticleSystemRenderer: the renderer of a particle system, drawn while
// enabled (nothing is drawn here).
namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
