// Stand-in for tk2dFilledSprite (2D Toolkit): a sprite drawn filled up to fillValue (0..1).
using UnityEngine;

public class tk2dFilledSprite : tk2dBaseSprite
{
    [SerializeField]
    private float _fillValue = 1.0f;

    public float fillValue
    {
        get { return _fillValue; }
        set { _fillValue = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Rebuilds the mesh after a change; nothing is drawn here, so the state is already current.
    /// </summary>
    public void Build()
    {
    }
}
