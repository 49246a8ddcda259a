/*
 * Links portals in pairs and teleports moving objects between them. Each portal pairs with the
 * next one whose additionalInfo_1 and additionalInfo_2 both match, using a static list of unpaired
 * portals. Because additionalInfo_1 == 1 also means the portal starts inactive, both portals of a
 * pair start in the same state. Activating either portal activates both.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    //Water_Building_Magic_Portal_Destroyed = additionalInfo_1 == 1
    public class Portal : BaseBuilding
    {
        [HideInInspector]
        public bool isActivated;
        
        Portal otherPortal;

        public override void Init(ObjectType objType)
        {
			base.Init(objType);
            isActivated = !(additionalInfo_1 == 1);
			spriteObject.ForceCreateCollider();

            if (otherPortal == null)
            {
                FindOtherPortal();
            }
        }

        void FindOtherPortal()
        {
            if (portalsHaventOtherPortal != null)
            {
                // Example: portal A with (1, 5) finds nothing and is added to the list. Portal B
                // with (1, 5) then finds A, the two are linked, A leaves the list, and the empty
                // list is set to null.
                if ((otherPortal = portalsHaventOtherPortal.FirstOrDefault(x => x.additionalInfo_1.Equals(additionalInfo_1) && x.additionalInfo_2.Equals(additionalInfo_2))) != null)
                {
                    otherPortal.otherPortal = this;
                    portalsHaventOtherPortal.Remove(otherPortal);

                    if (portalsHaventOtherPortal.Count == 0)
                    {
                        portalsHaventOtherPortal = null;
                    }
                }
                else
                {
                    portalsHaventOtherPortal.Add(this);
                }
            }
            else
            {
                portalsHaventOtherPortal = new List<Portal>();
                portalsHaventOtherPortal.Add(this);
            }
        }
        
        public void Activate()
        {
            if (isActivated)
            {
                return; 
			}

			Activate(true);
        }

        /// <summary>
        /// This portal is the exit: the object keeps its z and takes the x and y of this portal's
        /// fakeWorkPoint, and an effect plays at both portals. Requires otherPortal to be set.
        /// </summary>
        public void HandleMoveableObjectEnteredOtherPortal(BaseMoveableObject obj)
        {
            if (!isActivated)
            {
                return;
            }

            obj.transform.position = new Vector3(fakeWorkPoint.visualPoint.position.x, fakeWorkPoint.visualPoint.position.y, obj.transform.position.z);
            CreateUnitTeleportedEffect();
            otherPortal.CreateUnitTeleportedEffect();
            AudioManager.I.PlaySound(AudioClipId.sound_portal);
        }

        private void CreateUnitTeleportedEffect()
        {
            // The effect is placed 20 units lower in z than the portal.
            effectPos = transform.position;
            effectPos.z -= 20;
            spawnedEffect = EffectManager.I.CreateEffect(EffectType.kEffect_FarmGrow, effectPos, null);
        }   
        
        private void Activate(bool activateOtherPortal)
        {
		    isActivated = true;
			// Removes the _disabled suffix from the current sprite name to show the active sprite.
			spriteObject.SetSprite(objectsAtlas, spriteObject.CurrentSprite.name.Replace("_disabled", string.Empty));
			spriteObject.ForceCreateCollider();

			// The partner is called with false so that activation does not bounce back.
			if (activateOtherPortal)
			{
				otherPortal.Activate(false);
			}
		}

        static List<Portal> portalsHaventOtherPortal = null;
	}
}
