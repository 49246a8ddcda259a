// Stand-in for tk2dSpriteAnimationFrame (2D Toolkit): one frame of a sprite animation clip, the sprite
// it shows and the event it raises when reached (triggerEvent).

[System.Serializable]
public class tk2dSpriteAnimationFrame
{
    public tk2dSpriteCollectionData spriteCollection;
    public int spriteId;
    public bool triggerEvent = false;
    public string eventInfo = "";
}
