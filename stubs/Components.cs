// A plain stand-in for the Unity components, time, input and log that the game calls, not the
// engine. Input's setters are for the host, which sets them before a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        // The stand-in's screen is measured in world units from its centre.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position + transform.position;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public RuntimeAnimatorController runtimeAnimatorController;
        // For the host: the state that plays.
        public string currentState { get; private set; } = "";

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => currentState = stateName;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public bool HasProperty(string name) => floats.ContainsKey(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;

        internal override Object Copy(Vector3? position)
        {
            var copy = (Material)base.Copy(position);
            copy.floats = new Dictionary<string, float>(floats);
            return copy;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => fixedDeltaTime;
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        E
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown;

        public static Vector3 mousePosition { get; private set; }
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void Click(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            mouseDown = true;
        }

        // A key press or a click lasts one frame.
        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = false;
        }

        internal static void Clear()
        {
            EndFrame();
            axes.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }
}
