// Stand-in for UnityEngine.Screen, Resolution, Cursor, CursorMode and Display (Unity engine): a
// 1024x768 window whose size SetResolution changes; there is no cursor to change.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }
    }

    public static class Screen
    {
        private static int m_Width = 1024;
        private static int m_Height = 768;

        public static int width
        {
            get { return m_Width; }
        }

        public static int height
        {
            get { return m_Height; }
        }

        /// <summary>The modes the display offers, smallest first.</summary>
        public static Resolution[] resolutions
        {
            get
            {
                return new[]
                {
                    new Resolution { width = 1024, height = 768 },
                    new Resolution { width = 1920, height = 1080 },
                };
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public enum CursorMode
    {
        Auto = 0,
    }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    public class Display
    {
        private static readonly Display m_Main = new Display();

        public static Display main
        {
            get { return m_Main; }
        }

        /// <summary>The screen's width in pixels.</summary>
        public int renderingWidth
        {
            get { return Screen.width; }
        }

        public int renderingHeight
        {
            get { return Screen.height; }
        }
    }
}
