/*
 * Sets a building's maximum and current level from its object type after the base initialisation.
 * Halls and farms get a maximum of 1, houses, production buildings and the specialist houses get
 * 3, and anything else gets 0.
 */
using UnityEngine;

namespace TimeManagerEngine
{

    public class BaseBuilding : BaseMapObject
    {
        [HeaderAttribute("BaseBuilding Fields")]
        [HideInInspector]
        public int level;
        [HideInInspector]
        public int maxLevel;
        [HideInInspector]
        public bool isBroken;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            maxLevel = 0;
            isBroken = false;

            if (IsHall || IsFarm)
            {
                maxLevel = 1;
            }
            else if (IsHouse || IsProductionBuilding || IsFiremanHouse || IsWizardHouse || IsHumoristHouse || IsHealerHouse)
            {
                maxLevel = 3;
            }

            // Farms, halls and healer houses are level 1 whatever their name. Other types take 1,
            // 2 or 3 from "01", "02" or "03" in the type name; a name with none of these leaves
            // level unchanged.
            if (objType.ToString().Contains("01") || IsFarm || IsHall || IsHealerHouse)
            {
                level = 1;
            }
            else if (objType.ToString().Contains("02"))
            {
                level = 2;
            }
            else if (objType.ToString().Contains("03"))
            {
                level = 3;
            }
        }
    }

}
