// Stand-in for the RAIN AI plug-in, written from what the game's actions call: the action base class, the AI
// that an action runs for (body, working memory, senses), expressions, sensors and entity aspects.
// RAIN's behaviour-tree runner is not rebuilt: the host calls an action's Start, Execute and Stop.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace RAIN.Action
{
    public class RAINActionAttribute : Attribute
    {
        public RAINActionAttribute(string actionName) { }
    }

    public class RAINAction
    {
        public enum ActionResult { RUNNING, SUCCESS, FAILURE }

        public virtual void Start(Core.AI ai) { }
        public virtual ActionResult Execute(Core.AI ai) { return ActionResult.SUCCESS; }
        public virtual void Stop(Core.AI ai) { }
    }
}

namespace RAIN.Core
{
    public class AI
    {
        public GameObject Body;
        public Memory.AIMemory WorkingMemory = new Memory.AIMemory();
        public Perception.AISenses Senses = new Perception.AISenses();
        public float DeltaTime;
    }

    public class AIRig : MonoBehaviour
    {
    }
}

namespace RAIN.Memory
{
    public class AIMemory
    {
        readonly Dictionary<string, object> items = new Dictionary<string, object>();

        public bool ItemExists(string name) { return items.ContainsKey(name); }
        public T GetItem<T>(string name) { object v; return items.TryGetValue(name, out v) ? (T)v : default(T); }
        public void SetItem<T>(string name, T value) { items[name] = value; }
        public Type GetItemType(string name) { object v; return items.TryGetValue(name, out v) && v != null ? v.GetType() : null; }
        public void RemoveItem(string name) { items.Remove(name); }
    }
}

namespace RAIN.Representation
{
    // An expression as entered: a number, a quoted string, true or false, or the name of a memory variable.
    public class Expression
    {
        public string ExpressionAsEntered = "";

        public bool IsValid { get { return ExpressionAsEntered.Trim().Length > 0; } }

        public string VariableName { get { return Constant() == null ? ExpressionAsEntered.Trim() : null; } }

        public T Evaluate<T>(float deltaTime, Memory.AIMemory memory)
        {
            object value = Constant();
            return value == null ? memory.GetItem<T>(ExpressionAsEntered.Trim())
                : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        object Constant()
        {
            string text = ExpressionAsEntered.Trim();
            float number;
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number;
            if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\""))
                return text.Substring(1, text.Length - 2);
            if (text == "true" || text == "false")
                return text == "true";
            return null;
        }
    }
}

namespace RAIN.Perception
{
    public class AISenses
    {
        public List<Sensors.RAINSensor> sensors = new List<Sensors.RAINSensor>();

        public Sensors.RAINSensor GetSensor(string sensorName) { return sensors.Find(s => s.sensorName == sensorName); }
    }
}

namespace RAIN.Perception.Sensors
{
    public class RAINSensor
    {
        public string sensorName;
    }

    public class VisualSensor : RAINSensor
    {
        public float Range;
    }
}

namespace RAIN.Entities
{
    public class EntityRig : MonoBehaviour
    {
        public Entity Entity = new Entity();
    }

    public class Entity
    {
        public List<Aspects.RAINAspect> aspects = new List<Aspects.RAINAspect>();

        public Aspects.RAINAspect GetAspect(string aspectName) { return aspects.Find(a => a.aspectName == aspectName); }
    }
}

namespace RAIN.Entities.Aspects
{
    public class RAINAspect
    {
        public string aspectName;
        public bool IsActive = true;
    }
}

namespace RAIN.Motion
{
    public class MoveLookTarget
    {
        public Vector3 Position;
    }
}
