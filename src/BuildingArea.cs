using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Building place: a build on it replaces it with the building named by objToBuild. The level
    /// data gives that type as the place's additionalInfo_1.
    /// </summary>
    public class BuildingArea : BaseMapObject
    {
        [HideInInspector]
        public ObjectType objToBuild;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            // The stored number goes through the same conversion as the type of the place itself.
            objToBuild = (ObjectType)GameConsts.UpdateObjType(additionalInfo_1);
        }
    }
}
