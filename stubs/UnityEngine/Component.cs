// Stand-in for the Unity engine's components (not Unity's code): Component, Behaviour and
// MonoBehaviour. AddComponent makes a component through its non-public constructor and runs its
// Awake and OnEnable at once; Start runs before its first Update; Update runs every frame while it
// is enabled and its object active. SendMessage reaches non-public methods by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        static readonly List<Component> live = new List<Component>();
        [ThreadStatic] internal static GameObject attaching;

        public GameObject gameObject { get; private set; }

        protected Component()
        {
            gameObject = attaching;
            live.Add(this);
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal static Component FindLive(Type type)
        {
            live.RemoveAll(c => c.destroyed);
            return live.Find(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }

        internal override void OnDestroyed()
        {
            if (destroyed) return;
            base.OnDestroyed();
            // Destroying a component here calls OnDestroy alone, and calls it even if the object
            // was never active. Unity first calls OnDisable on an enabled behaviour, and calls
            // OnDestroy only on objects that were once active.
            Call("OnDestroy");
            gameObject.Detach(this);
        }

        internal bool Call(string method, object arg = null)
        {
            for (Type t = GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != method) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length > 1) continue;
                    try
                    {
                        m.Invoke(this, ps.Length == 0 ? null : new[] { arg });
                    }
                    catch (TargetInvocationException e)
                    {
                        // As in Unity, an exception in a message is logged and the frame goes on.
                        Debug.LogError(e.InnerException);
                    }
                    return true;
                }
            }
            return false;
        }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (gameObject.activeInHierarchy && awoken) Call(value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool awoken;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Player.After(time, this, () => Call(methodName));
        }
    }
}
