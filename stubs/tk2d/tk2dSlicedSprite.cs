// Stand-in for tk2dSlicedSprite (2D Toolkit): a nine-sliced sprite whose size is set in pixels.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField]
    private Vector2 _dimensions = new Vector2(50.0f, 50.0f);

    public Vector2 dimensions
    {
        get { return _dimensions; }
        set { _dimensions = value; }
    }
}
