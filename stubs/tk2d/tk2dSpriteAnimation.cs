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
        int id = GetClipIdByName(name);
        return id >= 0 ? clips[id] : null;
    }

    /// <summary>
    /// The index of the clip with this name, or -1.
    /// </summary>
    public int GetClipIdByName(string name)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i] != null && clips[i].name == name)
            {
                return i;
            }
        }
        return -1;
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
