// Stand-in for tk2dUIScrollbar (2D Toolkit): a scrollbar (slider) with a Value from 0 to 1. Setting a
// new Value sends SendMessageOnScrollMethodName to sendMessageTarget with itself.
using UnityEngine;

public class tk2dUIScrollbar : tk2dUIBaseItemControl
{
    public string SendMessageOnScrollMethodName = "";

    [SerializeField]
    private float value = 0.0f;

    public float Value
    {
        get { return value; }
        set
        {
            float newValue = Mathf.Clamp01(value);
            if (this.value != newValue)
            {
                this.value = newValue;
                DoSendMessage(sendMessageTarget, SendMessageOnScrollMethodName, this);
            }
        }
    }
}
