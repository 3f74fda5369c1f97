/*
 * When clicked or when its hotkey is pressed, makes toFocus the EventSystem's selected object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButtonSetFocus : UIButtonBehaviour
{
    public GameObject toFocus;

    public override void OnClick()
    {
        EventSystem.current.SetSelectedGameObject(toFocus);
    }
}
