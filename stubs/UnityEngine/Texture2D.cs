// Stand-in for UnityEngine.Texture2D: a texture of a given size and format (no pixels are kept).
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public int width { get; private set; }
        public int height { get; private set; }
        public TextureFormat format { get; private set; }
    }
}
