// Stand-in for the Unity engine's Application (not Unity's code). The game runs as on its real
// target, Android. dataPath is the Assets folder of the current directory; persistentDataPath lies
// under userdata/, or under the folder that the GAME_USERDATA setting names. Quit ends the run
// after the frame; OpenURL only prints the address.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer,
        Android,
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string dataPath
        {
            get { return "Assets"; }
        }

        public static string persistentDataPath
        {
            get
            {
                // As on the device, the folder is there before the game first asks for it.
                string path = (Environment.GetEnvironmentVariable("GAME_USERDATA") ?? "userdata") + "/files";
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; }

        internal static bool HasQuit { get; set; }

        public static void Quit()
        {
            HasQuit = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }
}
