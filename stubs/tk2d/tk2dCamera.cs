// Stand-in for tk2dCamera (2D Toolkit): the camera that maps pixels to world units for tk2d content.
// TargetResolution is the resolution of the screen the game runs at.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    private static tk2dCamera instance;

    /// <summary>
    /// The tk2dCamera of the scene (the first that woke, else any active one), or null.
    /// </summary>
    public static tk2dCamera Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<tk2dCamera>();
            }
            return instance;
        }
    }

    public Vector2 TargetResolution
    {
        get { return new Vector2(Screen.width, Screen.height); }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
