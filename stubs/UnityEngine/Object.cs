// Stand-in for the Unity engine's Object (not Unity's code): the base of everything the engine
// owns. A destroyed object compares equal to null and converts to false, as in Unity; Destroy is
// carried out at the end of the frame, and a game object's children go with it.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal string assetPath;

        public virtual string name { get; set; }

        public static Object FindObjectOfType(Type type)
        {
            return Component.FindLive(type);
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static void Destroy(Object obj)
        {
            if (obj) Player.DestroyAtFrameEnd(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) obj.OnDestroyed();
        }

        internal virtual void OnDestroyed()
        {
            destroyed = true;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }
    }
}
