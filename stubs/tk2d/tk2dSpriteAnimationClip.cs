// Stand-in for tk2dSpriteAnimationClip (2D Toolkit): a named clip of frames played at fps frames per
// second with a wrap mode.

[System.Serializable]
public class tk2dSpriteAnimationClip
{
    public enum WrapMode
    {
        Loop,
        Once
    }

    public string name = "Default";
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public float fps = 30.0f;
    public WrapMode wrapMode = WrapMode.Loop;
}
