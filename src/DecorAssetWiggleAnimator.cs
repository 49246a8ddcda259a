/*
 * Swings an object back and forth around its z axis once Play is called, and keeps doing so for as
 * long as it runs. Play starts a half swing from 0 to angleDeflection. Each PlayWiggle coroutine
 * ends by starting Delay, which waits TimeDelay seconds and then starts the next full swing the
 * other way, so the two coroutines alternate without end. With unCorrectAnchor the component's own
 * transform turns and is shown in place of its parent; otherwise the parent turns.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{

    public class DecorAssetWiggleAnimator : MonoBehaviour
    {

        /// <summary>
        /// Swing limit in degrees; the motion runs between plus and minus this value.
        /// </summary>
        public float angleDeflection = 30.0f;
        public float TimeSwing = 5.0f;
        public float TimeDelay = 2.0f;
        public float TimeSlowSpeed = 0.02f;
        Transform goParent;

        bool isFirstWiggle = true;
        bool isLastAngleRight;
        float angleRight;
        float angleLeft;
        public bool unCorrectAnchor;
        public float anchorY;
        public float anchorX;
        public bool stone;

        void Start()
        {

            Init();
        }

        void Init()
        {
            // The limits are copied here, so later changes to angleDeflection do not affect them.
            angleRight = angleDeflection;
            angleLeft = -angleDeflection;
            // Requires a tk2dSprite on this object and a MeshRenderer on its parent; sprites whose
            // name contains "flower" are not shifted or swapped here.
            if (unCorrectAnchor && !GetComponent<tk2dSprite>().CurrentSprite.name.Contains("flower"))
            {
                transform.position = new Vector3(transform.position.x - anchorX, transform.position.y -anchorY, transform.position.z);
                goParent = this.gameObject.transform.parent;
                goParent.GetComponent<MeshRenderer>().enabled = false;
                GetComponent<MeshRenderer>().enabled = true;

            }

        }

        public void Play()
        {
            // The first swing toggles this to false, so Delay next runs right to left, then left
            // to right, and so on.
            isLastAngleRight = true;

            if (unCorrectAnchor)
            {
                goParent = this.gameObject.transform.parent;
                goParent.GetComponent<MeshRenderer>().enabled = false;
                GetComponent<MeshRenderer>().enabled = true;

                // The half swing from rest takes half of TimeSwing, matching the speed of a full
                // swing across both limits.
                StartCoroutine(PlayWiggle(0, angleDeflection, TimeSwing / 2, transform));
            }
            else
            {
                goParent = this.gameObject.transform.parent;
                StartCoroutine(PlayWiggle(0, angleDeflection, TimeSwing / 2, goParent));
            }
        }

        IEnumerator PlayWiggle(float angleStart, float angleEnd, float time, Transform transform)
        {
            float elapsedTime = 0.0f;

            float zStart = angleStart;
            float zCurrent = angleStart;

            // Original duration, kept as the cap for how far the slowdown below may stretch time.
            float starttime = time;



            while (elapsedTime < time)
            {
                elapsedTime += Time.deltaTime;
                zCurrent = Mathf.Lerp(zStart, angleEnd, (elapsedTime / time));
                transform.localRotation = Quaternion.Euler(0.0f, 0.0f, zCurrent);


                // Between 2/3 and 3/4 of the way, time grows by half of TimeSlowSpeed once per
                // frame while it stays within 1.6 times the original. This lowers elapsed/time and
                // eases the end of the swing; with 2.5 seconds the cap is 4.
                if (elapsedTime > time / 3 * 2 && elapsedTime < time / 4 * 3 && time <= starttime * 1.6)
                {

                    time += TimeSlowSpeed / 2;
                }
                    

                 // Past 3/4 the same growth continues up to twice the original, for example 5
                 // seconds for 2.5.
                 if (elapsedTime > time / 4 * 3 && time <= starttime * 2 )
                {

                    time = time + TimeSlowSpeed / 2;
                }
                       
                yield return null;
            }

            isLastAngleRight = !isLastAngleRight;
            StartCoroutine(Delay(TimeDelay));
        }

        IEnumerator Delay(float delayTime)
        {
            float elapsedTime = 0;

            while (elapsedTime < delayTime)
            {

                elapsedTime += Time.deltaTime;
                yield return null;
            }

            if (unCorrectAnchor)
            {

                if (isLastAngleRight)
                {
                    // This transform is the component's own; the PlayWiggle parameter of that name
                    // is not in scope here.
                    StartCoroutine(PlayWiggle(angleLeft, angleRight, TimeSwing, transform));
                }
                else
                {
                    StartCoroutine(PlayWiggle(angleRight, angleLeft, TimeSwing, transform));
                }
            }
            else
            {
                if (isLastAngleRight)
                {
                    StartCoroutine(PlayWiggle(angleLeft, angleRight, TimeSwing, goParent));
                }
                else
                {
                    StartCoroutine(PlayWiggle(angleRight, angleLeft, TimeSwing, goParent));
                }
            }


        }


    }
}
