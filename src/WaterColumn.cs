/*
 * A water source whose first work point is the drawing spot; points from the third onward form a
 * queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
	public class WaterColumn : BaseMapObject
	{
		public WorkPoint waterPoint {
			get {
				return workPoints[0];
			}
		}

		public List<Fireman> queue = new List<Fireman>();
		public bool isDestroyed;
		public GameObject bucket;

		public override void Init (ObjectType objType)
		{
			// Read before base.Init. With additionalInfo_1 equal to 1 and additionalInfo_2 equal
			// to 1, the sprite is water_column_1_destroyed.
			isDestroyed = additionalInfo_1 == 1;
			base.Init(objType);
			spriteObject.SetSprite(objectsAtlas, "water_column_" + additionalInfo_2 + (isDestroyed ? "_destroyed" : string.Empty));

			if (additionalInfo_2 == 2)
			{
				bucket.transform.localPosition = new Vector3(30.6f, -69f, -9f);
			}
		}

	    public void Restore()
	    {
	        isDestroyed = false;
	        spriteObject.SetSprite(objectsAtlas, spriteObject.CurrentSprite.name.Replace("_destroyed", string.Empty));

	    }

		public WorkPoint GetFreeQueuePoint()
	    {
	        if (waterPoint.IsFree)
	            return waterPoint;
	        
	        // Skips indices 0 and 1 and returns the first free point, or null when all are taken.
	        return workPoints.Skip(2).FirstOrDefault(a => a.IsFree);
	    }
	}
}
