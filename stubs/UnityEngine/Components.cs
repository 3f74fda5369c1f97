// Stand-in for the Unity engine's built-in components and services (rendering, animation, audio, navigation,
// canvas, time, input, cursor, application, debug log, inspector attributes), written from what the game's
// scripts call. Nothing is drawn or heard: each keeps the state that the scripts set, for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
    }

    public class Camera : Behaviour
    {
    }

    // Parameters kept by name; a trigger reads as a bool that is set.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0; }
    }

    public class AudioClip : Object
    {
    }

    // Plays nothing: it logs what it would play and keeps whether it is playing.
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; Debug.Log(name + " plays"); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { isPlaying = true; Debug.Log(name + " plays " + clip); }
    }

    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    // Keeps the destination and settings that it is given; it finds no paths and does not move.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120, acceleration = 8, radius = 0.5f;
        public Vector3 destination;
        public bool isStopped;
        public NavMeshPathStatus pathStatus = NavMeshPathStatus.PathComplete;

        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public void Resume() { isStopped = false; }
        public void Stop() { isStopped = true; }
        public void ResetPath() { destination = transform.position; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    // Axes and buttons by name: 0 and false unless the host set them.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

        // Host knobs: an axis keeps its value until set again; a pressed button is down for the next frame.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void PressButton(string buttonName) { pressed.Add(buttonName); }

        internal static void BeginFrame() { down = pressed; pressed = new HashSet<string>(); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Clear() { axes.Clear(); pressed.Clear(); down.Clear(); }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    // Scenes are not written: a level load and a quit are recorded and logged.
    public static class Application
    {
        public static int loadedLevel;

        public static void LoadLevel(int index)
        {
            Debug.Log("Application.LoadLevel(" + index + ")");
            loadedLevel = index;
        }

        public static void Quit() { Debug.Log("Application.Quit()"); }
    }

    public static class Debug
    {
        public static void Log(object message, Object context = null) { Console.WriteLine(message); }
        public static void LogWarning(object message, Object context = null) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message, Object context = null) { Console.WriteLine("Error: " + message); }
    }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
    public class SelectionBaseAttribute : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}
