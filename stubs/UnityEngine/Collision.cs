// Stand-in for UnityEngine.Collision: what a collision callback is told about the other side (the
// contacts come from the stand-in's overlap tests, see PhysicsContacts).
namespace UnityEngine
{
    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public ContactPoint[] contacts = new ContactPoint[0];

        /// <summary>The other side's body object, or its collider's object when it has no body.</summary>
        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null; }
        }
    }
}
