// Stand-in for UnityEngine.Rigidbody: a plain holder that marks an object as a physics body (no
// simulation runs). Its pose is its object's; its velocities are what was set or forces added.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;

        /// <summary>In the body's own space; nothing computes it here, so it stays where it is set.</summary>
        public Vector3 centerOfMass { get; set; }

        public Vector3 worldCenterOfMass
        {
            get { return transform.TransformPoint(centerOfMass); }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// Changes the velocities as the force at the point would over one fixed step (a unit
        /// inertia stands in for the shape's); a frozen body keeps them.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (constraints == RigidbodyConstraints.FreezeAll) return;
            Vector3 change = force;
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) change = change / mass;
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) change = change * Time.fixedDeltaTime;
            velocity += change;
            angularVelocity += Vector3.Cross(position - worldCenterOfMass, change);
        }
    }
}
