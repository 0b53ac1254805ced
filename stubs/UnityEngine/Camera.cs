// Stand-in for UnityEngine.Camera: a perspective view point (nothing is rendered). Screen points
// are in pixels of the Screen, from its bottom left corner.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The vertical field of view, in degrees.</summary>
        public float fieldOfView = 60f;

        /// <summary>The first enabled, active camera tagged MainCamera, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                    if (camera.enabled && camera.CompareTag("MainCamera")) return camera;
                return null;
            }
        }

        /// <summary>The ray from the camera's place through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (2f * position.x / Screen.width - 1f) * halfHeight * Aspect();
            float y = (2f * position.y / Screen.height - 1f) * halfHeight;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        /// <summary>The screen point the world point shows at; z is its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = local.x / (local.z * halfHeight * Aspect());
            float y = local.y / (local.z * halfHeight);
            return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, local.z);
        }

        static float Aspect()
        {
            return (float)Screen.width / Screen.height;
        }
    }
}
