// Stand-in for UnityEngine.Renderer: a component that draws its object while enabled (nothing is
// drawn here).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }
}
