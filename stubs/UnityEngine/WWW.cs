// Stand-in for UnityEngine.WWW (Unity engine): reads a local file (a path or a file:// URL) at once,
// so it is done as soon as it is made; yielding it waits no longer than the coroutine loop does for
// any other value.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        private readonly byte[] m_Bytes;

        public WWW(string url)
        {
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring("file://".Length) : url;
            try
            {
                m_Bytes = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                m_Bytes = new byte[0];
            }
        }

        /// <summary>The file's contents as UTF-8 text (without a byte order mark).</summary>
        public string text
        {
            get { return new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF'); }
        }

        /// <summary>A new texture holding the file's bytes, as Unity makes a new one on each call.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D result = new Texture2D(4, 4);
                result.LoadImage(m_Bytes);
                return result;
            }
        }
    }
}
