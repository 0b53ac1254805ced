// Stand-in for UnityEngine.ParticleSystem: the start settings of the particles it would emit,
// whether it plays and how many particles it was told to emit (nothing is drawn).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor = new Color(1f, 1f, 1f, 1f);
        public float startSize = 1f;
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Clear() { particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
    }
}
