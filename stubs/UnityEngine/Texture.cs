// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture, TextureFormat and Sprite (Unity engine):
// textures as references only; no pixels, sizes or bytes are kept, decoded or drawn.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
        }

        public bool LoadImage(byte[] data)
        {
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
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
