/*
 * Runs a farm that counts boosted game time until its production time is reached, then switches to
 * a finished sprite and stops counting. Half a second before that it starts a grow effect, at most
 * one at a time. A farm loaded as destroyed shows a ruined sprite and does nothing until Restore
 * calls InitFarm.
 */
namespace TimeManagerEngine
{
    using UnityEngine;


    public class Farm : BaseBuilding
    {
        public FarmType farmType;
        public bool isDestroyed;
        public float timeSinceLastProduct;
        public float timeBetweenProduct;

        public bool productionCompleted;
        bool isEffectPlaying;
        float effTimeOff = 0.5f;

        public override void Init(ObjectType objType)
        {
            // Farm type is the offset from Obj_Farm01. Example: Obj_Farm01 + 2 gives FarmType 2.
            int farmTypes = (int)objType - (int)ObjectType.Obj_Farm01;
            this.farmType = (FarmType)farmTypes;
            // Set before base.Init, so the destroyed state is known when setup branches below.
            this.isDestroyed = this.additionalInfo_1 == 1;
            this.productionCompleted = false;

            base.Init(objType);

            if (!this.isDestroyed)
            {
                InitFarm();
            }
            else
            {
                this.spriteObject.SetSprite(this.objectsAtlas, "farm_destroyed");
            }
        }

        public void InitFarm()
        {
            this.timeBetweenProduct = ObjectsDataManager.Instance.GetProductionTime(this.ObjectType);
            this.timeSinceLastProduct = 0;
            this.productionCompleted = false;
            this.spriteObject.SetSprite(this.objectsAtlas, "farm_norn");
        }

        protected override void Update()
        {
            base.Update();

            if (isDestroyed || productionCompleted) { return; }
            // Boosts scale the rate. Example: coefficient 2 with 0.1 s of game time adds 0.2.
            this.timeSinceLastProduct += AppTimer.I.gameDTime * BoostsManager.I.WorkSpeedCoeff;
            // Once completed, Update returns early, so counting stops until InitFarm resets it.
            if (this.timeSinceLastProduct >= this.timeBetweenProduct)
            {
                this.productionCompleted = true;
                this.spriteObject.SetSprite(this.objectsAtlas, GetSpriteName(ObjectType, additionalInfo_1, additionalInfo_2));
            }

            // Example: a 10 s production starts the effect at 9.5 s. If completion is reached in
            // the same frame, productionCompleted is already true and no effect starts.
            if (!productionCompleted && !isEffectPlaying && timeSinceLastProduct >= (timeBetweenProduct-effTimeOff))
            {
                isEffectPlaying = true;
                effectPos = transform.position;
                effectPos.z -= 20;
                spawnedEffect = EffectManager.I.CreateEffect(EffectType.kEffect_FarmGrow, effectPos,null, true);
                spawnedEffect.OnFinishEffect += HandleOnFinishEffect;
            }
        }

        void HandleOnFinishEffect()
        {
            isEffectPlaying = false;
        }

        /// <summary>
        /// Clears the destroyed flag and restarts production from zero with the normal sprite.
        /// </summary>
        public virtual void Restore()
        {
            this.isDestroyed = false;
            InitFarm();
        }
    }
}
