// The start (not Unity's code): the part of the Unity player and of the game's Unity scene that is
// not here. Boot builds the scene's objects in code, as the scene held them, and runs the first
// frame; Do runs one typed command: frames N, click NAME, drag NAME DX DY, tap2, key NAME,
// type TEXT, tree, quit. The compile mode runs the editor's steps that build the game's data, and
// the extract and recompress modes its script tools.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Launcher
{
    public static int Main(string[] args)
    {
        switch (args.FirstOrDefault())
        {
            case "compile":
                Compile();
                return 0;
            case "extract":
                Extract(int.Parse(args[1]), args.Length > 2 ? args[2] : null);
                return 0;
            case "recompress":
                // Scripts name catalogue objects that are looked up as they compile.
                LeObjectManager.Instance.Load();
                LeScriptCompressor.Instance.ReCompress(LEngine.GetChapterFileInfo(int.Parse(args[1])));
                return 0;
        }
        Boot();
        string line;
        while (!Application.HasQuit && (line = Console.ReadLine()) != null)
            Console.Write(Do(line));
        return 0;
    }

    /// <summary>
    /// The editor's steps: the object catalogue, the environment file, and each chapter of
    /// LEngine's table whose text folder exists.
    /// </summary>
    public static void Compile()
    {
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources/objects"));
        LeObjectManager.Instance.CreateObjectFile();
        LeEnvironment.Instance.CreateFile();
        foreach (int chapter in LEngine.ChapterList())
        {
            ChapterFileInfo info = LEngine.GetChapterFileInfo(chapter);
            if (Directory.Exists(Path.Combine(Application.dataPath, "Resources", info.textFolder)))
                LeScriptCompressor.Instance.Compress(info);
        }
    }

    /// <summary>
    /// The editor's script tool: a chapter's compiled binary (or the binary named) written out as
    /// text into the folder that ReCompress reads, Config.txt and a file a script.
    /// </summary>
    public static void Extract(int chapter, string binary = null)
    {
        ChapterFileInfo info = LEngine.GetChapterFileInfo(chapter);
        int version = LEngine.CURRENT_VERSION - (info.IsPurchasedChapter ? 1 : 0);
        string folder = Path.Combine(Application.dataPath, "Resources", info.RawTextFolder + "_v" + version);
        Directory.CreateDirectory(folder);
        LeScriptContainer.Instance.ScriptContain(binary ?? info.scriptFile);
        LeScriptContainer.Instance.ExtractScript(folder);
    }

    public static void Boot()
    {
        var root = new GameObject("UI Root");
        UIRoot uiRoot = root.AddComponent<UIRoot>();
        uiRoot.manualHeight = 1080;
        var camera = new GameObject("Camera");
        camera.transform.parent = root.transform;
        camera.AddComponent<Camera>();
        UICamera uiCamera = camera.AddComponent<UICamera>();
        camera.AddComponent<UIDraggableCamera>();
        var cameraUI = new GameObject("CameraUI");
        cameraUI.transform.parent = root.transform;

        foreach (Type type in new[] { typeof(SceneMgr), typeof(WeldeniaResources), typeof(SoundModule), typeof(Fonts),
            typeof(TouchInput), typeof(NativeBridge), typeof(WeldeniaJsonKeyCashes) })
            new GameObject(type.Name).AddComponent(type);

        // The scene set these fields before GameModule woke up.
        var module = new GameObject("GameModule");
        module.SetActive(false);
        GameModule game = module.AddComponent<GameModule>();
        game.Root = uiRoot;
        game.Camera = uiCamera;
        game.CameraUI = cameraUI;
        game.Test = false;
        module.SetActive(true);
        Player.Frame();
    }

    public static string Do(string line)
    {
        string[] words = line.Trim().Split(' ');
        string rest = line.Trim().Length > words[0].Length ? line.Trim().Substring(words[0].Length + 1) : "";
        switch (words[0])
        {
            case "":
                return "";
            case "frames":
                Frames(int.Parse(rest));
                return "";
            case "click":
            case "drag":
                GameObject target = Find(words[0] == "drag" ? words[1] : rest);
                if (target == null) return "nothing to " + words[0] + ": " + (words[0] == "drag" ? words[1] : rest) + "\n";
                if (words[0] == "click") Click(target);
                else Drag(target, float.Parse(words[2]), float.Parse(words[3]));
                return "";
            case "key":
                if (!Enum.TryParse(rest, out KeyCode key)) return "no such key: " + rest + "\n";
                Input.KeyDown(key);
                Player.Frame();
                Input.KeyUp(key);
                Player.Frame();
                return "";
            case "tap2":
                TwoFingerTap();
                return "";
            case "type":
                if (!AndroidDevice.Answer(rest)) return "nothing asks for text\n";
                Player.Frame();
                return "";
            case "tree":
                return Tree();
            case "quit":
                Application.Quit();
                return "";
        }
        return "unknown command: " + words[0] + "\n";
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.HasQuit; i++) Player.Frame();
    }

    static Vector2 ScreenPoint(GameObject target)
    {
        Vector3 p = target.transform.position;
        return new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f);
    }

    static void Click(GameObject target)
    {
        Vector2 at = ScreenPoint(target);
        Input.touches.Add(new Touch { position = at, phase = TouchPhase.Began });
        target.SendMessage("OnPress", true);
        Player.Frame();
        Input.touches.Clear();
        Input.touches.Add(new Touch { position = at, phase = TouchPhase.Ended });
        target.SendMessage("OnPress", false);
        target.SendMessage("OnClick");
        Player.Frame();
    }

    /// <summary>
    /// Two fingers down for a frame and lifted the next, in the middle of the screen.
    /// </summary>
    static void TwoFingerTap()
    {
        foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
        {
            Input.touches.Clear();
            for (int finger = 0; finger < 2; finger++)
                Input.touches.Add(new Touch { position = new Vector2(Screen.width / 2f + finger * 100, Screen.height / 2f), phase = phase });
            Player.Frame();
        }
        Player.Frame();
    }

    static void Drag(GameObject target, float dx, float dy)
    {
        const int steps = 5;
        Vector2 at = ScreenPoint(target);
        Input.touches.Add(new Touch { position = at, phase = TouchPhase.Began });
        target.SendMessage("OnPress", true);
        Player.Frame();
        for (int i = 1; i <= steps; i++)
        {
            Input.touches.Clear();
            Input.touches.Add(new Touch { position = new Vector2(at.x + dx * i / steps, at.y + dy * i / steps), phase = TouchPhase.Moved });
            target.SendMessage("OnDrag", new Vector2(dx / steps, dy / steps));
            Player.Frame();
        }
        Input.touches.Clear();
        Input.touches.Add(new Touch { position = new Vector2(at.x + dx, at.y + dy), phase = TouchPhase.Ended });
        target.SendMessage("OnPress", false);
        Player.Frame();
    }

    /// <summary>
    /// What a tap on NAME reaches: of the shown objects named so (or by that '/'-path), the labels
    /// showing that text and the sprites drawing that sprite, the one made last, which lies on
    /// top. A named object without a collider passes the tap to its first descendant with one, or
    /// else to its button as a label does; a label or sprite, to its button.
    /// </summary>
    public static GameObject Find(string name)
    {
        // NAME#N is the N-th of the matches in the order tree prints them.
        int hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int nth))
        {
            string matched = name.Substring(0, hash);
            return Player.objects.Where(o => o && o.activeInHierarchy && o.transform.parent == null)
                .SelectMany(root => root.GetComponentsInChildren<Transform>()).Select(t => Reached(t.gameObject, matched))
                .Where(o => o != null).Skip(nth - 1).FirstOrDefault();
        }
        for (int i = Player.objects.Count - 1; i >= 0; i--)
        {
            GameObject reached = Reached(Player.objects[i], name);
            if (reached != null) return reached;
        }
        return null;
    }

    static GameObject Reached(GameObject o, string name)
    {
        if (!o || !o.activeInHierarchy || Hidden(o.transform)) return null;
        if (PathEndsWith(o.transform, name.Split('/')))
            return o.GetComponentsInChildren<BoxCollider>().Select(c => c.gameObject).FirstOrDefault() ?? ButtonOf(o.transform) ?? o;
        if ((o.GetComponent<UILabel>()?.text ?? o.GetComponent<WeldeniaLabel>()?.text)?.Trim() == name
            || o.GetComponent<UISprite>()?.spriteName == name)
            return ButtonOf(o.transform);
        return null;
    }

    /// <summary>
    /// The label itself or the nearest object above it with a collider, or one with a collider
    /// beside it under the same parent.
    /// </summary>
    static GameObject ButtonOf(Transform label)
    {
        for (Transform t = label; t != null; t = t.parent)
        {
            if (t.gameObject.GetComponent<BoxCollider>() != null) return t.gameObject;
            Transform beside = t.Children.FirstOrDefault(c => c.gameObject.activeSelf && c.gameObject.GetComponent<BoxCollider>() != null);
            if (beside != null) return beside.gameObject;
        }
        return null;
    }

    static bool PathEndsWith(Transform t, string[] path)
    {
        for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
            if (t == null || t.gameObject.name != path[i]) return false;
        return true;
    }

    /// <summary>
    /// Whether the widget's rectangle, placed by its pivot, meets the view of the camera it hangs
    /// under: CameraUI for what lies under it, the game camera for the rest.
    /// </summary>
    static bool OnScreen(UIWidget w)
    {
        Transform ui = GameModule.Instance.CameraUI.transform, under = w.transform;
        while (under != null && under != ui) under = under.parent;
        Vector3 view = (under == ui ? ui : GameModule.Instance.Camera.transform).position, p = w.transform.position;
        int col = (int)w.pivot % 3, row = (int)w.pivot / 3;
        float left = p.x - w.width * col / 2f, bottom = p.y - w.height * (2 - row) / 2f;
        return left < view.x + GameModule.Instance.width / 2f && left + w.width > view.x - GameModule.Instance.width / 2f
            && bottom < view.y + GameModule.Instance.height / 2f && bottom + w.height > view.y - GameModule.Instance.height / 2f;
    }

    public static string Tree()
    {
        var text = new StringBuilder();
        foreach (GameObject root in Player.objects.Where(o => o && o.activeInHierarchy && o.transform.parent == null))
            Write(text, root.transform, 0);
        return text.ToString();
    }

    /// <summary>
    /// Whether the object or one above it is fully transparent, or a panel behind its parent's.
    /// </summary>
    static bool Hidden(Transform t)
    {
        for (; t != null; t = t.parent)
            if (Transparent(t.gameObject) || Behind(t)) return true;
        return false;
    }

    static bool Transparent(GameObject go)
    {
        var rect = go.GetComponent<UIRect>();
        return rect != null && rect.finalAlpha <= 0;
    }

    /// <summary>
    /// NGUI draws a panel below one with a higher depth, so a panel under its parent's lies behind.
    /// </summary>
    static bool Behind(Transform t)
    {
        var panel = t.gameObject.GetComponent<UIPanel>();
        UIPanel above = panel != null && t.parent != null ? NGUITools.FindInParents<UIPanel>(t.parent.gameObject) : null;
        return above != null && panel.depth < above.depth;
    }

    static void Write(StringBuilder text, Transform t, int depth)
    {
        GameObject go = t.gameObject;
        text.Append(' ', depth * 2).Append(go.name);
        var weldeniaLabel = go.GetComponent<WeldeniaLabel>();
        var label = go.GetComponent<UILabel>();
        var sprite = go.GetComponent<UISprite>();
        var button = go.GetComponent<UIButton>();
        var audio = go.GetComponent<AudioSource>();
        if (weldeniaLabel != null) text.Append(" \"").Append(weldeniaLabel.text.Replace("\n", "\\n")).Append('"');
        if (label != null) text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        if (sprite != null) text.Append(" [").Append(sprite.spriteName).Append(']');
        if (button != null && !button.isEnabled) text.Append(" (disabled)");
        var bar = go.GetComponent<UIProgressBar>();
        if (audio != null && audio.clip != null)
            text.Append(" <").Append(audio.clip.name).Append(audio.isPlaying ? " playing" : audio.paused ? " paused" : " stopped")
                .Append(audio.volume < 1 ? string.Format(", volume {0:0.00}>", audio.volume) : ">");
        if (bar != null) text.AppendFormat(" (value {0:0.00})", bar.value);
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        bool offScreen = widgets.Length > 0 && !widgets.Any(OnScreen), transparent = Transparent(go), behind = Behind(t);
        text.Append(offScreen ? " (off screen)\n" : transparent ? " (transparent)\n" : behind ? " (behind)\n" : "\n");
        if (offScreen || transparent || behind) return;
        // A WeldeniaLabel draws its text one UILabel a character; its own text stands for them.
        if (weldeniaLabel != null) return;
        foreach (Transform child in t.Children.Where(c => c.gameObject.activeSelf))
            Write(text, child, depth + 1);
    }
}
