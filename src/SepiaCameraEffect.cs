using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Post-process filter; put it on a camera so Unity calls OnRenderImage.
    /// </summary>
    public class SepiaCameraEffect : MonoBehaviour
    {
        #region Instance

        [SerializeField]
        private Material m_SepiaMaterial = null;
        
        #endregion
        
        
        
        #region Unity Lifecycle
        
        /// <summary>
        /// OnRenderImage is called after all rendering is complete to render image.
        /// </summary>
        /// <param name="source">The source RenderTexture.</param>
        /// <param name="destination">The destination RenderTexture.</param>
        public void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            // Without a material nothing is written to destination here.
            if (m_SepiaMaterial == null)
            {
                return;
            }

            Graphics.Blit(source, destination, m_SepiaMaterial);
        }

        #endregion
    }
}
