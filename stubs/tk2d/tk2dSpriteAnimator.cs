// Stand-in for tk2dSpriteAnimator (2D Toolkit): plays the clips of a tk2dSpriteAnimation library in
// virtual time (Update, Time.deltaTime). Each frame reached is shown on the tk2dBaseSprite of the same
// object, if there is one, and raises AnimationEventTriggered when its triggerEvent is set; a Once clip
// stops on its last frame and raises AnimationCompleted; a Single clip shows its first frame and does
// not play on.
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
    // Counts Play and Stop calls, so that a handler which plays or stops from inside an event ends
    // the processing of the clip it interrupted.
    private int playCount;

    private const double FrameMargin = 1e-6;

    public tk2dSpriteAnimation Library
    {
        get { return library; }
        set { library = value; }
    }

    public int DefaultClipId
    {
        get { return defaultClipId; }
        set { defaultClipId = value; }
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

    public bool IsPlaying(string name)
    {
        return playing && currentClip != null && currentClip.name == name;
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
        playing = clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single;
        EnterFrame(0);
    }

    public void Stop()
    {
        playCount++;
        playing = false;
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
            int frame = FrameAtStep(step);
            if (frame < 0)
            {
                // A Once clip has shown its last frame for a whole frame time.
                playing = false;
                if (AnimationCompleted != null)
                {
                    AnimationCompleted(this, currentClip);
                }
                return;
            }
            EnterFrame(frame);
        }
    }

    /// <summary>
    /// The frame shown after the given number of frame steps, by the clip's wrap mode; -1 when a Once
    /// clip has ended.
    /// </summary>
    private int FrameAtStep(int frameStep)
    {
        int length = currentClip.frames.Length;
        switch (currentClip.wrapMode)
        {
            case tk2dSpriteAnimationClip.WrapMode.Once:
                return frameStep < length ? frameStep : -1;
            case tk2dSpriteAnimationClip.WrapMode.LoopSection:
                int loopStart = Mathf.Clamp(currentClip.loopStart, 0, length - 1);
                return frameStep < length ? frameStep : loopStart + (frameStep - loopStart) % (length - loopStart);
            case tk2dSpriteAnimationClip.WrapMode.PingPong:
                if (length == 1)
                {
                    return 0;
                }
                int period = 2 * length - 2;
                int position = frameStep % period;
                return position < length ? position : period - position;
            case tk2dSpriteAnimationClip.WrapMode.Single:
                return 0;
            default:
                return frameStep % length;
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
