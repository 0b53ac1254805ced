// Stand-in for UnityEngine.Rigidbody: a plain holder that marks an object as a physics body (no
// simulation runs).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;
        /// <summary>In the body's own space; nothing computes it here, so it stays where it is set.</summary>
        public Vector3 centerOfMass;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }
}
