// Stand-in for tk2dUIItem (2D Toolkit): a clickable UI item. Nothing reads a real pointer here; a click
// is made with SimulateClick (by the game's code or by the host), which raises what a press and release
// on the item raise in tk2d: the C# events and the messages to sendMessageTarget named in the
// SendMessageOn...MethodName fields (an empty name sends nothing), with the item as the argument when
// the receiving method takes one.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event System.Action OnDown;
    public event System.Action OnUp;
    public event System.Action OnClick;
    public event System.Action OnRelease;

    public event System.Action<tk2dUIItem> OnDownUIItem;
    public event System.Action<tk2dUIItem> OnUpUIItem;
    public event System.Action<tk2dUIItem> OnClickUIItem;
    public event System.Action<tk2dUIItem> OnReleaseUIItem;

    public GameObject sendMessageTarget = null;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnReleaseMethodName = "";

    private bool isPressed = false;

    public bool IsPressed
    {
        get { return isPressed; }
    }

    /// <summary>
    /// Presses and releases the item with the pointer on it: Input.mousePosition is set to the item's
    /// position, then OnDown, OnDownUIItem and the Down message; OnUp, OnUpUIItem and the Up message;
    /// OnClick, OnClickUIItem and the Click message; OnRelease, OnReleaseUIItem and the Release message.
    /// </summary>
    public void SimulateClick()
    {
        Input.mousePosition = transform.position;

        isPressed = true;
        if (OnDown != null)
        {
            OnDown();
        }
        if (OnDownUIItem != null)
        {
            OnDownUIItem(this);
        }
        tk2dUIBaseItemControl.DoSendMessage(sendMessageTarget, SendMessageOnDownMethodName, this);

        isPressed = false;
        if (OnUp != null)
        {
            OnUp();
        }
        if (OnUpUIItem != null)
        {
            OnUpUIItem(this);
        }
        tk2dUIBaseItemControl.DoSendMessage(sendMessageTarget, SendMessageOnUpMethodName, this);

        if (OnClick != null)
        {
            OnClick();
        }
        if (OnClickUIItem != null)
        {
            OnClickUIItem(this);
        }
        tk2dUIBaseItemControl.DoSendMessage(sendMessageTarget, SendMessageOnClickMethodName, this);

        if (OnRelease != null)
        {
            OnRelease();
        }
        if (OnReleaseUIItem != null)
        {
            OnReleaseUIItem(this);
        }
        tk2dUIBaseItemControl.DoSendMessage(sendMessageTarget, SendMessageOnReleaseMethodName, this);
    }
}
