// Stand-in for tk2dSpriteAnimationClip (2D Toolkit): a named clip of frames played at fps frames per
// second with a wrap mode.

[System.Serializable]
public class tk2dSpriteAnimationClip
{
    public enum WrapMode
    {
        Loop,
        LoopSection,
        Once,
        PingPong,
        Single
    }

    public string name = "Default";
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public float fps = 30.0f;
    /// <summary>
    /// First frame of the looped part for WrapMode.LoopSection.
    /// </summary>
    public int loopStart = 0;
    public WrapMode wrapMode = WrapMode.Loop;
}
