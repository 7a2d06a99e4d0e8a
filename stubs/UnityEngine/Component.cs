// Stand-in for the Unity engine's components (not Unity's code): Component, Behaviour and
// MonoBehaviour. Live components are kept so FindObjectOfType can find them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        static readonly List<Component> live = new List<Component>();

        protected Component()
        {
            live.Add(this);
        }

        internal static Component FindLive(Type type)
        {
            live.RemoveAll(c => c.destroyed);
            return live.Find(type.IsInstanceOfType);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
