// Stand-in for the Unity engine's Android bridge and for the device behind it (not Unity's code).
// AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic("currentActivity") gives the
// device: its store answers every product unbought, through NativeBridge's own callback, and only
// a test's own call to MarkBought changes that; its text box waits for the start's `type TEXT`
// and answers through NativeBridge's input callback.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            AndroidDevice.Call(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)AndroidDevice.Call(methodName, args);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) where T : class
        {
            return className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? new AndroidJavaObject() as T : null;
        }
    }

    public static class AndroidJNI
    {
        public static void AttachCurrentThread()
        {
        }
    }

    public static class AndroidDevice
    {
        static readonly bool[] bought = new bool[7];
        static int? inputCode;

        /// <summary>
        /// The store's record of a purchase: for tests only, as the program never buys.
        /// </summary>
        public static void MarkBought(int product)
        {
            bought[product] = true;
        }

        static string State
        {
            get { return string.Join(";", bought.Select(b => b ? "true" : "false")); }
        }

        internal static object Call(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "getStateString":
                    return State;
                case "purchaseChapter":
                case "refreshPurchase":
                    Reply("CallbackResult", State);
                    return null;
                case "RequestInputString":
                    inputCode = (int)args[0];
                    Console.WriteLine("input asked: " + args[1]);
                    return null;
            }
            return null;
        }

        /// <summary>
        /// The player's answer in the text box; false when nothing asks for text.
        /// </summary>
        internal static bool Answer(string text)
        {
            if (inputCode == null) return false;
            int code = inputCode.Value;
            inputCode = null;
            Reply("CallbackInputString", code + ";" + text);
            return true;
        }

        static void Reply(string method, string value)
        {
            GameObject bridge = Player.objects.Find(o => o && o.name == "NativeBridge");
            if (bridge) bridge.SendMessage(method, value);
        }
    }
}
