using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Castle that shows its broken sprite until Restore is called.
    /// </summary>
    public class Castle : BaseBuilding
    {
        [HideInInspector]
        public bool isRestore;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            spriteObject.SetSprite(objectsAtlas, "castle_broken");
            spriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
            spriteObject.SetSprite(objectsAtlas, "castle");
            spriteObject.ForceCreateCollider();
            isRestore = true;
        }
    }
}
