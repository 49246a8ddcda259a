// Stand-in for tk2dUIToggleButton (2D Toolkit): a button that flips IsOn on each click of its uiItem
// and then sends SendMessageOnToggleMethodName to sendMessageTarget with itself. Setting IsOn to a new
// value raises OnToggle.
using UnityEngine;

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
    public event System.Action<tk2dUIToggleButton> OnToggle;

    public string SendMessageOnToggleMethodName = "";

    [SerializeField]
    private bool isOn = true;

    private tk2dUIItem subscribedItem;

    public bool IsOn
    {
        get { return isOn; }
        set
        {
            if (isOn != value)
            {
                isOn = value;
                if (OnToggle != null)
                {
                    OnToggle(this);
                }
            }
        }
    }

    private void OnEnable()
    {
        if (uiItem == null)
        {
            uiItem = GetComponent<tk2dUIItem>();
        }
        if (uiItem != null)
        {
            subscribedItem = uiItem;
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
