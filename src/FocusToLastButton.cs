/*
 * Remembers the last selected UI object that is a direct child of this object. Whenever the
 * EventSystem selects nothing, that object is selected again. Awake runs before OnEnable, so
 * currentFocus is set to intialFocus before OnEnable first reselects it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//This script will stop the currentSelected of EventSystem.current to be null
public class FocusToLastButton : MonoBehaviour
{

    public GameObject intialFocus;
    protected GameObject currentFocus;

    protected void Awake()
    {
        ResetFocus();
    }

    protected void Update()
    {
        if (EventSystem.current.currentSelectedGameObject != null && 
            EventSystem.current.currentSelectedGameObject.transform.parent == transform)
        {
            // Only direct children are remembered, so selecting an object elsewhere does not move
            // the stored focus.
            currentFocus = EventSystem.current.currentSelectedGameObject;
        }

        if (enabled && EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(currentFocus);
        }
    }

    protected void OnEnable()
    {
        EventSystem.current.SetSelectedGameObject(currentFocus);
        // The Animator trigger is fired by hand so that the restored button shows its selected
        // look.
        Selectable s = currentFocus.GetComponent<Selectable>();
        Animator animator = currentFocus.GetComponent<Animator>();
        if (animator != null && s!= null && s.interactable)
        {
            //Send a trigger
            animator.SetTrigger("Selected");
        }
    }

    public void ResetFocus()
    {
        currentFocus = intialFocus;
    }
}
