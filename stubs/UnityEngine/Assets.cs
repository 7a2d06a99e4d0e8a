// Stand-in for the Unity engine's art assets and device facts (not Unity's code). The art is not
// in the repo: textures and sprites are blank placeholders of one pixel.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; } = 1;
        public int height { get; protected set; } = 1;
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; } = new Texture2D();
    }

    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get { return 2048; }
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return 1f / 60f; }
        }
    }
}
