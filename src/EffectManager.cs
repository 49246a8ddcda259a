/*
 * Creates and cleans up the scene's effects. Start fills prefabsList from the inspector fields in
 * a fixed order. CreateEffect instantiates the entry at the EffectType's integer value, registers
 * its EffectBase and plays it by default. Update destroys each registered effect whose IsPlaying
 * is false, so an effect created with isAutoPlay false is destroyed on the next Update unless Play
 * is called first. CanFinishLevel reports whether every live effect allows the level to end.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections.Generic;

    public class EffectManager : wqLocalSingletonBehaviour<EffectManager>
    {

        #region members

        /// <summary>
        /// These are scratch fields that each CreateEffect call overwrites. Callers should keep the
        /// returned reference instead.
        /// </summary>
        GameObject effectObj;
        EffectBase effect;

        public GameObject effectFinishLevel;
        public GameObject effectBuildingEnd;
        public GameObject effectBuildingLevelUp;
        public GameObject effectBuildingLoop;
        public GameObject effectStoneDestruction;
        public GameObject effectWoodDestruction;
        public GameObject effectWorkSpark;
        public GameObject effectFallDownResource;
        public GameObject effectFlyUpResurces;
        public GameObject effectResourceGroup;
        public GameObject effectFarmGrow;
        public GameObject effectItemFly;
        public GameObject effectSeed;
        public GameObject effectCommonMagic;
        public GameObject effectBoostAvailable;
        public GameObject effectButterflies;

        List<GameObject> prefabsList = new List<GameObject>();
        List<EffectBase> effectsList = new List<EffectBase>();

        #endregion


        #region methods

        /// <summary>
        /// The position in this list is the index CreateEffect looks up, so EffectType's values
        /// must match this order. For example, effectItemFly sits at index 11. CreateEffect called
        /// before Start has run finds the list empty.
        /// </summary>
        void Start()
        {
            prefabsList.Add(effectFinishLevel);
            prefabsList.Add(effectBuildingEnd);
            prefabsList.Add(effectBuildingLevelUp);
            prefabsList.Add(effectBuildingLoop);
            prefabsList.Add(effectStoneDestruction);
            prefabsList.Add(effectWoodDestruction);
            prefabsList.Add(effectWorkSpark);
            prefabsList.Add(effectFallDownResource);
            prefabsList.Add(effectFlyUpResurces);
            prefabsList.Add(effectResourceGroup);
            prefabsList.Add(effectFarmGrow);
            prefabsList.Add(effectItemFly);
            prefabsList.Add(effectSeed);
            prefabsList.Add(effectCommonMagic);
            prefabsList.Add(effectBoostAvailable);
            prefabsList.Add(effectButterflies);
        }

        /// <summary>
        /// The same field counts in both Update and CanFinishLevel.
        /// </summary>
        int i = 0;

        void Update()
        {
            i = 0;
            // The index only moves on when an effect is kept, because RemoveAt shifts the next
            // entry into the same slot. For [stopped, playing, stopped], it removes at 0, keeps at
            // 0, then removes at 1, leaving [playing].
            while (i < effectsList.Count)
            {
                if (!effectsList[i].IsPlaying)
                {
                    Destroy(effectsList[i].gameObject);
                    effectsList.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        public EffectBase CreateEffect(EffectType type, bool isAutoPlay = true)
        {
            // The prefab needs an EffectBase on its root object for the register and Play steps to
            // work.
            effectObj = Instantiate(prefabsList[(int)type]);
            effect = effectObj.GetComponent<EffectBase>();
            
            effectsList.Add(effect);

            if(isAutoPlay)
                effect.Play();

            return effect;
        }

        public EffectBase CreateEffect(EffectType type, Transform parent, bool isAutoPlay = true)
        {
            effectObj = Instantiate(prefabsList[(int)type]);
            effect = effectObj.GetComponent<EffectBase>();
            // With a null parent the effect stays at the scene root.
            if (parent != null)
            {
                effect.transform.parent = parent;
            }
            
            effectsList.Add(effect);

            if(isAutoPlay)
            effect.Play();

            return effect;
        }

        public EffectBase CreateEffect(EffectType type, Vector3 worldPos, Transform parent = null, bool isAutoPlay = true)
        {
            // The position is set when the object is created. Setting transform.parent afterwards
            // keeps that world position.
            effectObj = Instantiate(prefabsList[(int)type], worldPos, Quaternion.identity);
            effect = effectObj.GetComponent<EffectBase>();
            if (parent != null)
            {
                effect.transform.parent = parent;
            }

            
            effectsList.Add(effect);

            if(isAutoPlay)
                effect.Play();

            return effect;
        }
        

        /// <summary>
        /// With no live effects this returns true.
        /// </summary>
        public bool CanFinishLevel()
        {
            for(i = 0; i < effectsList.Count; i++)
            {
                if (!effectsList[i].IsCanFinishLevel)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

    }
}
