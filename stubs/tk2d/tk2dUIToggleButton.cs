// Stand-in for tk2dUIToggleButton (2D Toolkit): a button that flips IsOn on each click of the
// tk2dUIItem on its object and then sends SendMessageOnToggleMethodName to sendMessageTarget with itself.
using UnityEngine;

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
    public string SendMessageOnToggleMethodName = "";

    [SerializeField]
    private bool isOn = true;

    private tk2dUIItem subscribedItem;

    public bool IsOn
    {
        get { return isOn; }
        set { isOn = value; }
    }

    private void OnEnable()
    {
        subscribedItem = GetComponent<tk2dUIItem>();
        if (subscribedItem != null)
        {
            subscribedItem.OnClick += ButtonToggle;
        }
    }

    private void OnDisable()
    {
        if (subscribedItem != null)
        {
            subscribedItem.OnClick -= ButtonToggle;
            subscribedItem = null;
        }
    }

    private void ButtonToggle()
    {
        IsOn = !IsOn;
        DoSendMessage(sendMessageTarget, SendMessageOnToggleMethodName, this);
    }
}
