// Stand-in for tk2dSpriteCollectionData (2D Toolkit): a sprite collection (atlas), a component on an
// object that the host keeps with the prefabs. The host fills spriteDefinitions with the sprite names;
// a sprite's id is its index in that array.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    /// <summary>
    /// The index of the sprite with this name, or -1 when the collection has none.
    /// </summary>
    public int GetSpriteIdByName(string name)
    {
        for (int i = 0; i < spriteDefinitions.Length; i++)
        {
            if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
            {
                return i;
            }
        }
        return -1;
    }
}
