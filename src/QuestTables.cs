/*
 * Moves a quest object of type Obj_Quest_tables or Obst_gapr through three display stages. Init
 * starts GetGaprNumb, which waits 1.02 seconds, reads a variant number from a QuestObject in the
 * scene and calls SetState(bed). Moving to sprout links the object to a sibling QuestObject, adds
 * one table or gapr to the player's resources and advances that sibling's count of opened tables.
 * A gapr also plays a short tear animation.
 */
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
	public class QuestTables : BaseMapObject
	{
        

		public override void Init (ObjectType objType)
		{
			base.Init(objType);
			StartCoroutine(GetGaprNumb());
		}


        public enum State
        {
            bed = 0,
            sprout,
            tree,
        }

        public State state;  
		public int treeNum = 0;
		public GameObject bed;
        public QuestObject Rock_pass = null;
        public QuestObject Gap = null;
        /// <summary>
        /// Suffix appended to every gapr sprite name; for example, 2 gives gapr_stage_1_2.
        /// GetGaprNumb overwrites it.
        /// </summary>
        public int NumbGapr = 1;
        /// <summary>
        /// Each sprout call adds resources and increments the sibling's counter again. The sprout
        /// branches also require a parent transform to search.
        /// </summary>
        public void SetState(State newState)
        {
            state = newState;
            if (state == State.bed)
            {
                if(ObjectType == ObjectType.Obj_Quest_tables)
                {
                    spriteObject.SetSprite(objectsAtlas, "tables_stage_1");
                }
                
                if(ObjectType == ObjectType.Obst_gapr)
                {
                    
                    spriteObject.SetSprite(objectsAtlas, "gapr_stage_1_" + NumbGapr);
                }

            }
            else if (state == State.sprout)
            {
                if (ObjectType == ObjectType.Obj_Quest_tables)
                {

                    // The last sibling of type Obj_Rock_pass is used.
                    for (int i = 0; i < transform.parent.childCount; i++)
                    {
                        if (transform.parent.GetChild(i).GetComponent<QuestObject>() != null)
                        {
                            if (transform.parent.GetChild(i).GetComponent<QuestObject>().ObjectType == ObjectType.Obj_Rock_pass)
                            {
                                Rock_pass = transform.parent.GetChild(i).GetComponent<QuestObject>();
                            }
                        }
                    }
                    QuestSpecialOperation();
                    ShowTablesLight();
                }
                if(ObjectType == ObjectType.Obst_gapr)
                {
                    // As in the tables branch, the last sibling of type Obj_Gap is kept.
                    for (int i = 0; i < transform.parent.childCount; i++)
                    {
                        if (transform.parent.GetChild(i).GetComponent<QuestObject>() != null)
                        {
                            if (transform.parent.GetChild(i).GetComponent<QuestObject>().ObjectType == ObjectType.Obj_Gap)
                            {
                                Gap = transform.parent.GetChild(i).GetComponent<QuestObject>();
                            }
                        }
                    }

                    StartCoroutine(GaprAnimation());
                    QuestSpecialOperation();
                    ShowGap();
                }
            
            }
            else if (state == State.tree)
            {
                // Tables have no tree sprite, so for them only the collider is rebuilt.
                if (ObjectType == ObjectType.Obst_gapr)
                     {
                         spriteObject.SetSprite(objectsAtlas, "gapr_stage_4_" + NumbGapr);
                }
            }

            // For gapr sprout, GaprAnimation rebuilds the collider again after its last sprite.
            spriteObject.ForceCreateCollider();
        }

        public void ShowTablesLight()
        {
 
            // Picks the sign from the number of lights already on: 0 shows sign_2, and so on up to
            // 3, which shows sign_5; 4 keeps the current sprite. Rock_pass must already have been
            // found by SetState.
            switch(Rock_pass.GetCountTablesLight())
            {
                case 0:
                    spriteObject.SetSprite(objectsAtlas, "sign_2");
                    break;
                case 1:
                    spriteObject.SetSprite(objectsAtlas, "sign_3");
                    break;
                case 2:
                    spriteObject.SetSprite(objectsAtlas, "sign_4");
                    break;
                case 3:
                    spriteObject.SetSprite(objectsAtlas, "sign_5");
                    break;
                case 4:
                    break;
            }
            // Counted only after the sprite is chosen, so this table's sign reflects the tables
            // opened before it.
            Rock_pass.countOpenTables++;
            Rock_pass.ShowTablesLight();
        }

        public void ShowGap()
        {
            Gap.countOpenTables++;
            Gap.ShowOpenGap();
        }

        private void QuestSpecialOperation ()
	    {
	        // подсчет для пользователя
	        var price = new ResourcesAmount();
            if (ObjectType == ObjectType.Obj_Quest_tables)
                price.table = 1;
	        
            if (ObjectType == ObjectType.Obst_gapr)
                price.gapr = 1;
	        
            
	        Player.I.AddResources(price);
	    }


        /// <summary>
        /// Frames are spaced 0.02 seconds apart after the tear sound. With NumbGapr 3, the sprites
        /// run from gapr_stage_2_3 to gapr_stage_4_3.
        /// </summary>
        private IEnumerator GaprAnimation ()
        {
            AudioManager.I.PlaySound(AudioClipId.tear_tissue_small);
            yield return new WaitForSeconds (0.02f);
            spriteObject.SetSprite(objectsAtlas, "gapr_stage_2_" + NumbGapr);
            yield return new WaitForSeconds (0.02f);
            spriteObject.SetSprite(objectsAtlas, "gapr_stage_3_" + NumbGapr);
            yield return new WaitForSeconds (0.02f);
            spriteObject.SetSprite(objectsAtlas, "gapr_stage_4_" + NumbGapr);
            spriteObject.ForceCreateCollider();
            yield return new WaitForSeconds (0.02f);
        }

        private IEnumerator GetGaprNumb()
        {
            yield return new WaitForSeconds(1.02f);
            // Reads the variant from whichever QuestObject FindObjectOfType returns. Until this
            // runs, this class sets no sprite.
            NumbGapr = FindObjectOfType<QuestObject>().getGaprNumb();
            SetState(State.bed);
        }
    }
}
