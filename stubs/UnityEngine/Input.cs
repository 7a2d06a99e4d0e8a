// Stand-in for the Unity engine's input (not Unity's code): keys and touches are set by the start
// from typed commands; a key is down for one frame and up the next.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        D,
        Escape,
        LeftControl,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();

        internal static void KeyDown(KeyCode key)
        {
            down.Add(key);
        }

        internal static void KeyUp(KeyCode key)
        {
            up.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++)
                touches[i] = new Touch { position = touches[i].position, phase = TouchPhase.Stationary };
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static Vector3 mousePosition
        {
            get { return touches.Count > 0 ? (Vector3)touches[0].position : new Vector3(); }
        }

        /// <summary>
        /// The button argument is ignored here: any touch that began this frame counts for every
        /// button, unlike Unity, which reports each mouse button on its own.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return touches.Exists(t => t.phase == TouchPhase.Began);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return touches.Exists(t => t.phase == TouchPhase.Ended);
        }
    }
}
