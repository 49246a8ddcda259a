// Stand-in for tk2dUITextInput (2D Toolkit): a one-line text field. No keyboard is read; the host types
// into it by setting Text, and the code reads Text.
using UnityEngine;

public class tk2dUITextInput : MonoBehaviour
{
    [SerializeField]
    private string text = "";

    public string Text
    {
        get { return text; }
        set { text = value; }
    }
}
