// Stand-in for UnityEngine.Renderer, MeshRenderer, SpriteRenderer, LineRenderer and TrailRenderer
// (Unity engine): nothing is drawn; each keeps the state that the code sets (enabled, material,
// sprite, trail time).
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material m_Material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>The renderer's material; a plain one is made on first use when none was given.</summary>
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material();
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position)
        {
        }
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>Seconds that the trail lasts (kept only).</summary>
        public float time = 5f;
    }
}
