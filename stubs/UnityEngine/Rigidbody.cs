// Stand-in for UnityEngine.Rigidbody: a plain holder that marks an object as a physics body (no
// simulation runs). Its pose is its object's; its velocities are what was set.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        /// <summary>In the body's own space.</summary>
        public Vector3 centerOfMass { get; set; }

        public Vector3 worldCenterOfMass
        {
            get { return transform.TransformPoint(centerOfMass); }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }
    }
}
