// Stand-in for the Unity player's frame loop (not Unity's code): each frame runs Start on
// behaviours not yet started, then Update on every enabled behaviour of an active object, then the
// Invoke calls that are due, then the Destroy calls of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Player
    {
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(float due, MonoBehaviour owner, Action call)> timers = new List<(float, MonoBehaviour, Action)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static void DestroyAtFrameEnd(Object obj)
        {
            toDestroy.Add(obj);
        }

        internal static void After(float seconds, MonoBehaviour owner, Action call)
        {
            timers.Add((Time.time + seconds, owner, call));
        }

        public static void Frame()
        {
            objects.RemoveAll(o => !o);
            foreach (GameObject go in objects.ToList())
            {
                foreach (Behaviour b in go.Components.OfType<Behaviour>().ToList())
                {
                    if (!b || !b.enabled || !go.activeInHierarchy) continue;
                    if (!b.started)
                    {
                        b.started = true;
                        b.Call("Start");
                    }
                    if (b) b.Call("Update");
                }
            }
            Time.time += Time.deltaTime;
            foreach (var t in timers.Where(t => t.due <= Time.time).ToList())
            {
                timers.Remove(t);
                if (t.owner) t.call();
            }
            Input.EndFrame();
            foreach (Object obj in toDestroy.ToList()) obj.OnDestroyed();
            toDestroy.Clear();
        }
    }
}
