/*
 * Switches its own GameObject off every time it becomes enabled, so the object does not stay
 * active when something turns it on.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class RenderBackground : MonoBehaviour
    {
        public tk2dCamera mainCamera;

        public Transform quadTransform;

        public GameObject standaloneBackground;

        private void OnEnable()
        {
            gameObject.SetActive(false);
        }

    }
}
