/*
 * Runs a holiday table that Restore switches to a randomly chosen lit sprite, setting isRestore
 * and rebuilding the collider.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine
{
    public class HolidayTable : BaseBuilding
    {
        [HideInInspector]
        public bool isRestore = false;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            spriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
            // The integer Random.Range excludes its upper bound, so the sprite is
            // holiday_table_1_on or holiday_table_2_on.
            spriteObject.SetSprite(objectsAtlas, String.Format("holiday_table_{0}_on", UnityEngine.Random.Range(1,3)));
            spriteObject.ForceCreateCollider();
            isRestore = true;
        }
    }
}
