/*
 * On Start, if no texture is assigned yet, creates a render texture sized to the tk2d camera's
 * target resolution with a 16-bit depth buffer and sets it as backMaterial's main texture.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class BackgroundRenderTexture : wqGlobalSingletonBehaviour<BackgroundRenderTexture>
    {
        public Material backMaterial;

        [HideInInspector]
        public RenderTexture backRTexture;

        void Start()
        {
            if (backRTexture == null)
            {
                int width = (int)tk2dCamera.Instance.TargetResolution.x;
                int height = (int)tk2dCamera.Instance.TargetResolution.y;

                backRTexture = new RenderTexture(width, height, 16);
                backRTexture.Create();

                backMaterial.mainTexture = backRTexture;
            }
        }
    }
}
