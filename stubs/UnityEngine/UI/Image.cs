// Stand-in for UnityEngine.UI.Image (Unity UI): keeps its sprite and fill amount; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;

        /// <summary>0..1, the part of the image shown when filled.</summary>
        public float fillAmount = 1f;
    }
}
