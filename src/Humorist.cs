/*
 * Humorist unit whose work is a game-time countdown set by its home's level, with its model hidden
 * while it works.
 */
using System;
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Humorist : Unit
    {
        public float currentTime;
        public float maxTime;

        /// <summary>
        /// Level 1 gives 20 seconds, level 2 gives 30 and level 3 gives 40; any other level, or no
        /// home, gives 20. The setter discards its value.
        /// </summary>
        private float SpeedUpTime
        {
            get
            {
                if (objectHouse == null)
                {
                    return 20f;
                }
                switch (objectHouse.level)
                {
                    case 1:
                        return 20f;
                    case 2:
                        return 30f;
                    case 3:
                        return 40f;
                    default:
                        return 20f;
                }
            }
            set { }
        }

        /// <summary>
        /// The duration argument is ignored. The loop counts unboosted game time up to SpeedUpTime,
        /// so a level-2 home runs 30 game seconds.
        /// </summary>
        protected override IEnumerator AnimateWork(float duration, Action callback)
        {
            PlayAnimation(ActionType.Act_None, "idle");
            currentTime = 0;
            maxTime = SpeedUpTime;


            PlayAnimation(currentAction, "Work");
            CallSoundAccordingToAction(currentAction);

            while (currentTime < maxTime)
            {
                currentTime += AppTimer.I.gameDTime;
                if (currWorkPanel != null)
                {
                    currWorkPanel.UpdateFill(maxTime, currentTime);
                }
                yield return null;
            }

            if (callback != null)
            {
                callback();
            }
        }

        protected override void OnWorkObjectReached()
        {
            SetVisibleCharacterModel(false);
            base.OnWorkObjectReached();
        }

        protected override void RunToHouse()
        {
            SetVisibleCharacterModel(true);
            base.RunToHouse();
        }

        /// <summary>
        /// Setting maxTime to 0 ends the work loop on its next frame. The callback passed to
        /// AnimateWork then runs, and that callback is the base class's OnWorkComplete.
        /// </summary>
        public void OnWorkComplete()
        {
            maxTime = 0f;
        }
    }
}
