// Stand-in for the Unity engine's Resources and TextAsset (not Unity's code). A text asset is the
// file under Assets/Resources with that path and a .txt, .bytes or .json ending; art and sound
// are not in the repo and come back as blank placeholders (what is asked for by type, and what
// lies under Sound/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
        }

        internal TextAsset(string file)
        {
            name = Path.GetFileNameWithoutExtension(file);
            bytes = File.ReadAllBytes(file);
        }
    }

    public static class Resources
    {
        static readonly string[] endings = { ".txt", ".bytes", ".json" };

        static string Root
        {
            get { return Path.Combine(Application.dataPath, "Resources"); }
        }

        public static Object Load(string path)
        {
            string file = endings.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            if (file != null) return new TextAsset(file);
            // The game keeps its sounds under Sound/; they are not in the repo.
            return path.StartsWith("Sound/") ? Load(path, typeof(AudioClip)) : null;
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object)) return Load(path);
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = Path.GetFileName(path);
            blank.assetPath = path;
            return blank;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder)) return new T[0];
            var found = new List<T>();
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
                if (endings.Contains(Path.GetExtension(file)) && new TextAsset(file) is T asset)
                    found.Add(asset);
            return found.ToArray();
        }

        public static void UnloadAsset(Object asset)
        {
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
