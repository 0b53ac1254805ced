// Stand-in for UnityEngine.TextureFormat: the pixel formats the code names.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24
    }
}
