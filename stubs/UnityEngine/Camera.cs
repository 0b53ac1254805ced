// Stand-in for UnityEngine.Camera: a view point (nothing is rendered).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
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
    }
}
