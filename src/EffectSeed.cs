/*
 * Flies a seed sprite, chosen by index, from one point to another along a quadratic Bézier arc
 * with star particles. It then holds at the target. Stop comes two seconds after arrival for the
 * particles to run, plus half a second after they are stopped.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections;

    public class EffectSeed : EffectBase
    {

        #region members

        public tk2dSpriteCollectionData seedAtlas;
        public tk2dSprite seedSprite;
        public ParticleSystem starParticles;
        
        #endregion


        #region methods

        public void Play(Vector3 from, Vector3 to, int seedIndex)
        {
            Play();

            // Index 3, for example, asks for seed_magic_tree_3, which must exist in seedAtlas.
            seedSprite.SetSprite(seedAtlas, "seed_magic_tree_" + seedIndex.ToString());
            StartCoroutine(Flying(from, to));
        }

        IEnumerator Flying(Vector3 from, Vector3 to)
        {
            from.z = to.z;

            Vector3 fly_direction = to - from;
            float distance = fly_direction.magnitude;

            fly_direction.Normalize();

            Vector3 middle_pnt = from + fly_direction * (distance / 2f);
            // The arc peaks 200 units above the higher end, which is higher than the item-fly arc.
            middle_pnt.y = Mathf.Max(from.y, to.y) + 200f;
         
            // At 900 units a second, an 1800-unit flight takes about two seconds of AppTimer's GUI
            // time.
            float flying_speed = 900f;
            float curr_distance = 0f;

            Vector3 currValue = Vector3.zero;
            Vector3 currPos = Vector3.zero;

            starParticles.Play();

            while (curr_distance < distance)
            {
                currValue = fly_direction * flying_speed * AppTimer.Instance.guiDTime;
                curr_distance += currValue.magnitude;
                currPos = GetCurveValue(from, middle_pnt, to, curr_distance / distance);
                transform.position = currPos;
                yield return 0;
            }

            // The last step can carry the ratio past 1, and this snaps the seed onto the target.
            transform.position = to;

            yield return new WaitForSeconds(2f);

            starParticles.Stop();

            yield return new WaitForSeconds(0.5f);

            Stop();
        }

        /// <summary>
        /// This is the same quadratic Bézier as in EffectItemFly: t = 0 gives _p0 and t = 1 gives
        /// _p2 exactly.
        /// </summary>
        static Vector3 GetCurveValue(Vector3 _p0, Vector3 _p1, Vector3 _p2, float _t)
        {
            Vector3 pos = _p0 * ((1 - _t) * (1 - _t)) +
                               _p1 * (2 * _t * (1 - _t)) +
                               _p2 * (_t * _t);

            return pos;
        }

        #endregion

    }
}
