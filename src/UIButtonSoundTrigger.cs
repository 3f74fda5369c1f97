/*
 * Plays a hover clip and a click clip on a shared AudioSource in response to UI events. Awake
 * makes sure an EventTrigger exists on this object and appends four entries to it. Keyboard or
 * controller selection and pointer entry both play the hover sound. Submit and pointer click both
 * play the click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UIButtonSoundTrigger : MonoBehaviour {

    /// <summary>
    /// The sound source that audio clip will be played on
    /// </summary>
    [Tooltip("The sound source that audio clip will be played on")]
    public AudioSource source;
    /// <summary>
    /// Audio clip for Select state
    /// </summary>
    [Tooltip("Audio clip for Select state")]
    public AudioClip onHover;
    /// <summary>
    /// Audio clip for Pressed/Toggle/Value change state
    /// </summary>
    [Tooltip("Audio clip for Pressed/Toggle/Value change state")]
    public AudioClip onClick;

    EventTrigger eventTrigger;


    protected void Awake()
    {
        eventTrigger = GetComponent<EventTrigger>();
        if(eventTrigger == null)
        {
            // An EventTrigger is added when none exists, so the sounds work on any UI object
            // without extra setup.
            eventTrigger = gameObject.AddComponent<EventTrigger>();
        }

        AddEventTrigger(OnHoverEnter, EventTriggerType.Select);
        AddEventTrigger(OnHoverEnter, EventTriggerType.PointerEnter);
        AddEventTrigger(OnClickEnter, EventTriggerType.Submit);
        AddEventTrigger(OnClickEnter, EventTriggerType.PointerClick);

    }

    private void AddEventTrigger(UnityAction action, EventTriggerType triggerType)
    {
        EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();
        // The wrapper drops the event data, since the sound handlers take no arguments.
        trigger.AddListener((eventData) => action());
        EventTrigger.Entry entry = new EventTrigger.Entry()
        {
            callback = trigger,
            eventID = triggerType
        };
        // The delegates list can be null on a newly added EventTrigger, so it is created before
        // the first Add.
        if(eventTrigger.delegates == null)
        {
            eventTrigger.delegates = new System.Collections.Generic.List<EventTrigger.Entry>();
        }
        // Entries are appended, so any triggers already configured in the inspector keep working.
        eventTrigger.delegates.Add(entry);
        
    }

    public void OnHoverEnter()
    {
        source.PlayOneShot(onHover);
    }

    public void OnClickEnter()
    {
        source.PlayOneShot(onClick);
    }
}
