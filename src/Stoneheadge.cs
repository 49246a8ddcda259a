/*
 * A stonehenge piece whose sprite name comes from additionalInfo_2: a value of 3 shows
 * stonehenge_part_3_broken until Restore plays sparkles and switches to stonehenge_part_3_norm.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class Stoneheadge : BaseBuilding 
	{

	    [HideInInspector]
	    public bool isRestore;
		public override void Init (ObjectType objType)
		{
			base.Init(objType);
			spriteObject.SetSprite(objectsAtlas, "stonehenge_part_"+additionalInfo_2+"_broken");
			spriteObject.ForceCreateCollider();
		}

		public ParticleSystem sparkleParticles;

	    public void Restore()
	    {
	        sparkleParticles.Play();
	        spriteObject.SetSprite(objectsAtlas, "stonehenge_part_" + additionalInfo_2 + "_norm");
	        spriteObject.ForceCreateCollider();
	        isRestore = true;
	    }

	}
}
