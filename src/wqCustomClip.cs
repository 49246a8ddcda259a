/*
 * Holds up to ten animation curves that describe offsets over time: position, scale and Euler
 * angles for each axis, plus alpha. Awake finds the clip's length as the latest end time among the
 * curves. The getters sample the curves at a given time, and IsAnimFinished compares that time
 * with the stored length. A curve that is null or has no keys gives 0 for its vector component,
 * and a missing alpha curve gives 1. Callers such as wqWindowCustomClip add the returned vectors
 * to a rest pose each frame and stop once IsAnimFinished returns true, so MaxAnimTime must be
 * computed in Awake before any playback.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class wqCustomClip : MonoBehaviour
    {
        [SerializeField]
        private AnimationCurve positionX;

        [SerializeField]
        private AnimationCurve positionY;

        [SerializeField]
        private AnimationCurve positionZ;

        [SerializeField]
        private AnimationCurve scaleX;

        [SerializeField]
        private AnimationCurve scaleY;

        [SerializeField]
        private AnimationCurve scaleZ;

        [SerializeField]
        private AnimationCurve eulerAngleX;

        [SerializeField]
        private AnimationCurve eulerAngleY;

        [SerializeField]
        private AnimationCurve eulerAngleZ;

        [SerializeField]
        private AnimationCurve alphaValue;

        /// <summary>
        /// Starts at 0, so a clip whose curves are all null or empty has length 0, and
        /// IsAnimFinished reports true at once for any non-negative time.
        /// </summary>
        private float maxAnimTime = 0;

        /// <summary>
        /// Only Awake computes this value. Replacing curves through the setters below afterwards
        /// leaves it unchanged, so a longer replacement curve is cut off at the old length.
        /// </summary>
        public float MaxAnimTime
        {
            get
            {
                return this.maxAnimTime;
            }
        }

        /// <summary>
        /// The curve setters only replace the stored reference and do not recompute MaxAnimTime.
        /// </summary>
        public AnimationCurve PositionX
        {
            get
            {
                return this.positionX;
            }

            set
            {
                this.positionX = value;
            }
        }

        public AnimationCurve PositionY
        {
            get
            {
                return this.positionY;
            }

            set
            {
                this.positionY = value;
            }
        }

        public AnimationCurve PositionZ
        {
            get
            {
                return this.positionZ;
            }

            set
            {
                this.positionZ = value;
            }
        }

        public AnimationCurve ScaleX
        {
            get
            {
                return this.scaleX;
            }

            set
            {
                this.scaleX = value;
            }
        }

        public AnimationCurve ScaleY
        {
            get
            {
                return this.scaleY;
            }

            set
            {
                this.scaleY = value;
            }
        }

        public AnimationCurve ScaleZ
        {
            get
            {
                return this.scaleZ;
            }

            set
            {
                this.scaleZ = value;
            }
        }

        public AnimationCurve EulerAngleX
        {
            get
            {
                return this.eulerAngleX;
            }

            set
            {
                this.eulerAngleX = value;
            }
        }

        public AnimationCurve EulerAngleY
        {
            get
            {
                return this.eulerAngleY;
            }

            set
            {
                this.eulerAngleY = value;
            }
        }

        public AnimationCurve EulerAngleZ
        {
            get
            {
                return this.eulerAngleZ;
            }

            set
            {
                this.eulerAngleZ = value;
            }
        }

        public AnimationCurve AlphaValue
        {
            get
            {
                return this.alphaValue;
            }

            set
            {
                this.alphaValue = value;
            }
        }

        /// <summary>
        /// Reads the time of each curve's last key, which is its end time because AnimationCurve
        /// keeps keys sorted by time, and keeps the largest. For example, position curves ending at
        /// 0.3 and an alpha curve ending at 0.5 give 0.5. Because the maximum starts at 0, curves
        /// that end at negative times leave the length at 0.
        /// </summary>
        private void Awake()
        {
            if (this.positionX != null && this.positionX.keys.Length > 0)
            {
                this.maxAnimTime = Mathf.Max(this.maxAnimTime, this.positionX.keys[this.positionX.keys.Length - 1].time);
            }

            if (this.positionY != null && this.positionY.keys.Length > 0)
            {
                this.maxAnimTime = Mathf.Max(this.maxAnimTime, this.positionY.keys[this.positionY.keys.Length - 1].time);
            }

            if (this.positionZ != null && this.positionZ.keys.Length > 0)
            {
                this.maxAnimTime = Mathf.Max(this.maxAnimTime, this.positionZ.keys[this.positionZ.keys.Length - 1].time);
            }

            if (this.scaleX != null && this.scaleX.keys.Length > 0)
            {
                this.maxAnimTime = Mathf.Max(this.maxAnimTime, this.scaleX.keys[this.scaleX.keys.Length - 1].time);
            }

            if (this.scaleY != null && this.scaleY.keys.Length > 0)
            {
                this.maxAnimTime = Mathf.Max(this.maxAnimTime, this.scaleY.keys[this.scaleY.keys.Length - 1].time);
            }

            if (this.scaleZ != null && this.scaleZ.keys.Length > 0)
            {
                this.maxAnimTime = Mathf.Max(this.maxAnimTime, this.scaleZ.keys[this.scaleZ.keys.Length - 1].time);
            }

            if (this.eulerAngleX != null && this.eulerAngleX.keys.Length > 0)
            {
                this.maxAnimTime = Mathf.Max(this.maxAnimTime, this.eulerAngleX.keys[this.eulerAngleX.keys.Length - 1].time);
            }

            if (this.eulerAngleY != null && this.eulerAngleY.keys.Length > 0)
            {
                this.maxAnimTime = Mathf.Max(this.maxAnimTime, this.eulerAngleY.keys[this.eulerAngleY.keys.Length - 1].time);
            }

            if (this.eulerAngleZ != null && this.eulerAngleZ.keys.Length > 0)
            {
                this.maxAnimTime = Mathf.Max(this.maxAnimTime, this.eulerAngleZ.keys[this.eulerAngleZ.keys.Length - 1].time);
            }

            if (this.alphaValue != null && this.alphaValue.keys.Length > 0)
            {
                this.maxAnimTime = Mathf.Max(this.maxAnimTime, this.alphaValue.keys[this.alphaValue.keys.Length - 1].time);
            }
        }

        /// <summary>
        /// Returns an offset, not an absolute position. An axis with no usable curve stays 0. Times
        /// past a curve's keys are sampled according to that curve's wrap mode.
        /// </summary>
        public Vector3 GetPosition(float animTime)
        {
            Vector3 result = Vector3.zero;

            if (this.positionX != null && this.positionX.keys.Length > 0)
            {
                result.x = this.positionX.Evaluate(animTime);
            }

            if (this.positionY != null && this.positionY.keys.Length > 0)
            {
                result.y = this.positionY.Evaluate(animTime);
            }

            if (this.positionZ != null && this.positionZ.keys.Length > 0)
            {
                result.z = this.positionZ.Evaluate(animTime);
            }

            return result;
        }

        /// <summary>
        /// Like the position getter, this returns an additive offset. An axis without a curve
        /// yields 0, which leaves that axis of the caller's default scale unchanged rather than
        /// collapsing it.
        /// </summary>
        public Vector3 GetScale(float animTime)
        {
            Vector3 result = Vector3.zero;

            if (this.scaleX != null && this.scaleX.keys.Length > 0)
            {
                result.x = this.scaleX.Evaluate(animTime);
            }

            if (this.scaleY != null && this.scaleY.keys.Length > 0)
            {
                result.y = this.scaleY.Evaluate(animTime);
            }

            if (this.scaleZ != null && this.scaleZ.keys.Length > 0)
            {
                result.z = this.scaleZ.Evaluate(animTime);
            }

            return result;
        }

        /// <summary>
        /// Each axis is sampled independently in degrees as an additive offset. Missing curves
        /// contribute 0, so that axis keeps the caller's default rotation.
        /// </summary>
        public Vector3 GetEulerAngles(float animTime)
        {
            Vector3 result = Vector3.zero;

            if (this.eulerAngleX != null && this.eulerAngleX.keys.Length > 0)
            {
                result.x = this.eulerAngleX.Evaluate(animTime);
            }

            if (this.eulerAngleY != null && this.eulerAngleY.keys.Length > 0)
            {
                result.y = this.eulerAngleY.Evaluate(animTime);
            }

            if (this.eulerAngleZ != null && this.eulerAngleZ.keys.Length > 0)
            {
                result.z = this.eulerAngleZ.Evaluate(animTime);
            }

            return result;
        }

        /// <summary>
        /// The sampled alpha is clamped to the 0 to 1 range, so an overshooting key of 1.2 yields 1
        /// and one of -0.3 yields 0. Without an alpha curve, the result is fully opaque.
        /// </summary>
        public float GetAlphaValue(float animTime)
        {
            if (this.alphaValue != null && this.alphaValue.keys.Length > 0)
            {
                return Mathf.Clamp(this.alphaValue.Evaluate(animTime), 0.0f, 1.0f);
            }

            return 1.0f;
        }

        /// <summary>
        /// Uses &gt;=, so a time exactly equal to the clip length already counts as finished.
        /// </summary>
        public bool IsAnimFinished(float animTime)
        {
            return animTime >= this.maxAnimTime;
        }
    }
}
