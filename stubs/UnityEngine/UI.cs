// Stand-in for the Unity engine's UI, event system and events (UnityEngine.UI, .EventSystems, .Events),
// written from what the game's scripts call: selection, event triggers and button clicks run for real.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public enum EventTriggerType { PointerEnter, PointerClick, Select, Submit }

    // The current event system is the one enabled last; selecting an object sends Select to its EventTrigger.
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        public GameObject currentSelectedGameObject { get; private set; }

        protected void OnEnable() { current = this; }

        /// <summary>
        /// In this stub only the new selection's EventTrigger gets Select; Unity also sends
        /// Deselect to the previous selection and sends Select to every select handler on the
        /// object, not only an EventTrigger.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject)
                return;
            currentSelectedGameObject = selected;
            EventTrigger trigger = selected == null ? null : selected.GetComponent<EventTrigger>();
            if (trigger != null)
                trigger.OnSelect(new BaseEventData());
        }
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> delegates;

        public void OnPointerEnter(BaseEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public void OnPointerClick(BaseEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public void OnSelect(BaseEventData eventData) { Execute(EventTriggerType.Select, eventData); }
        public void OnSubmit(BaseEventData eventData) { Execute(EventTriggerType.Submit, eventData); }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            if (delegates != null)
                foreach (Entry entry in delegates.ToArray())
                    if (entry.eventID == id)
                        entry.callback.Invoke(eventData);
        }
    }
}
