/*
 * Holds two inspector-set timings, a delay and a fade, and no behaviour.
 */
using UnityEngine;

public class ValueDecorAssetAnimator : MonoBehaviour {
    public float TimeDelay = 6f;
    public float TimeFade = 3f;

}
