// Stand-in for UnityEngine.Animation: plays its clip for clipLength seconds of game time once the
// object is enabled (playAutomatically) or Play is called; nothing moves.
namespace UnityEngine
{
    public sealed class Animation : MonoBehaviour
    {
        public float clipLength;
        public bool playAutomatically = true;
        private float startTime = -1f;

        public bool isPlaying
        {
            get { return startTime >= 0f && Time.time - startTime < clipLength; }
        }

        public bool Play()
        {
            startTime = Time.time;
            return true;
        }

        void OnEnable()
        {
            if (playAutomatically)
                startTime = Time.time;
        }
    }
}
