// Stand-in for tk2dBaseSprite (2D Toolkit): the base of the sprite components. Nothing is drawn; the
// sprite keeps its collection, sprite id (or the name it was asked for), colour and scale so that a
// screen can be printed. A sprite name that the collection does not hold is kept as it is, without a
// message, and CurrentSprite then carries that name with spriteId -1.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField]
    private tk2dSpriteCollectionData collection;
    [SerializeField]
    private int _spriteId = 0;
    [SerializeField]
    private string missingSpriteName;
    [SerializeField]
    private Color _color = Color.white;
    [SerializeField]
    private Vector3 _scale = Vector3.one;

    private tk2dSpriteDefinition missingSpriteDefinition;

    /// <summary>
    /// The definition shown: the collection's sprite at spriteId, or one carrying the name that was
    /// asked for when the collection has no such sprite; null when there is nothing to show.
    /// </summary>
    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            if (missingSpriteName != null)
            {
                if (missingSpriteDefinition == null || missingSpriteDefinition.name != missingSpriteName)
                {
                    missingSpriteDefinition = new tk2dSpriteDefinition { name = missingSpriteName };
                }
                return missingSpriteDefinition;
            }
            if (collection == null || _spriteId < 0 || _spriteId >= collection.spriteDefinitions.Length)
            {
                return null;
            }
            return collection.spriteDefinitions[_spriteId];
        }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    /// <summary>
    /// The alpha of color.
    /// </summary>
    public float alpha
    {
        get { return _color.a; }
        set { _color = new Color(_color.r, _color.g, _color.b, value); }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public bool SetSprite(string spriteName)
    {
        return SetSprite(collection, spriteName);
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        collection = newCollection;
        int id = newCollection != null ? newCollection.GetSpriteIdByName(spriteName) : -1;
        if (id < 0)
        {
            _spriteId = -1;
            missingSpriteName = spriteName;
            return false;
        }
        _spriteId = id;
        missingSpriteName = null;
        return true;
    }

    public void SetSprite(int newSpriteId)
    {
        _spriteId = newSpriteId;
        missingSpriteName = null;
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        collection = newCollection;
        SetSprite(newSpriteId);
    }

    /// <summary>
    /// Rebuilds the sprite's collider to the sprite's shape. Nothing has a shape here, so the
    /// object's collider stays as it is.
    /// </summary>
    public void ForceCreateCollider()
    {
    }
}
