// Stand-in for tk2dUIProgressBar (2D Toolkit): a progress bar showing a Value from 0 to 1.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
    [SerializeField]
    private float percent = 0.0f;

    public float Value
    {
        get { return percent; }
        set { percent = Mathf.Clamp01(value); }
    }
}
