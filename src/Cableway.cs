using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// One station of a cableway. The two stations of a line share additionalInfo_2; restoring one
    /// restores both, and a unit that walks into one station comes out at the other.
    /// </summary>
    public class Cableway : BaseBuilding
    {
        [HideInInspector]
        public bool isRestore;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            spriteObject.SetSprite(objectsAtlas, "cableway_broken");
            spriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
            if (isRestore)
            {
                return;
            }

            Restore(true);
        }

        /// <summary>
        /// Moves the object to this station's work point, keeping its z depth.
        /// </summary>
        public void HandleMoveableObjectEnteredOtherPortal(BaseMoveableObject obj)
        {
            if (!isRestore)
            {
                return;
            }

            obj.transform.position = new Vector3(fakeWorkPoint.visualPoint.position.x, fakeWorkPoint.visualPoint.position.y, obj.transform.position.z);
        }

        /// <summary>
        /// The flag stops the recursion: the other station is restored without restoring this one
        /// again.
        /// </summary>
        private void Restore(bool restoreOtherStation)
        {
            isRestore = true;
            spriteObject.SetSprite(objectsAtlas, "cableway");
            spriteObject.ForceCreateCollider();

            if (restoreOtherStation)
            {
                Cableway otherStation = ObjectsManager.I.objectsList.FirstOrDefault(x => x != this && x.IsCableway && x.additionalInfo_2 == additionalInfo_2) as Cableway;
                if (otherStation != null && !otherStation.isRestore)
                {
                    otherStation.Restore(false);
                }
            }
        }
    }
}
