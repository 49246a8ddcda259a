// Stand-in for UnityEngine.UI.Graphic (Unity UI): the base of Image, RawImage and Text; nothing is
// drawn, the colour is kept.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
