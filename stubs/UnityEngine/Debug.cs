// Stand-in for the Unity engine's Debug log (not Unity's code): messages go to standard error,
// and only when UNITY_LOG is set, so the screen read from standard output stays clean.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly bool on = Environment.GetEnvironmentVariable("UNITY_LOG") != null;

        public static void Log(object message)
        {
            if (on) Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("error: " + message);
        }
    }
}
