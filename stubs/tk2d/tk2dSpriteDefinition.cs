// Stand-in for tk2dSpriteDefinition (2D Toolkit): one sprite of a sprite collection. Nothing is drawn,
// so a definition keeps only the sprite's name.

[System.Serializable]
public class tk2dSpriteDefinition
{
    public string name;
}
