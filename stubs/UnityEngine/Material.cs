// Stand-in for UnityEngine.Material (Unity engine): keeps its main texture; no shader.
namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture;
    }
}
