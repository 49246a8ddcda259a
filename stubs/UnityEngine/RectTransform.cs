// Stand-in for UnityEngine.RectTransform (Unity engine): a Transform with the rectangle offsets the game sets.
// AddComponent<RectTransform>() (or new GameObject(name, typeof(RectTransform))) turns the object's Transform into one.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 offsetMin { get; set; }

        public Vector2 offsetMax { get; set; }
    }
}
