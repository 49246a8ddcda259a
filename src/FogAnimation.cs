/*
 * Animates a sprite's alpha and scale from two clips taken from ObjectsManager.I. Each clip has
 * its own cursor stored in a Vector3: x is the current time, y the direction, z the speed. The
 * cursors run forward to the clip's end and back to zero, over and over.
 */
using UnityEngine;

namespace TimeManagerEngine
{

    public class FogAnimation : MonoBehaviour
    {
        public tk2dBaseSprite sprite;
        [SerializeField, Tooltip("x -- curTime\ny -- sign\nz -- time scale")]
        private Vector3 alphaTimeInfo;
        [SerializeField, Tooltip("x -- curTime\ny -- sign\nz -- time scale")]
        private Vector3 scaleTimeInfo;

        private wqCustomClip clip_alpha;
        private wqCustomClip clip_scale;

        private void OnEnable()
        {
            // The clips are read again on every enable and the cursors restart from zero.
            var om = ObjectsManager.I;
            clip_alpha = om.clip_fog_alpha;
            clip_scale = om.clip_fog_scale;
            ResetTimeInfo(ref alphaTimeInfo);
            ResetTimeInfo(ref scaleTimeInfo);

            if (sprite == null)
            {
                sprite = GetComponent<tk2dBaseSprite>();
                if (sprite == null)
                {
                    // With no sprite found, the component disables itself so Update never uses a
                    // null sprite.
                    enabled = false;
                    return;
                }

            }
        }

        private void OnDisable()
        {

        }

        private void Update()
        {
            // A null clip leaves that sprite property untouched.
            if (clip_alpha != null)
            {
                sprite.alpha = clip_alpha.GetAlphaValue(alphaTimeInfo.x);
                IncCurTime(ref alphaTimeInfo, clip_alpha);
            }

            if (clip_scale != null)
            {
                sprite.scale = clip_scale.GetScale(scaleTimeInfo.x);
                IncCurTime(ref scaleTimeInfo, clip_scale);
            }
        }

        /// <summary>
        /// Clamps the cursor at either end and reverses its direction there, then advances it. For
        /// example, with z of 2 and y of -1, a 0.1 second frame lowers x by 0.2.
        /// </summary>
        private void IncCurTime(ref Vector3 timeInfo, wqCustomClip clip)
        {
            if (timeInfo.x < 0)
            {
                timeInfo.x = 0;
                timeInfo.y = 1;
            }
            if (clip.IsAnimFinished(timeInfo.x))
            {
                timeInfo.x = clip.MaxAnimTime;
                timeInfo.y = -1;
            }
            timeInfo.x += Time.deltaTime * timeInfo.z * timeInfo.y;
        }

        private void ResetTimeInfo(ref Vector3 timeInfo)
        {
            timeInfo.x = 0;
            timeInfo.y = 1;
            // A speed of zero would freeze the animation, so it becomes 1; any other inspector
            // value is kept.
            if (Mathf.Approximately(timeInfo.z, 0))
            {
                timeInfo.z = 1;
            }
        }
    }

}
