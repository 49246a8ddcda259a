// Stand-in for UnityEngine.UI.RawImage (Unity UI): keeps its texture; nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }
}
