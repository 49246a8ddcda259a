/*
 * Shows the tower sprite on Init. Restore leaves the sprite unchanged and only switches on signal
 * and sets isRestore.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class Tower : BaseBuilding 
	{
	    [HideInInspector]
	    public bool isRestore;

		[SerializeField]
		private GameObject signal;
		
		public override void Init (ObjectType objType)
		{
			base.Init(objType);
			spriteObject.SetSprite(objectsAtlas, "tower");
			spriteObject.ForceCreateCollider();
		}
        public void Restore()
	    {
			signal.SetActive(true);
	        isRestore = true;
	    }
	}
}
