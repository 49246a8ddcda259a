/*
 * Flies an obstacle icon from one point to another along a quadratic Bézier arc with star
 * particles, then stops. The public Play overload marks the effect as playing, sets the obstacle's
 * look from the object type and starts the Flying coroutine.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections;

    public class EffectItemFly : EffectBase
    {

        #region members

        public ParticleSystem starParticles;

        public Obstacle obstacle;

        #endregion


        #region methods

        public void Play(Vector3 from, Vector3 to, ObjectType type)
        {
            Play();

            obstacle.Init(type);

            StartCoroutine(Flying(from, to));
        }

        IEnumerator Flying(Vector3 from, Vector3 to)
        {
            // The flight stays in the target's depth plane.
            from.z = to.z;

            Vector3 fly_direction = to - from;
            float distance = fly_direction.magnitude;

            fly_direction.Normalize();

            Vector3 middle_pnt = from + fly_direction * (distance / 2f);
            // The control point is halfway along the line, raised 100 units above the higher end.
            // For a flight from (0,0) to (200,0) it is (100,100).
            middle_pnt.y = Mathf.Max(from.y, to.y) + 100f;

            float flying_speed = 350f;
            float curr_distance = 0f;

            Vector3 currValue = Vector3.zero;
            Vector3 currPos = Vector3.zero;

            starParticles.Play();

            while (curr_distance < distance)
            {
                // Progress moves along the straight-line length at 350 units a second of
                // AppTimer's GUI delta, so a 700-unit flight takes about two seconds. The ratio
                // can pass 1 on the last step, and the assignment after the loop puts the icon
                // exactly on the target.
                currValue = fly_direction * flying_speed * AppTimer.Instance.guiDTime;
                curr_distance += currValue.magnitude;
                currPos = GetCurveValue(from, middle_pnt, to, curr_distance / distance);
                transform.position = currPos;
                yield return 0;
            }

            transform.position = to;

            yield return new WaitForSeconds(0.15f);

            starParticles.Stop();

            Stop();
        }

        /// <summary>
        /// Evaluates the quadratic Bézier (1−t)²·p0 + 2t(1−t)·p1 + t²·p2. For the example above at
        /// t = 0.5 this gives 0.25·(0,0) + 0.5·(100,100) + 0.25·(200,0) = (100,50).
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
