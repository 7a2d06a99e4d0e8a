// Stand-in for the Unity engine's GameObject (not Unity's code): a named object holding
// components, always with a Transform, active or not in its hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Player.objects.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) HierarchyActiveChanged(!before);
        }

        void HierarchyActiveChanged(bool nowActive)
        {
            foreach (Behaviour b in components.OfType<Behaviour>().ToList())
            {
                if (nowActive) Wake(b);
                else if (b.awoken && b.enabled) b.Call("OnDisable");
            }
            foreach (Transform child in transform.Children)
                if (child.gameObject.activeSelf) child.gameObject.HierarchyActiveChanged(nowActive);
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                b.Call("Awake");
            }
            if (b.enabled && !b.destroyed) b.Call("OnEnable");
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponentAttribute need in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
                if (GetComponent(need.required) == null) AddComponent(need.required);
            Component.attaching = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                Component.attaching = null;
            }
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) Wake(b);
            return c;
        }

        internal void Detach(Component c)
        {
            components.Remove(c);
        }

        internal IEnumerable<Component> Components
        {
            get { return components; }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.Children) child.gameObject.Collect(found);
        }

        /// <summary>
        /// This stub calls every component of the object even when the object is inactive, unlike
        /// Unity, which sends no message to an inactive object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToList()) c.Call(methodName, value);
        }

        internal override void OnDestroyed()
        {
            if (destroyed) return;
            foreach (Transform child in transform.Children.ToList()) child.gameObject.OnDestroyed();
            foreach (Component c in components.ToList()) c.OnDestroyed();
            base.OnDestroyed();
            transform.SetParentQuietly(null);
        }
    }
}
