/*
 * Runs a dead tree that Restore brings back. Init hides the flower sprite. Restore plays leaf
 * particles and, after 0.6 s, switches to a restored tree sprite and shows the flowers. Because of
 * ExecuteInEditMode, Update also runs in the editor and sends UpdateColors to the flower sprite
 * every frame.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections;


    [ExecuteInEditMode]
    public class DeadTree : BaseMapObject
    {
        public bool isRestored;

        public tk2dSprite sprite_flowers;
        public ParticleSystem leafParticles;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            this.isRestored = false;
            sprite_flowers.GetComponent<Renderer>().enabled = false;
        }

        public void Restore()
        {
            StartCoroutine(IE_Restoring());
        }

        protected override void Update()
        {
            base.Update();
            // runtime shader in editor
            if (sprite_flowers != null)
            {
                sprite_flowers.SendMessage("UpdateColors",SendMessageOptions.DontRequireReceiver);
            }
        }

        IEnumerator IE_Restoring()
        {
            leafParticles.Play();
            yield return new WaitForSeconds(0.6f);
            // isRestored only becomes true after the delay, not when Restore is called.
            this.isRestored = true;
            // Example: additionalInfo_2 = 3 selects "garden_tress_3".
            this.spriteObject.SetSprite(this.objectsAtlas, "garden_tress_" + additionalInfo_2);
            this.sprite_flowers.GetComponent<Renderer>().enabled = true;
        }
    }
}
