// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, TextureFormat and Sprite (Unity engine):
// sizes and loaded bytes are kept (a PNG's size is read from its header); no pixels are decoded or drawn.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture : Object
    {
        public int width { get; set; }

        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
            : this(width, height)
        {
        }

        /// <summary>The bytes given to LoadImage (a PNG or JPG file's contents), kept as they are.</summary>
        public byte[] imageBytes { get; private set; }

        /// <summary>Keeps the bytes; as in Unity the texture takes the image's size (read from a PNG header).</summary>
        public bool LoadImage(byte[] data)
        {
            imageBytes = data;
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[12] == (byte)'I' && data[13] == (byte)'H')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public bool Create()
        {
            return true;
        }
    }

    /// <summary>A sprite as data: its name (Object.name) and its texture, both set by the host.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
    }
}
