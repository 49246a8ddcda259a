/*
 * Places a sleeping figure on its path point, turns its model toward spawnPoint, and plays a death
 * animation before a fixed 10-second destroy delay.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine
{
	public class Sleepyhead : BaseMapObject
	{
		public Animator animator;
		public Transform modelPivot;
		public Renderer renderer_pathBlocker;

		public override void Init (ObjectType objType)
		{
			base.Init(objType);

			var position = objectPathPoint.PointPosition;
			transform.position = position + BaseMoveableObject.WorkersLayer;
			transform.localEulerAngles = new Vector3(-30, 0, 0);

			// change model rotation
			var spr_position = modelPivot.localPosition;
			var path_point_position = spawnPoint;

			spr_position.z = spawnPoint.z;

			var dir = path_point_position - spr_position;
			dir.Normalize();
			// The angle is measured from local up, with its sign taken from x: a direction of
			// (1,0,0) gives 90 degrees and (-1,0,0) gives -90.
			var dot = Vector3.Dot(dir, Vector3.up);
			var angle = Mathf.Acos(dot) * Mathf.Rad2Deg;
			if (dir.x < 0)
				angle *= -1;
			modelPivot.localEulerAngles = new Vector3(0, angle, 0);
		}

		public void PlayDeathAnim ()
		{
			GetComponent<Collider>().enabled = false;
			uiItem.enabled = false;

			animator.Play("sleepDead");
		}

		public override bool DeInit (bool destroy, float destroyDelay)
		{
			// Whatever delay is passed in is ignored.
			destroyDelay = 10;
			return base.DeInit(destroy, destroyDelay);
		}
	}
}
