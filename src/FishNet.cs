/*
 * Runs a fish net that starts with a broken sprite and switches to the whole sprite when Restore
 * is called, setting isRestore. The collider is rebuilt on each switch.
 */
namespace TimeManagerEngine
{
    using UnityEngine;


    public class FishNet : BaseBuilding
    {
        [HideInInspector]
        public bool isRestore = false;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            this.spriteObject.SetSprite(this.objectsAtlas, "fish_net_broken");
            this.spriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
            this.spriteObject.SetSprite(this.objectsAtlas, "fish_net");
            this.spriteObject.ForceCreateCollider();
            this.isRestore = true;
        }
    }
}
