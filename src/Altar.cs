/*
 * Runs a production building that stays idle until it is restored, then produces resources in a
 * fixed rotation with a random delay between them. Init parses a digit configuration from
 * additionalInfo_2 and picks the broken or normal sprite from additionalInfo_1. A value of 1 marks
 * the altar restored at once, and Restore makes the same switch later during play. ShouldProduce
 * gates the base production on isRestored, GetProductionTime draws each delay, and GetResType
 * walks the parsed resource list in a cycle.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Altar : ProductionBuilding
    {
        [HideInInspector]
        public bool isRestored;

        private int minProductionDelay;
        private int maxProductionDelay;
        /// <summary>
        /// Resources in production order, one entry for each digit of the configuration from the
        /// sixth digit on.
        /// </summary>
        private ResourceType[] productionResources;
        
        /// <summary>
        /// Used in place of additionalInfo_2 whenever that value has fewer than six digits; it is
        /// read with the same digit layout.
        /// </summary>
        private const string DEFAULT_CONFIG_STR = "11215213";

        /// <summary>
        /// Index of the next resource GetResType hands out; restoring resets it to 0.
        /// </summary>
        private int currentResourceIndex;
        
        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            // Parsing runs before Restored so the delays and resource list exist before production
            // can start.
            ParseAdditionalInfo2();

            if (additionalInfo_1 == 0)
            {
                spriteObject.SetSprite(objectsAtlas, "altar_broken");
            }
            else if (additionalInfo_1 == 1)
            {
                spriteObject.SetSprite(objectsAtlas, "altar_normal");
            }

            // The collider is rebuilt after the sprite is set so that it matches the chosen
            // sprite.
            spriteObject.ForceCreateCollider();
            
            if (additionalInfo_1 == 1)
                Restored();
        }
        
        private void ParseAdditionalInfo2()
        {
            // The first digit is never read. For example, 1051203 gives a minimum delay of 5, a
            // maximum of 12, and the resources Food then Wood from the digits 0 and 3.
            string str = additionalInfo_2.ToString();

            if (str.Length < 6)
            {
                str = DEFAULT_CONFIG_STR;
            }

            //digits 2-3 of additionalInfo_2 - min prod_delay
            minProductionDelay = int.Parse(str[1].ToString() + str[2].ToString());

            //digits 4-5 of additionalInfo_2 - max prod_delay
            maxProductionDelay = int.Parse(str[3].ToString() + str[4].ToString());

            //6+ - produced resources
            productionResources = new ResourceType[str.Length - 5];
            for (int i = 5; i < str.Length; i++)
            {
                ResourceType resource;
                switch (int.Parse(str[i].ToString()))
                {
                    case 0: resource = ResourceType.Res_Food;
                        break;
                    case 1: resource = ResourceType.Res_Gem;
                        break;
                    case 2: resource = ResourceType.Res_Stone;
                        break;
                    case 3: resource = ResourceType.Res_Wood;
                        break;
                    // A digit from 4 to 9 also maps to Food.
                    default: resource = ResourceType.Res_Food;
                        break;
                }
                productionResources[i - 5] = resource;
            }
        }

        private void Restored()
        {
            isRestored = true;
            currentResourceIndex = 0;
        }

        public void Restore()
        {
            spriteObject.SetSprite(objectsAtlas, "altar_normal");
            spriteObject.ForceCreateCollider();
            Restored();
        }
        
        protected override int GetProductionTime()
        {
            // The integer Random.Range excludes its upper bound, so the +1 makes the maximum
            // reachable: with 5 and 12 the result lies in 5..12.
            return UnityEngine.Random.Range(minProductionDelay, maxProductionDelay + 1);
        }
        
        protected override ObjectType GetResType()
        {
            ResourceType resource = productionResources[currentResourceIndex];

            currentResourceIndex++;
            // Wraps the index, so with two resources the calls return entries 0, 1, 0, 1 and so
            // on.
            currentResourceIndex %= productionResources.Length;

            // Converts by member name, so ObjectType needs a member spelled exactly like each
            // ResourceType value, or Enum.Parse throws.
            return (ObjectType)System.Enum.Parse(typeof(ObjectType), resource.ToString());
        }

        protected override bool ShouldProduce()
        {
            return base.ShouldProduce() && isRestored;
        }

        protected override AudioClipId GetAudioClipId()
        {
            return AudioClipId.sound_altar;
        }
    }
}
