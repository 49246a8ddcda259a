/*
 * A barn building shown in one of three repair stages, where each stage pairs a sprite with a
 * choice of which of two effect objects is visible. Init starts the barn in the destroyed stage,
 * and SetState switches between stages. Restore jumps straight to the intact sprite. Both Restore
 * and the full stage set isRestore.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
	public class Barn : BaseBuilding
	{
		public State state = State.destroyed;
        [HideInInspector]
        public bool isRestore = false;
        /// <summary>
        /// Needs at least two entries. Only the mid stage switches index 0 on, and only the
        /// destroyed stage switches index 1 on. The destroyed stage leaves index 0 as it was.
        /// </summary>
        public List<GameObject> effects = new List<GameObject>();
        public GameObject bees;

        public override void Init(ObjectType objType)
		{
			base.Init(objType);
			SetState(State.destroyed);
			// The sprite name is built from the variant number; for example, additionalInfo_2 of 2
			// gives barn_2_destroy.
			spriteObject.SetSprite(objectsAtlas, "barn_" + additionalInfo_2.ToString() + "_destroy");
		}
        public void Restore()
        {
            spriteObject.SetSprite(objectsAtlas, "barn_" + additionalInfo_2.ToString());
            isRestore = true;
			effects [0].SetActive (false);
			effects [1].SetActive (false);
        }

        public void SetState(State newState)
		{
			state = newState;

			switch (state)
			{
				case State.destroyed:
					spriteObject.SetSprite(objectsAtlas, "barn_" + additionalInfo_2.ToString() + "_destroy");				
				effects[1].SetActive(true);
				break;

				case State.mid:
				effects[0].SetActive(true);
				effects[1].SetActive(false);
					spriteObject.SetSprite (objectsAtlas, "barn_" + additionalInfo_2.ToString () + "_destroy");
				break;
				
				case State.full:
				effects[0].SetActive(false);
				effects[1].SetActive(false);
					spriteObject.SetSprite(objectsAtlas, "barn_" + additionalInfo_2.ToString());
                    isRestore = true;
                    break;
			}
			// Runs after the sprite swap in every stage, so the collider is built from the sprite
			// that was just set.
			spriteObject.ForceCreateCollider();
		}
		
		public enum State
		{
			destroyed,
			mid,
			full
		}
	}
}
