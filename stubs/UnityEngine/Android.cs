// Stand-in for the Unity engine's Android bridge (not Unity's code). The device behind it, with the
// store and the text box, is not here yet: a Java class gives no object, so the game sees no device.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }
    }

    public static class AndroidJNI
    {
        public static void AttachCurrentThread()
        {
        }
    }
}
