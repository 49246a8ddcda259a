// Stand-in for tk2dSpriteAnimation (2D Toolkit): an animation library, a component on an object that
// the host keeps with the prefabs, holding the clips that animators play by name or index.
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    /// <summary>
    /// The clip with this name, or null.
    /// </summary>
    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        foreach (tk2dSpriteAnimationClip clip in clips)
        {
            if (clip != null && clip.name == name)
            {
                return clip;
            }
        }
        return null;
    }

    /// <summary>
    /// The clip at this index, or null when it is out of range.
    /// </summary>
    public tk2dSpriteAnimationClip GetClipById(int id)
    {
        if (id < 0 || id >= clips.Length)
        {
            return null;
        }
        return clips[id];
    }
}
