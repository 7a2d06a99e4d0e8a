/*
 * Holds every scripted display object, meaning characters, stages, images, icons, layers and text
 * windows, in one dictionary per kind keyed by id, behind a lazily made singleton.
 * CreateObjectFile builds that table from object-definition scripts under env, sending each parsed
 * action to a handler by name: 오브젝트 builds one object from its key-value arguments and 삽입 parses
 * another env script into the same table. The result is written to objects/objectList.bytes in the
 * project's Resources folder. Load rebuilds the table at run time from that asset, and GetObject
 * finds objects by kind tag and id, or returns null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

public class LeObjectManager
{

    /// <summary>
    /// Resources path without extension; CreateObjectFile writes objects/objectList.bytes, which
    /// Resources.Load finds under this name as a TextAsset.
    /// </summary>
    public const string DEFAULT_SAVED_PATH = "objects/objectList";

    /// <summary>
    /// Text scripts are loaded from Resources/env, and objectList there is the root script
    /// CreateObjectFile parses first.
    /// </summary>
    private const string folderName = "env";
    private const string startFileName = "objectList";

    /// <summary>
    /// Kind tags: they key objDict, are written into the binary file, and must equal the 종류 value
    /// in a script for CreateObject to accept it.
    /// </summary>
    public static readonly string CHARACTER = "캐릭터";
    public static readonly string STAGE = "배경";
    public static readonly string IMAGE = "이미지";
    public static readonly string ICON = "아이콘";
    public static readonly string LAYER = "레이어";
    public static readonly string TEXT_WINDOW = "텍스트윈도우";

    /// <summary>
    /// Action names that Parse dispatches on through objectMakerDict.
    /// </summary>
    private static readonly string CreateObjectName = "오브젝트";
    private static readonly string InsertObjectScriptName = "삽입";

    /// <summary>
    /// volatile, together with the lock and the second null check, makes concurrent first calls to
    /// Instance share one manager.
    /// </summary>
    private static volatile LeObjectManager instance;
    private static object syncObj = new object();

    public static LeObjectManager Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syncObj)
                {
                    if (instance == null)
                    {
                        instance = new LeObjectManager();
                    }
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Maps each LeObject subclass to its kind tag so GetObject&lt;T&gt; can find the right
    /// sub-dictionary; only the six exact types registered in the constructor are found.
    /// </summary>
    private Dictionary<Type, string> tagNameDict = new Dictionary<Type, string>();
    /// <summary>
    /// Kind tag to (id to object); InitObjectDictionary makes all six inner dictionaries, so a
    /// known tag never misses at the outer level.
    /// </summary>
    private Dictionary<string, Dictionary<string, LeObject>> objDict = new Dictionary<string, Dictionary<string, LeObject>>();
    private Dictionary<string, ObjectCreateHandler> objectMakerDict = new Dictionary<string, ObjectCreateHandler>();

    /// <summary>
    /// objDict is filled first, so a new manager answers lookups, empty, before Load or
    /// CreateObjectFile runs.
    /// </summary>
    private LeObjectManager()
    {
        InitObjectDictionary();

        tagNameDict.Add(typeof(LeCharacter), CHARACTER);
        tagNameDict.Add(typeof(LeStage), STAGE);
        tagNameDict.Add(typeof(LeImage), IMAGE);
        tagNameDict.Add(typeof(LeIcon), ICON);
        tagNameDict.Add(typeof(LeLayer), LAYER);
        tagNameDict.Add(typeof(LeTextWindow), TEXT_WINDOW);


        objectMakerDict.Add(CreateObjectName, new ObjectCreateHandler(CreateObject));
        objectMakerDict.Add(InsertObjectScriptName, new ObjectCreateHandler(InsertObjectScript));
    }

    public void Load()
    {
        InitObjectDictionary();

        // A missing asset makes Resources.Load return null and the next line throw
        // NullReferenceException.
        TextAsset textAsset = Resources.Load(DEFAULT_SAVED_PATH) as TextAsset;
        Stream stream = new MemoryStream(textAsset.bytes);
        BinaryReader reader = new BinaryReader(stream);

        // Layout, mirroring CreateObjectFile: section count, then per section the kind tag, an
        // entry count and, per entry, the id followed by the object's own data.
        int totalCount = reader.ReadInt32();
        for (int i = 0; i < totalCount; ++i)
        {
            string type = reader.ReadString();

            // A tag not among the six makes this lookup throw KeyNotFoundException.
            Dictionary<string, LeObject> subDic = objDict[type];

            int subCount = reader.ReadInt32();
            // Each branch calls the reader constructor of the matching class, which must consume
            // exactly the bytes that class's Save wrote, or every later entry is misread.
            if (type == CHARACTER)
            {
                for (int j = 0; j < subCount; ++j)
                {
                    string id = reader.ReadString();
                    LeCharacter obj = new LeCharacter(reader);
                    subDic.Add(id, obj);
                }
            }
            else if (type == STAGE)
            {
                for (int j = 0; j < subCount; ++j)
                {
                    string id = reader.ReadString();
                    LeStage obj = new LeStage(reader);
                    subDic.Add(id, obj);
                }
            }
            else if (type == IMAGE)
            {
                for (int j = 0; j < subCount; ++j)
                {
                    string id = reader.ReadString();
                    LeImage obj = new LeImage(reader);
                    subDic.Add(id, obj);
                }
            }
            else if (type == ICON)
            {
                for (int j = 0; j < subCount; ++j)
                {
                    string id = reader.ReadString();
                    LeIcon obj = new LeIcon(reader);
                    subDic.Add(id, obj);
                }
            }
            else if (type == LAYER)
            {
                for (int j = 0; j < subCount; ++j)
                {
                    string id = reader.ReadString();
                    LeLayer obj = new LeLayer(reader);
                    subDic.Add(id, obj);
                }
            }
            else if (type == TEXT_WINDOW)
            {
                for (int j = 0; j < subCount; ++j)
                {
                    string id = reader.ReadString();
                    LeTextWindow obj = new LeTextWindow(reader);
                    subDic.Add(id, obj);
                }
            }
        }
    }


    /// <summary>
    /// Writes under Application.dataPath plus /Resources, so the result becomes an asset that Load
    /// later reads back through Resources.Load.
    /// </summary>
    public void CreateObjectFile()
    {
        // Starts from empty tables so objects from an earlier Load or build are not written again.
        InitObjectDictionary();

        string startTextPath = folderName + '/' + startFileName;
        Parse(startTextPath);

        string path = System.IO.Path.Combine(Application.dataPath + "/Resources", "objects/objectList.bytes");
        // FileMode.Create replaces an existing file.
        FileStream stream = new FileStream(path, FileMode.Create);

        BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);

        int totalCount = objDict.Count;
        writer.Write(totalCount);
        // Sections follow dictionary enumeration order; Load does not rely on it, since each
        // section carries its own tag.
        foreach (string type in objDict.Keys)
        {
            writer.Write(type);
            Dictionary<string, LeObject> subDic = objDict[type];

            int subCount = subDic.Count;
            writer.Write(subCount);
            foreach (string id in subDic.Keys)
            {
                writer.Write(id);
                // Each object writes its own fields here; the matching reader constructor in Load
                // must read them back in the same order.
                subDic[id].Save(writer);
            }
        }

        // Closing the writer flushes the buffered bytes and closes the file stream.
        writer.Close();
    }

    /// <summary>
    /// Clears and recreates all six kind dictionaries, dropping every object held before.
    /// </summary>
    private void InitObjectDictionary()
    {
        objDict.Clear();
        objDict.Add(CHARACTER, new Dictionary<string, LeObject>());
        objDict.Add(STAGE, new Dictionary<string, LeObject>());
        objDict.Add(IMAGE, new Dictionary<string, LeObject>());
        objDict.Add(ICON, new Dictionary<string, LeObject>());
        objDict.Add(LAYER, new Dictionary<string, LeObject>());
        objDict.Add(TEXT_WINDOW, new Dictionary<string, LeObject>());
    }

    private void Parse(string path)
    {
        // Uses the generic Resources.Load, which returns null when the path has no TextAsset.
        TextAsset textAsset = Resources.Load<TextAsset>(path);

        StringReader reader = new StringReader(textAsset.text);

        // The compiler turns the script text into top-level actions; each action's name selects
        // the handler, and the handler gets the whole ActionStruct.
        ActionStruct[] objList = LeScriptCompiler.Instance.Parse(reader);
        foreach (ActionStruct actionStruct in objList)
        {
            string actionName = actionStruct.name;

            if (!objectMakerDict.ContainsKey(actionName))
            {
                Debug.Log("not found actionName : " + actionName);
            }

            objectMakerDict[actionName](actionStruct);
        }
        reader.Close();
    }

    private void CreateObject(ActionStruct actionStruct)
    {
        // Both kind and id come from the action's own arguments; the first 종류 and 아이디 entries win.
        string objType = GetType(actionStruct);
        string id = GetID(actionStruct);

        LeObject newObj = null;

        // An action missing either key is rejected with its text in the message.
        if (objType == null || id == null)
        {
            throw new LeParseError("타입이나 아이디가 없습니다.\n" + actionStruct.ToString(0));
        }

        // The kind string picks one builder; an unlisted kind throws LeParseError, so only the six
        // tag values create objects.
        if (objType == CHARACTER)
        {
            newObj = GetCharacterObj(actionStruct, id, objType);

        }
        else if (objType == ICON)
        {
            newObj = GetIconObj(actionStruct, id, objType);
        }
        else if (objType == IMAGE)
        {
            newObj = GetImageObj(actionStruct, id, objType);
        }
        else if (objType == LAYER)
        {
            newObj = GetLayerObj(actionStruct, id, objType);
        }
        else if (objType == STAGE)
        {
            newObj = GetStageObj(actionStruct, id, objType);
        }
        else if (objType == TEXT_WINDOW)
        {
            newObj = GetTextWindowObj(actionStruct, id, objType);
        }
        else
        {
            throw new LeParseError("잘못된 오브젝트 종류입니다.\n" + actionStruct.ToString(0));
        }

        // Ids need only be unique within one kind: the same id under two kinds is fine, while a
        // repeat within one is logged and then rejected by Dictionary.Add with ArgumentException.
        if (objDict[objType].ContainsKey(id))
        {
            Debug.Log("id : " + id + ", objType : " + objType);

        }

        objDict[objType].Add(id, newObj);

    }

    /// <summary>
    /// Handles 삽입: its first outer argument names another script under env, which is parsed into
    /// the same tables, so definitions can be split across files.
    /// </summary>
    private void InsertObjectScript(ActionStruct actionStruct)
    {
        // outerArgList[0] must exist; a 삽입 action without an argument throws at this index.
        string scriptName = actionStruct.outerArgList[0];

        string path = folderName + '/' + scriptName;

        Parse(path);
    }

    /// <summary>
    /// Scans the inner arguments for the first one whose first token is 아이디 and returns its second
    /// token, or null if none matches; arguments with no tokens are skipped.
    /// </summary>
    private string GetID(ActionStruct actionStruct)
    {
        string id = null;

        foreach (ArgumentStruct arg in actionStruct.innerArgList)
        {
            if (arg.tokens == null)
            {
                continue;
            }
            if (arg.tokens.Count <= 0)
            {
                continue;
            }

            // tokens[1] is read only after a match, so an 아이디 line with no value makes that index
            // throw.
            string key = arg.tokens[0];
            if (key == "아이디")
            {
                id = arg.tokens[1];
                break;
            }
        }

        return id;
    }

    /// <summary>
    /// Same scan as GetID for the 종류 key; for tokens 종류 and 배경 it returns 배경, which equals STAGE.
    /// </summary>
    private string GetType(ActionStruct actionStruct)
    {
        string type = null;

        foreach (ArgumentStruct arg in actionStruct.innerArgList)
        {
            if (arg.tokens == null)
            {
                continue;
            }
            if (arg.tokens.Count <= 0)
            {
                continue;
            }

            string key = arg.tokens[0];
            if (key == "종류")
            {
                type = arg.tokens[1];
                break;
            }
        }

        return type;
    }

    /// <summary>
    /// Builds a character from its option arguments; keys not listed below are ignored, and a key
    /// with too few tokens or a non-number where int.Parse expects one throws.
    /// </summary>
    private LeObject GetCharacterObj(ActionStruct actionStruct, string id, string type)
    {
        LeCharacter newObj = new LeCharacter(id, type);
        Debug.Log("LeCharacter : " + id);

        // 옵션
        foreach (ArgumentStruct arg in actionStruct.innerArgList)
        {
            // Arguments with a null or empty token list are skipped before the key is read.
            if (arg.tokens == null)
            {
                continue;
            }
            if (arg.tokens.Count <= 0)
            {
                continue;
            }

            // Colour components are given as 0-255 integers and stored as 0-1 floats: the cast
            // makes the division by 255 a float division, so 255 gives 1.0 and 128 about 0.502,
            // where an int division would give only 0 or 1.
            string key = arg.tokens[0];
            if (key == "포즈")
            {
                // 포즈 takes a pose name and its stand image; array-argument actions nested under it
                // then add that pose's faces.
                string pose = arg.tokens[1];
                string standName = arg.tokens[2];

                newObj.AddStand(pose, standName);
                foreach (ActionStruct a in arg.actionList)
                {
                    // Only actions named KEY_ARRAY_ARG carry faces; anything else nested under the
                    // pose is skipped.
                    if (!a.name.Equals(LeScriptCompiler.KEY_ARRAY_ARG))
                    {
                        continue;
                    }
                    // 표정
                    foreach (ArgumentStruct childArg in a.innerArgList)
                    {
                        // Each entry is a face name and its path, stored under the enclosing pose.
                        string face = childArg.tokens[0];
                        string facePath = childArg.tokens[1];

                        newObj.AddFace(pose, face, facePath);
                    }
                }
            }
            else if (key == "아틀라스")
            {
                ///////////
                // 아틀라스
                ///////////
                newObj.AtlasPath = arg.tokens[1];
                // 아틀라스 takes a path and an integer count, 크기 a default width and height, and 나인패치
                // a nine-patch width and height, all numbers parsed with int.Parse.
                newObj.AtlasCount = int.Parse(arg.tokens[2]);
            }
            else if (key == "크기")
            {
                ///////////
                // 크기
                ///////////
                newObj.defaultWidth = int.Parse(arg.tokens[1]);
                newObj.defaultHeight = int.Parse(arg.tokens[2]);
            }
            else if (key == "색상")
            {
                ///////////
                // 색상
                ///////////
                newObj.defaultRed = (float)int.Parse(arg.tokens[1]) / 255;
                newObj.defaultGreen = (float)int.Parse(arg.tokens[2]) / 255;
                newObj.defaultBlue = (float)int.Parse(arg.tokens[3]) / 255;
                newObj.defaultAlpha = (float)int.Parse(arg.tokens[4]) / 255;
            }
            else if (key == "나인패치")
            {
                ///////////
                // 나인패치크기
                ///////////
                newObj.defaultNinepatchWidth = int.Parse(arg.tokens[1]);
                newObj.defaultNinepatchHeight = int.Parse(arg.tokens[2]);
            }
        }

        return newObj;
    }

    /// <summary>
    /// Icons take 경로 as their image path and otherwise the same 아틀라스, 크기, 색상 and 나인패치 options as
    /// characters, parsed the same way.
    /// </summary>
    private LeObject GetIconObj(ActionStruct actionStruct, string id, string type)
    {
        LeIcon newObj = new LeIcon(id, type);

        // 옵션
        foreach (ArgumentStruct arg in actionStruct.innerArgList)
        {
            if (arg.tokens == null)
            {
                continue;
            }
            if (arg.tokens.Count <= 0)
            {
                continue;
            }

            string key = arg.tokens[0];
            if (key == "경로")
            {
                newObj.imagePath = arg.tokens[1];
            }
            else if (key == "아틀라스")
            {
                ///////////
                // 아틀라스
                ///////////
                newObj.AtlasPath = arg.tokens[1];
                newObj.AtlasCount = int.Parse(arg.tokens[2]);
            }
            else if (key == "크기")
            {
                ///////////
                // 크기
                ///////////
                newObj.defaultWidth = int.Parse(arg.tokens[1]);
                newObj.defaultHeight = int.Parse(arg.tokens[2]);
            }
            else if (key == "색상")
            {
                ///////////
                // 색상
                ///////////
                newObj.defaultRed = (float)int.Parse(arg.tokens[1]) / 255;
                newObj.defaultGreen = (float)int.Parse(arg.tokens[2]) / 255;
                newObj.defaultBlue = (float)int.Parse(arg.tokens[3]) / 255;
                newObj.defaultAlpha = (float)int.Parse(arg.tokens[4]) / 255;
            }
            else if (key == "나인패치")
            {
                ///////////
                // 나인패치크기
                ///////////
                newObj.defaultNinepatchWidth = int.Parse(arg.tokens[1]);
                newObj.defaultNinepatchHeight = int.Parse(arg.tokens[2]);
            }
        }

        return newObj;
    }


    /// <summary>
    /// Images read the same keys as icons, with the same token positions and 0-255 colour scaling.
    /// </summary>
    private LeObject GetImageObj(ActionStruct actionStruct, string id, string type)
    {
        LeImage newObj = new LeImage(id, type);

        // 옵션
        foreach (ArgumentStruct arg in actionStruct.innerArgList)
        {
            if (arg.tokens == null)
            {
                continue;
            }
            if (arg.tokens.Count <= 0)
            {
                continue;
            }

            string key = arg.tokens[0];
            if (key == "경로")
            {
                newObj.imagePath = arg.tokens[1];
            }
            else if (key == "아틀라스")
            {
                ///////////
                // 아틀라스
                ///////////
                newObj.AtlasPath = arg.tokens[1];
                newObj.AtlasCount = int.Parse(arg.tokens[2]);
            }
            else if (key == "크기")
            {
                ///////////
                // 크기
                ///////////
                newObj.defaultWidth = int.Parse(arg.tokens[1]);
                newObj.defaultHeight = int.Parse(arg.tokens[2]);
            }
            else if (key == "색상")
            {
                ///////////
                // 색상
                ///////////
                newObj.defaultRed = (float)int.Parse(arg.tokens[1]) / 255;
                newObj.defaultGreen = (float)int.Parse(arg.tokens[2]) / 255;
                newObj.defaultBlue = (float)int.Parse(arg.tokens[3]) / 255;
                newObj.defaultAlpha = (float)int.Parse(arg.tokens[4]) / 255;
            }
            else if (key == "나인패치")
            {
                ///////////
                // 나인패치크기
                ///////////
                newObj.defaultNinepatchWidth = int.Parse(arg.tokens[1]);
                newObj.defaultNinepatchHeight = int.Parse(arg.tokens[2]);
            }
        }

        return newObj;
    }

    /// <summary>
    /// Layers read only 깊이 and 카메라가중치, each a single integer token; other keys are ignored.
    /// </summary>
    private LeObject GetLayerObj(ActionStruct actionStruct, string id, string type)
    {
        LeLayer newObj = new LeLayer(id, type);

        // 옵션
        foreach (ArgumentStruct arg in actionStruct.innerArgList)
        {
            if (arg.tokens == null)
            {
                continue;
            }
            if (arg.tokens.Count <= 0)
            {
                continue;
            }

            string key = arg.tokens[0];
            if (key == "깊이")
            {
                newObj.Depth = int.Parse(arg.tokens[1]);
            }
            else if (key == "카메라가중치")
            {
                newObj.Weight = int.Parse(arg.tokens[1]);
            }
        }

        return newObj;
    }

    /// <summary>
    /// Stages read the same keys as icons and images; 경로 becomes the single imagePath that LeStage
    /// returns for any stand or image request.
    /// </summary>
    private LeObject GetStageObj(ActionStruct actionStruct, string id, string type)
    {
        LeStage newObj = new LeStage(id, type);

        // 옵션
        foreach (ArgumentStruct arg in actionStruct.innerArgList)
        {
            if (arg.tokens == null)
            {
                continue;
            }
            if (arg.tokens.Count <= 0)
            {
                continue;
            }

            string key = arg.tokens[0];
            if (key == "경로")
            {
                newObj.imagePath = arg.tokens[1];
            }
            else if (key == "아틀라스")
            {
                ///////////
                // 아틀라스
                ///////////
                newObj.AtlasPath = arg.tokens[1];
                newObj.AtlasCount = int.Parse(arg.tokens[2]);
            }
            else if (key == "크기")
            {
                ///////////
                // 크기
                ///////////
                newObj.defaultWidth = int.Parse(arg.tokens[1]);
                newObj.defaultHeight = int.Parse(arg.tokens[2]);
            }
            else if (key == "색상")
            {
                ///////////
                // 색상
                ///////////
                newObj.defaultRed = (float)int.Parse(arg.tokens[1]) / 255;
                newObj.defaultGreen = (float)int.Parse(arg.tokens[2]) / 255;
                newObj.defaultBlue = (float)int.Parse(arg.tokens[3]) / 255;
                newObj.defaultAlpha = (float)int.Parse(arg.tokens[4]) / 255;
            }
            else if (key == "나인패치")
            {
                ///////////
                // 나인패치크기
                ///////////
                newObj.defaultNinepatchWidth = int.Parse(arg.tokens[1]);
                newObj.defaultNinepatchHeight = int.Parse(arg.tokens[2]);
            }
        }

        return newObj;
    }

    /// <summary>
    /// Text windows read the same keys as stages, with 경로 giving the window image.
    /// </summary>
    private LeObject GetTextWindowObj(ActionStruct actionStruct, string id, string type)
    {
        LeTextWindow newObj = new LeTextWindow(id, type);

        // 옵션
        foreach (ArgumentStruct arg in actionStruct.innerArgList)
        {
            if (arg.tokens == null)
            {
                continue;
            }
            if (arg.tokens.Count <= 0)
            {
                continue;
            }

            string key = arg.tokens[0];
            if (key == "경로")
            {
                newObj.imagePath = arg.tokens[1];
            }
            else if (key == "아틀라스")
            {
                ///////////
                // 아틀라스
                ///////////
                newObj.AtlasPath = arg.tokens[1];
                newObj.AtlasCount = int.Parse(arg.tokens[2]);
            }
            else if (key == "크기")
            {
                ///////////
                // 크기
                ///////////
                newObj.defaultWidth = int.Parse(arg.tokens[1]);
                newObj.defaultHeight = int.Parse(arg.tokens[2]);
            }
            else if (key == "색상")
            {
                ///////////
                // 색상
                ///////////
                newObj.defaultRed = (float)int.Parse(arg.tokens[1]) / 255;
                newObj.defaultGreen = (float)int.Parse(arg.tokens[2]) / 255;
                newObj.defaultBlue = (float)int.Parse(arg.tokens[3]) / 255;
                newObj.defaultAlpha = (float)int.Parse(arg.tokens[4]) / 255;
            }
            else if (key == "나인패치")
            {
                ///////////
                // 나인패치크기
                ///////////
                newObj.defaultNinepatchWidth = int.Parse(arg.tokens[1]);
                newObj.defaultNinepatchHeight = int.Parse(arg.tokens[2]);
            }
        }

        return newObj;
    }

    /// <summary>
    /// Finds the kind tag for T and returns the object only if it is a T; an unregistered T, an
    /// unknown id or an object of another class all give null.
    /// </summary>
    public T GetObject<T>(string id) where T : LeObject
    {
        Type type = typeof(T);

        if (tagNameDict.ContainsKey(type))
        {
            string tagName = tagNameDict[type];

            LeObject obj = GetObject(tagName, id);

            if (obj is T)
            {
                return obj as T;
            }
        }

        return null;
    }

    public LeObject GetObject(LeObjectKey key)
    {
        return GetObject(key.Tag, key.ID);
    }

    /// <summary>
    /// Returns null when either the tag or the id is unknown, after logging which one was missing.
    /// </summary>
    public LeObject GetObject(string tagName, string id)
    {
        if (objDict.ContainsKey(tagName))
        {
            Dictionary<string, LeObject> subDict = objDict[tagName];
            if (subDict.ContainsKey(id))
            {
                return subDict[id];
            }
            else
            {
                Debug.Log("tagName : " + tagName + ", id : " + id + " not found");
            }
        }
        else
        {
            Debug.Log("tagName " + tagName + " is not found. id : " + id);
        }
        return null;
    }

    /// <summary>
    /// Signature shared by CreateObject and InsertObjectScript so both can sit in objectMakerDict.
    /// </summary>
    private delegate void ObjectCreateHandler(ActionStruct actionStruct);
}
