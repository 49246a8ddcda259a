/*
 * Loads the localized logo image from StreamingAssets at startup and sets it as the main texture
 * of logoRender's material.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace TimeManagerEngine
{
    public class LogoLoader : MonoBehaviour
    {
        public MeshRenderer logoRender;

        IEnumerator Start()
        {
            string filename = Path.Combine(Application.streamingAssetsPath, "Localization/game_logo_ce.png");

            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Adds a file scheme when the path has none, because WWW needs a URL; on Android
                // the streaming path already includes a scheme.
                if (!filename.Contains("://"))
                {
                    filename = "file://" + filename;
                }
                var www = new WWW(filename);
                yield return www;
                logoRender.material.mainTexture = www.texture;
                
            }
            else
            {
                // The 4x4 size is only a starting size; LoadImage resizes the texture to the
                // decoded image.
                Texture2D logoPicture = new Texture2D(4, 4, TextureFormat.RGB24, false);
                using FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);
                logoPicture.LoadImage(bytes);
                logoRender.material.mainTexture = logoPicture;
            }
        }
    }
}
