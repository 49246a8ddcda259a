// Stand-in for UnityEngine.AnimationCurve and UnityEngine.Keyframe (Unity engine): no curve is given
// keys here, so a curve has none and evaluates to 0, as an empty curve does in Unity.
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
    }

    public class AnimationCurve
    {
        public Keyframe[] keys
        {
            get { return new Keyframe[0]; }
        }

        public float Evaluate(float time)
        {
            return 0f;
        }
    }
}
