/*
 * Builds the level background into a render texture. The coroutine pauses game time, reads the
 * current level's JSON from streaming assets and loads its grid cells and environment objects. It
 * then waits one second and renders the background camera once into BackgroundRenderTexture's
 * texture.
 */
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
    using System.IO;

    public class BackTextureManager : wqLocalSingletonBehaviour<BackTextureManager>
    {
        public Camera backTextureCamera;
        public tk2dCamera backTK2dCamera;

        LDLevel levelData = new LDLevel();

        public void StartCreatingTexture()
        {
            StartCoroutine(Loading());
        }

        IEnumerator Loading()
        {
            AppTimer.I.gameTimeScale = 0f;

            string filePath = string.Empty;
            string json = string.Empty;

            // Level numbers are zero-padded to two digits; for example, level 7 reads
            // Levels/level_07.txt.
            filePath = Path.Combine(Application.streamingAssetsPath, "Levels/level_" + Player.I.CurrentLevel.ToString("D2") + ".txt");

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (!filePath.Contains("://"))
                    filePath = "file://" + filePath;
                WWW www = new WWW(filePath);
                yield return www;
                json = www.text;
            }
            else
                json = File.ReadAllText(filePath);

            levelData.Clear();
            LoadLevel(json);

            yield return new WaitForSeconds(1.0f);

            backTextureCamera.targetTexture = BackgroundRenderTexture.I.backRTexture;
            backTextureCamera.gameObject.SetActive(true);
            // After one render at end of frame, the camera is disabled and its target cleared, so
            // the texture keeps that single rendered frame.
            yield return new WaitForEndOfFrame();
            backTextureCamera.Render();
            backTextureCamera.gameObject.SetActive(false);

            backTextureCamera.targetTexture = null;
        }

        private void LoadLevel(string json)
        {
            levelData = Newtonsoft.Json.JsonConvert.DeserializeObject<LDLevel>(json);

            HexGrid.I.LoadData(levelData.grid_cells);
            EnvironmentManager.I.LoadData(levelData.env_objects);
        }
    }
}
