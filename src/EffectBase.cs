/*
 * Base for visual effects. Play and Stop raise the start and finish events and flip IsPlaying,
 * which EffectManager checks every frame to destroy finished effects. A subclass that overrides
 * Play has to reach Stop in the end, or its object is never cleaned up.
 */
namespace TimeManagerEngine
{
    using UnityEngine;


    public class EffectBase : MonoBehaviour
    {

        #region delegates

        public delegate void EffectAction();
        public event EffectAction OnStartEffect;
        public event EffectAction OnFinishEffect;

        #endregion

        #region members

        bool isPlaying;
        public bool IsPlaying
        {
            get { return isPlaying; }
        }
        /// <summary>
        /// This starts true and nothing in this class changes it. EffectManager.CanFinishLevel
        /// reads it.
        /// </summary>
        private bool isCanFinishLevel = true;

        public bool IsCanFinishLevel
        {
            get
            {
                return isCanFinishLevel;
            }
        }
        #endregion

        #region methods

        public virtual void Play()
        {
            // The event fires before the flag is set, so a handler that reads IsPlaying during
            // OnStartEffect still sees false.
            if (OnStartEffect != null)
                OnStartEffect();
            isPlaying = true;
        }

        public virtual void Stop()
        {
            if (OnFinishEffect != null)
                OnFinishEffect();
            isPlaying = false;
        }
        #endregion
    }
}
