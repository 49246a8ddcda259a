// Stand-in for tk2dSpriteButton (2D Toolkit add-on used by the project): a sprite button whose
// ButtonState the code sets to show normal, visited (pressed-in) or disabled looks. Both namings of the
// states that the code uses are here. Nothing is drawn; the state is kept for printing.
using UnityEngine;

public class tk2dSpriteButton : MonoBehaviour
{
    public enum eButtonState
    {
        Default,
        Visited,
        kNormal,
        kDisabled
    }

    [SerializeField]
    private eButtonState buttonState = eButtonState.Default;

    public eButtonState ButtonState
    {
        get { return buttonState; }
        set { buttonState = value; }
    }
}
