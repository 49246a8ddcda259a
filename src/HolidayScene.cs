/*
 * Runs a holiday scene that Restore switches to its lit sprite, setting isRestore and turning on
 * every serialized light.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class HolidayScene : BaseBuilding
    {
        [HideInInspector]
        public bool isRestore = false;
        
        [SerializeField]
        private GameObject[] lights;
        
        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            spriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
            spriteObject.SetSprite(objectsAtlas, "holiday_scene_on");
            spriteObject.ForceCreateCollider();
            isRestore = true;
            // Every entry in lights must be non-null, because each one is activated directly.
            foreach (var l in lights)
                l.SetActive(true);
        }
    }
}
