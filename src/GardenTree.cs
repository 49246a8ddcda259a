/*
 * Runs a garden plot that SetState moves between bed, sprout and tree sprites, with the collider
 * rebuilt each time.
 */
namespace TimeManagerEngine
{
    using UnityEngine;


    public class GardenTree : BaseMapObject
    {
        public enum State
        {
            bed,
            sprout,
            tree
        }

        // State
        public State state = State.bed;

        public int treeNum;
        public GameObject bed;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            SetState(State.bed);
        }

        public void SetState(State newState)
        {
            this.state = newState;
            // The separate bed object shows only in the sprout and tree states and is hidden in
            // the bed state.
            bed.gameObject.SetActive(state != State.bed);
            if (this.state == State.bed)
            {
                spriteObject.SetSprite(objectsAtlas, "garden_bed_1");
            }
            else if (this.state == State.sprout)
            {
                spriteObject.SetSprite(objectsAtlas, "garden_sprout");
            }
            else if (this.state == State.tree)
            {
                // Example: treeNum 2 selects "garden_tress_2".
                spriteObject.SetSprite(objectsAtlas, "garden_tress_" + treeNum);
            }
            spriteObject.ForceCreateCollider();
        }
    }
}
