// Stand-in for UnityEngine.Camera (Unity engine): an orthographic camera that draws nothing.
// World units are screen pixels: the camera shows 2 * orthographicSize units of height (the screen
// height by default) around its position. A screen point is taken as the world x and y under it,
// the way tk2d clicks set Input.mousePosition, so ScreenPointToRay starts a ray there along +z.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Half the height of the view in world units.</summary>
        public float orthographicSize = 384f;

        public RenderTexture targetTexture;

        /// <summary>The first enabled camera on an active object named "Main Camera" (or "MainCamera"), else the first one.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.enabled)
                    {
                        continue;
                    }
                    if (camera.name == "Main Camera" || camera.name == "MainCamera")
                    {
                        return camera;
                    }
                    if (first == null)
                    {
                        first = camera;
                    }
                }
                return first;
            }
        }

        /// <summary>Draws nothing.</summary>
        public void Render()
        {
        }

        /// <summary>A ray from the screen point (taken as world x and y, at the camera's depth) along +z.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0f, 0f, 1f));
        }

        /// <summary>Viewport (0..1 over the view) to world: linear around the camera's position; z is the distance in front.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float height = 2f * orthographicSize;
            float width = height * Screen.width / Screen.height;
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x - 0.5f) * width, center.y + (position.y - 0.5f) * height, center.z + position.z);
        }
    }
}
