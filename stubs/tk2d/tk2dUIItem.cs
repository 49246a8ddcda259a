// Stand-in for tk2dUIItem (2D Toolkit): a clickable UI item. Nothing reads a real pointer here; a click
// is made with SimulateClick (by the game's code or by the host), which raises what a press and release
// on the item raise in tk2d: OnClick and the messages to sendMessageTarget named in the
// SendMessageOn...MethodName fields (an empty name sends nothing), with the item as the argument when
// the receiving method takes one.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event System.Action OnClick;

    public GameObject sendMessageTarget = null;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";

    /// <summary>
    /// Presses and releases the item with the pointer on it: Input.mousePosition is set to the item's
    /// position, then the Down message, the Up message, OnClick and the Click message.
    /// </summary>
    public void SimulateClick()
    {
        Input.mousePosition = transform.position;
        tk2dUIBaseItemControl.DoSendMessage(sendMessageTarget, SendMessageOnDownMethodName, this);
        tk2dUIBaseItemControl.DoSendMessage(sendMessageTarget, SendMessageOnUpMethodName, this);
        if (OnClick != null)
        {
            OnClick();
        }
        tk2dUIBaseItemControl.DoSendMessage(sendMessageTarget, SendMessageOnClickMethodName, this);
    }
}
