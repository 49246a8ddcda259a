// Stand-in for tk2dSpriteAnimator (2D Toolkit): plays the clips of a tk2dSpriteAnimation library in
// virtual time (Update, Time.deltaTime). Each frame reached is shown on the tk2dBaseSprite of the same
// object, if there is one, and raises AnimationEventTriggered when its triggerEvent is set; a Loop clip
// starts again after its last frame, a Once clip stops on it and raises AnimationCompleted.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
    [SerializeField]
    private tk2dSpriteAnimation library;
    [SerializeField]
    private int defaultClipId = 0;

    public bool playAutomatically = false;

    public event System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public event System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    private tk2dSpriteAnimationClip currentClip;
    private bool playing;
    // Frames of the clip passed since Play (0 = the first frame), and the part of the next frame
    // already played, in frames.
    private int step;
    private double frameTime;
    // Counts Play calls, so that a handler which plays from inside an event ends the processing of
    // the clip it interrupted.
    private int playCount;

    private const double FrameMargin = 1e-6;

    public tk2dSpriteAnimation Library
    {
        get { return library; }
        set { library = value; }
    }

    public tk2dSpriteAnimationClip DefaultClip
    {
        get { return library != null ? library.GetClipById(defaultClipId) : null; }
    }

    public tk2dSpriteAnimationClip CurrentClip
    {
        get { return currentClip; }
    }

    public bool Playing
    {
        get { return playing; }
    }

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        return library != null ? library.GetClipByName(name) : null;
    }

    private void Start()
    {
        if (playAutomatically)
        {
            Play(DefaultClip);
        }
    }

    /// <summary>
    /// Plays the current clip again from its first frame, or the default clip when none was played.
    /// </summary>
    public void Play()
    {
        if (currentClip == null)
        {
            currentClip = DefaultClip;
        }
        Play(currentClip);
    }

    public void Play(string name)
    {
        tk2dSpriteAnimationClip clip = GetClipByName(name);
        if (clip == null)
        {
            Debug.LogError("tk2dSpriteAnimator: unable to find clip named '" + name + "' in the library of " + gameObject.name);
            return;
        }
        Play(clip);
    }

    public void Play(tk2dSpriteAnimationClip clip)
    {
        playCount++;
        currentClip = clip;
        playing = false;
        step = 0;
        frameTime = 0.0;
        if (clip == null || clip.frames == null || clip.frames.Length == 0)
        {
            return;
        }
        playing = true;
        EnterFrame(0);
    }

    private void Update()
    {
        if (!playing || currentClip == null || currentClip.fps <= 0.0f)
        {
            return;
        }
        frameTime += (double)Time.deltaTime * currentClip.fps;
        int count = playCount;
        // The small margin keeps rounding from putting a frame change one engine frame late.
        while (frameTime >= 1.0 - FrameMargin && playing && count == playCount)
        {
            frameTime -= 1.0;
            step++;
            int length = currentClip.frames.Length;
            if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && step >= length)
            {
                // A Once clip has shown its last frame for a whole frame time.
                playing = false;
                if (AnimationCompleted != null)
                {
                    AnimationCompleted(this, currentClip);
                }
                return;
            }
            EnterFrame(step % length);
        }
    }

    private void EnterFrame(int frame)
    {
        tk2dSpriteAnimationClip clip = currentClip;
        tk2dSpriteAnimationFrame frameData = clip.frames[frame];
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        if (sprite != null && frameData != null)
        {
            if (frameData.spriteCollection != null)
            {
                sprite.SetSprite(frameData.spriteCollection, frameData.spriteId);
            }
            else
            {
                sprite.SetSprite(frameData.spriteId);
            }
        }
        if (frameData != null && frameData.triggerEvent && AnimationEventTriggered != null)
        {
            AnimationEventTriggered(this, clip, frame);
        }
    }
}
