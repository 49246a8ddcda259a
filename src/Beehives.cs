using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Beehives show their destroyed sprite, picked by additionalInfo_2, until Restore. The bees
    /// with the same additionalInfo_2 leave when the hives are restored (ObjectsManager).
    /// </summary>
    public class Beehives : BaseBuilding
    {
        [HideInInspector]
        public bool isRestore = false;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            spriteObject.SetSprite(objectsAtlas, "beehives_" + additionalInfo_2.ToString() + "_destroy");
            spriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
            spriteObject.SetSprite(objectsAtlas, "beehives_" + additionalInfo_2.ToString());
            spriteObject.ForceCreateCollider();
            isRestore = true;
        }
    }
}
