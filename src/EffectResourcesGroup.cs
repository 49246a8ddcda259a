/*
 * Spawns one resource popup for each resource with a positive amount, half a second apart, at the
 * given position, then stops itself. The popups are made through EffectManager, so each is tracked
 * and destroyed there independently of this group.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

    public class EffectResourcesGroup : EffectBase
    {

        #region methods

        public void Play(ResourcesAmount res, Vector3 objPos, EffectType type)
        {
            Play();

            StartCoroutine(EI_LoadingEffect(res, objPos, type));
        }

        IEnumerator EI_LoadingEffect(ResourcesAmount res, Vector3 objPos, EffectType type)
        {
            EffectBase eff = null;
            EffectResource effRes = null;

            Vector3 pos = Vector3.zero;
            // This walks every index below Res_MaxIndex and skips amounts of zero or less without
            // waiting. With two positive amounts, two popups appear and the group stops after one
            // second.
            for (int i = 0; i < (int)ResourceType.Res_MaxIndex; i++)
            {
                if (res[i] <= 0)
                {
                    continue;
                }
                
                // The prefab for the given type must carry an EffectResource, because its icon and
                // text are set next.
                eff = EffectManager.I.CreateEffect(type,true);

                effRes = eff.gameObject.GetComponent<EffectResource>();
                effRes.icon.SetIcon((ResourceType)i);
                effRes.value.text = res[i].ToString();

                // A fall-down popup shows the amount with a leading minus sign, and other types
                // show it bare.
                if (type == EffectType.kEffect_FallDownResource)
                {
                    effRes.value.text = "-" + res[i].ToString();
                }
                // Commit applies the text change to the mesh.
                effRes.value.Commit();
                pos = objPos;
                // Only x and y come from objPos, and the popup keeps its prefab's depth.
                pos.z = eff.transform.position.z;
                eff.transform.position = pos;

                yield return new WaitForSeconds(0.5f);
            }
            Stop();
        }

        
        
        #endregion

    }
}
