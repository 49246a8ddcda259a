// Stand-in for tk2dOpacityAdapter (2D Toolkit add-on used by the project): fades a whole hierarchy.
// Setting opacity gives its alpha to every tk2dBaseSprite and tk2dTextMesh on this object and its
// children (inactive ones included).
using UnityEngine;

public class tk2dOpacityAdapter : MonoBehaviour
{
    [SerializeField]
    private Color _opacity = Color.white;

    public Color opacity
    {
        get { return _opacity; }
        set
        {
            _opacity = value;
            foreach (tk2dBaseSprite sprite in GetComponentsInChildren<tk2dBaseSprite>(true))
            {
                sprite.alpha = value.a;
            }
            foreach (tk2dTextMesh textMesh in GetComponentsInChildren<tk2dTextMesh>(true))
            {
                Color color = textMesh.color;
                color.a = value.a;
                textMesh.color = color;
            }
        }
    }
}
