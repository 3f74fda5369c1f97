// Stand-in for the Unity engine's object model and frame loop (Object, GameObject, Component, Behaviour,
// MonoBehaviour), written from what the game's scripts call. Not the engine: a plain scene list that runs
// the message methods (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) by name.
// Engine.RunFrame, Engine.Clear, Input.SetAxis and Input.PressButton are the host's knobs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed Object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other == null ? destroyed : ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0) { Engine.Destroy(obj, t); }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.ActiveComponents().OfType<T>().FirstOrDefault();
        }

        // A copy of the object with its components and children; Awake runs on the copy when it is active.
        // The copy has its own state: a field that points at the original's objects, components or transforms
        // points at the copy's counterpart, and arrays, lists, dictionaries and plain objects are copied in depth.
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<object, object> counterparts = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, null, counterparts);
            foreach (Component clone in counterparts.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
                CopyFields(clone, counterparts);
            copy.name = original.name + "(Clone)";
            copy.SetActive(original.activeSelf);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> counterparts)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            counterparts[original] = copy;
            counterparts[original.transform] = copy.transform;
            copy.SetActive(false);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone takes every field of the component, private and non-serialized
                // ones included, and CopyFields then deep-copies them; Unity's Instantiate carries
                // over only the fields it serializes, leaving the rest at their initial values.
                Component clone = (Component)c.MemberwiseClone();
                clone.awoken = clone.started = false;
                counterparts[c] = clone;
                copy.Attach(clone);
            }
            foreach (Transform child in original.transform)
                Copy(child.gameObject, copy.transform, counterparts).SetActive(child.gameObject.activeSelf);
            return copy;
        }

        static void CopyFields(object copy, Dictionary<object, object> counterparts)
        {
            for (Type t = copy.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, CopyState(f.GetValue(copy), counterparts));
        }

        static object CopyState(object value, Dictionary<object, object> counterparts)
        {
            object copy = null;
            if (value == null || counterparts.TryGetValue(value, out copy))
                return copy ?? value;
            Type type = value.GetType();
            if (value is Object || value is Delegate || type.IsValueType || type.Assembly == typeof(object).Assembly && !(value is ICollection))
                return value;
            if (type.IsArray)
                copy = ((Array)value).Clone();
            else if (value is ICollection)
                copy = Activator.CreateInstance(type, value);
            else
                copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            counterparts[value] = copy;
            IList list = copy as IList;
            IDictionary dictionary = copy as IDictionary;
            if (list != null)
                for (int i = 0; i < list.Count; i++)
                    list[i] = CopyState(list[i], counterparts);
            else if (dictionary != null)
                foreach (object key in new ArrayList(dictionary.Keys))
                    dictionary[key] = CopyState(dictionary[key], counterparts);
            else
                CopyFields(copy, counterparts);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Engine.Activate(this, !was);
        }

        /// <summary>
        /// The RequireComponent attribute is not consulted here, so only T is added, whereas Unity
        /// also adds each component that T requires.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
                Engine.Wake(component);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        // Self first, then the active children, depth first.
        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.Where(t => t.gameObject.activeSelf)
                .SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component has a method for is dropped silently, unlike Unity,
            // whose default RequireReceiver option logs an error.
            foreach (Component c in components.ToList())
                Engine.Send(c, methodName, value == null ? new object[0] : new[] { value });
        }

        /// <summary>
        /// Only a plain name match is made here, unlike Unity, whose GameObject.Find also accepts a
        /// path of names separated by "/".
        /// </summary>
        public static GameObject Find(string name) { return Engine.ActiveObjects().FirstOrDefault(o => o.name == name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.ActiveObjects().Where(o => o.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                    return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time)); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.Item1 == this && i.Item2 == methodName); }
    }

    // The host's side of the engine: frames, the scene list, and the work that the engine does between them.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        static readonly List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();

        // Runs one frame of the given length: Starts, physics messages, Updates, due invokes, LateUpdates, destroys.
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            DestroyDue();
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
                if (b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Physics.Step();
            Broadcast("Update");
            foreach (var due in invokes.Where(i => i.Item3 <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(due);
                if (!due.Item1.destroyed)
                    Send(due.Item1, due.Item2);
            }
            Broadcast("LateUpdate");
            Input.EndFrame();
            DestroyDue();
        }

        // Empties the scene, each object destroyed with its messages, and resets time, input and physics.
        public static void Clear()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList())
                DestroyNow(o);
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.Clear();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Physics.Clear();
            Application.loadedLevel = 0;
        }

        internal static IEnumerable<GameObject> ActiveObjects() { return objects.Where(o => o.activeInHierarchy); }

        internal static IEnumerable<Component> ActiveComponents() { return ActiveObjects().SelectMany(o => o.components); }

        static List<MonoBehaviour> Live() { return ActiveComponents().OfType<MonoBehaviour>().ToList(); }

        // Sends the message to each behaviour that is still active and enabled when its turn comes.
        static void Broadcast(string method)
        {
            foreach (MonoBehaviour b in Live())
                if (b.isActiveAndEnabled && !b.destroyed)
                    Send(b, method);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !c.destroyed)
                Send(c, "OnEnable");
        }

        internal static void Activate(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToList())
            {
                Behaviour b = c as Behaviour;
                if (on)
                    Wake(c);
                else if (b != null && b.enabled && c.awoken)
                    Send(c, "OnDisable");
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject, on);
        }

        internal static void Destroy(Object obj, float t)
        {
            destroys.Add(Tuple.Create(obj, Time.time + t));
        }

        static void DestroyDue()
        {
            foreach (var due in destroys.Where(d => d.Item2 <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(due);
                if (!due.Item1.destroyed)
                    DestroyNow(due.Item1);
            }
        }

        // Every enabled component of the object and its children is sent OnDisable first, then each OnDestroy.
        static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.SetActive(false);
                foreach (Transform child in go.transform)
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList())
                    DestroyNow(c);
                objects.Remove(go);
                go.destroyed = true;
                go.transform.parent = null;
                return;
            }
            Component component = (Component)obj;
            Behaviour b = component as Behaviour;
            if (b != null && b.enabled && component.awoken && component.gameObject.activeInHierarchy)
                Send(component, "OnDisable");
            if (component.awoken)
                Send(component, "OnDestroy");
            if (!(component is Transform))
                component.gameObject.components.Remove(component);
            component.destroyed = true;
        }

        // Calls a message method by name, at any visibility, declared on the type or one of its bases.
        // As in the engine, an exception is logged and the frame goes on.
        internal static void Send(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Length == args.Length);
                if (m == null)
                    continue;
                try
                {
                    m.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
                return;
            }
        }
    }
}
