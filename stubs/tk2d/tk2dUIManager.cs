// Stand-in for tk2dUIManager (2D Toolkit): the component that turns pointer input into clicks on
// tk2dUIItems. Here the host makes the clicks; the manager is kept for the code that finds it and
// switches it off and on (enabled). A disabled manager takes no clicks in tk2d, so the host should make
// none on tk2dUIItems while Instance__NoCreate is disabled.
using UnityEngine;

public class tk2dUIManager : MonoBehaviour
{
    private static tk2dUIManager instance;

    /// <summary>
    /// The manager of the scene; one is found, or created on a new object, when there is none.
    /// </summary>
    public static tk2dUIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<tk2dUIManager>();
                if (instance == null)
                {
                    instance = new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// The manager that has woken, or null; never creates one.
    /// </summary>
    public static tk2dUIManager Instance__NoCreate
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
