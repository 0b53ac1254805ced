// Stand-in for UnityEngine.Texture2D: a texture of a given size and format (no pixels are kept).
// LoadImage reads the size from PNG or JPEG data and fails on anything else.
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

        /// <summary>Takes the image's size; false, and the texture unchanged, when the data is no PNG or JPEG.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ReadPngSize(data, out w, out h) && !ReadJpegSize(data, out w, out h)) return false;
            width = w;
            height = h;
            return true;
        }

        static bool ReadPngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (d == null || d.Length < 24) return false;
            for (int i = 0; i < signature.Length; i++) if (d[i] != signature[i]) return false;
            // The IHDR chunk comes first: width and height, big-endian, at bytes 16 and 20.
            w = BigEndian(d, 16, 4);
            h = BigEndian(d, 20, 4);
            return w > 0 && h > 0;
        }

        static bool ReadJpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            // Walk the segments to the first start-of-frame marker, which holds the size.
            while (i + 9 < d.Length && d[i] == 0xFF)
            {
                byte marker = d[i + 1];
                int length = BigEndian(d, i + 2, 2);
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = BigEndian(d, i + 5, 2);
                    w = BigEndian(d, i + 7, 2);
                    return w > 0 && h > 0;
                }
                i += 2 + length;
            }
            return false;
        }

        static int BigEndian(byte[] d, int offset, int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++) value = (value << 8) | d[offset + i];
            return value;
        }
    }
}
