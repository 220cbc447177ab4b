// A plain stand-in for Unity's objects, components and coroutines, not the engine: only what the
// game calls, plus the few calls its host needs.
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
        public string name { get; set; } = "";

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)original.Copy(null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)original.Copy(position);

        internal virtual Object Copy(Vector3? position)
        {
            var copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                GameObject.scene.Remove(go);
                go.Send("OnDestroy");
                foreach (Component component in go.components) component.destroyed = true;
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            if ((object)obj != null) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? (target as Component).gameObject).kept = true;

        public static T FindFirstObjectByType<T>() where T : Object
        {
            return GameObject.All<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform { get; }

        // For the host: a prefab stays out of the scene, and its behaviours wake only in copies.
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            transform = Attach(new Transform());
            if (inScene) scene.Add(this);
        }

        internal static T[] All<T>() => scene.SelectMany(go => go.components).OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new() => Attach(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(go => go.tag == tag).ToArray();

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (scene.Contains(this) && component is MonoBehaviour behaviour) behaviour.Send("Awake");
            return component;
        }

        internal override Object Copy(Vector3? position)
        {
            var copy = new GameObject(name + "(Clone)", false) { tag = tag };
            copy.transform.position = position ?? transform.position;
            copy.transform.localScale = transform.localScale;
            scene.Add(copy);
            foreach (Component component in components.Where(c => !(c is Transform)).ToArray()) copy.Attach((Component)component.Copy(null));
            return copy;
        }

        internal void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Send(message, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    // There is no hierarchy, so local and world position are one value.
    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Vector3 localPosition { get => position; set => position = value; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public void Translate(Vector3 translation) => position += translation;
    }

    public class MonoBehaviour : Component
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            if (coroutine.Step()) coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => coroutines.Remove(routine);

        // Messages are found by name, public or private, as Unity does.
        internal void Send(string message, params object[] args)
        {
            if (destroyed) return;
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        // Runs to the next yield; false once the routine has ended or its owner is gone. A yielded
        // IEnumerator runs to its end before the one that yielded it goes on.
        internal bool Step()
        {
            while (owner != null && routines.Count > 0)
            {
                if (Time.time < resumeAt) return true;
                IEnumerator top = routines.Peek();
                if (!top.MoveNext()) routines.Pop();
                else if (top.Current is IEnumerator inner) routines.Push(inner);
                else
                {
                    if (top.Current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
                    return true;
                }
            }
            return false;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class SerializeField : Attribute
    {
    }
}
