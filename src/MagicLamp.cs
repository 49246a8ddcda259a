/*
 * A building that starts with the destroyed sprite for variant additionalInfo_2. On Restore it
 * switches to the intact sprite, marks itself restored and shows its effect; for example, variant
 * 1 goes from magiclamp_1_destroy to magiclamp_1.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class MagicLamp : BaseBuilding
	{
        [HideInInspector]
        public bool isRestore = false;
		public GameObject effect;
        public GameObject bees;

        public override void Init(ObjectType objType)
		{
			base.Init(objType);
			spriteObject.SetSprite(objectsAtlas, "magiclamp_" + additionalInfo_2.ToString() + "_destroy");
		}
        public void Restore()
        {
            spriteObject.SetSprite(objectsAtlas, "magiclamp_" + additionalInfo_2.ToString());
            isRestore = true;
			effect.SetActive (true);
        }
    }
}
