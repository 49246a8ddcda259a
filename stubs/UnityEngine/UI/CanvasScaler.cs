// Stand-in for UnityEngine.UI.CanvasScaler (Unity UI): keeps its settings; nothing is scaled.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
        }

        public ScreenMatchMode screenMatchMode = ScreenMatchMode.MatchWidthOrHeight;

        /// <summary>0 matches the width, 1 the height.</summary>
        public float matchWidthOrHeight;

        public float referencePixelsPerUnit = 100f;
    }
}
