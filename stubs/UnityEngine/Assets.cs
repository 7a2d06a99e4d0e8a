// Stand-in for the Unity engine's art and sound assets (not Unity's code). The art and sound are
// not in the repo: textures and sprites are blank placeholders of one pixel, fonts are blank, and
// a sound clip is silent, with a length.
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

    public class Font : Object
    {
    }

    public struct CharacterInfo
    {
    }
}
