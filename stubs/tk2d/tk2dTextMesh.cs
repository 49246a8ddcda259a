// Stand-in for tk2dTextMesh (2D Toolkit): a text drawn with a bitmap font. Nothing is drawn; the text
// mesh keeps its text, colour, scale and line spacing so that a screen can be printed.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
    /// <summary>
    /// Width and height of one character at scale 1, in world units, for estimated bounds.
    /// </summary>
    public const float CharacterWidth = 20.0f;
    public const float CharacterHeight = 32.0f;

    [SerializeField]
    private string _text = "";
    [SerializeField]
    private Color _color = Color.white;
    [SerializeField]
    private Vector3 _scale = Vector3.one;
    [SerializeField]
    private float _lineSpacing = 0.0f;

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public float LineSpacing
    {
        get { return _lineSpacing; }
        set { _lineSpacing = value; }
    }

    /// <summary>
    /// Rebuilds the mesh after changes; nothing is drawn here, so the state is already current.
    /// </summary>
    public void Commit()
    {
    }

    /// <summary>
    /// The local bounds the string would take: CharacterWidth per character of its longest line,
    /// CharacterHeight (plus LineSpacing) per line, times scale; it starts at the object's origin.
    /// </summary>
    public Bounds GetEstimatedMeshBoundsForString(string str)
    {
        string[] lines = (str ?? "").Split('\n');
        int longest = 0;
        foreach (string line in lines)
        {
            if (line.Length > longest)
            {
                longest = line.Length;
            }
        }
        float width = longest * CharacterWidth * _scale.x;
        float height = (lines.Length * CharacterHeight + (lines.Length - 1) * _lineSpacing) * _scale.y;
        return new Bounds(new Vector3(width / 2.0f, -height / 2.0f, 0.0f), new Vector3(width, height, 0.0f));
    }
}
