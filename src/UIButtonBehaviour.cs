using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using FullInspector;

//The class is for developers only (It is an Abstract Base class)
//This class wrappes around an Button so it can provide features like binging keyboard shortcuts.
//The child class should define the behaviours by overriding OnClick method.
//The OnClick method will be called when the button is clicked or the shortcut key is pressed.
//The class should be attatched to a GameObject with a UnityEngine.UI.Button
public abstract class UIButtonBehaviour : BaseBehavior
{

    //Will enable hotkey feature if true
    public bool allowHotkey;
    //The button bindded with the OnClick function, it need to be in UnityEngine.Input.GetButton [HereForInstance]
    public string hotkeyName;

    protected void Start()
    {
        Button b = GetComponent<Button>();
        // Without a Button only the hotkey can trigger OnClick.
        if (b == null)
        {
            return;
        }
        b.onClick.AddListener(OnClick);
    }

    public abstract void OnClick();

    protected void Update()
    {
        // hotkeyName must be an axis defined in the Input Manager when hotkeys are allowed.
        if (allowHotkey && Input.GetButtonDown(hotkeyName))
        {
            OnClick();
        }
    }
}
