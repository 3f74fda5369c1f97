/*
 * Base for objects a character can interact with: Interact runs the subclass's OnInteract,
 * notifies OnInteractEvent listeners, then optionally schedules destruction after destroyDelay
 * seconds.
 */
using UnityEngine;

public abstract class Interactible : MonoBehaviour
{
    public delegate void OnInteractEventHandler(GameObject interactor, Interactible interactible);
    /// <summary>
    /// The event is static, so one subscription hears interactions from every Interactible.
    /// </summary>
    public static event OnInteractEventHandler OnInteractEvent;
    [Tooltip("Should this object be destroyed after interact?")]
    public bool destroyAfterInteract;
    [Tooltip("Delay of destroy")]
    public float destroyDelay;

    public void Interact(GameObject character)
    {

        OnInteract(character);
        if (OnInteractEvent != null)
        {
            OnInteractEvent(character, this);
        }

        if (destroyAfterInteract)
        {
            Destroy(this.gameObject, destroyDelay);
        }
    }

    protected abstract void OnInteract(GameObject character);
}
