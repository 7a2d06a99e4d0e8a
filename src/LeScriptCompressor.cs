/*
 * Compiles a chapter's script text files into numbered LeScript objects and writes them as one
 * binary resource. Files are registered as outer scripts and inline blocks as inner scripts. Each
 * registration draws the next code from lastScriptCode unless the script already carries one, so
 * code can refer to a script by number before it is compiled. Compress registers the start and
 * ending files as pending and lets ConstructPerfectly compile until none remain, while ReCompress
 * compiles each file at once in raw mode and keeps codes stored in the text. Both then write a
 * header, the scripts and a file-name table in the layout LeScriptContainer reads back.
 */
using System;
using UnityEngine;
using System.IO;

using System.Text;
using System.Collections.Generic;

using Object = UnityEngine.Object;

public class LeScriptCompressor
{
    /// <summary>
    /// Created on first use of Instance; volatile with the double-checked lock, so another thread
    /// sees the instance only once it is fully constructed.
    /// </summary>
    private static volatile LeScriptCompressor instance;

    private string startScriptFileName;
    private string textFolder;
    private int startIndex;

    /// <summary>
    /// Every registered script in registration order. It drives the script section of the output
    /// and is indexed by position, not by code, through this[int].
    /// </summary>
    private List<IndexScript> indexScriptList = new List<IndexScript>();
    /// <summary>
    /// Files registered but not yet compiled, keyed by file name; ConstructPerfectly empties it.
    /// </summary>
    private Dictionary<string, OuterScript> incompleteOuterScriptDictionary = new Dictionary<string, OuterScript>();
    /// <summary>
    /// Files whose script has been compiled or is being compiled. Its keys and indices become the
    /// file-name table at the end of the output.
    /// </summary>
    private Dictionary<string, OuterScript> completeOuterScriptDictionary = new Dictionary<string, OuterScript>();

    public Dictionary<string, int> EndingIndexDictionary = new Dictionary<string, int>();

    /// <summary>
    /// Next script code to hand out. AddIndexScript increments it, and its final value is written
    /// to the header. Init does not reset it; Compress sets it from its argument and ReCompress
    /// from the config file.
    /// </summary>
    private int lastScriptCode;

    private List<string> tempFileList = new List<string>();

    private LeScriptCompressor()
    {
    }

    private static object syncObj = new object();

    public static LeScriptCompressor Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syncObj)
                {
                    if (instance == null)
                    {
                        instance = new LeScriptCompressor();
                    }
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Resets the per-run tables so a new compile starts empty. lastScriptCode, tempFileList and
    /// the simple-script tables are left as they are.
    /// </summary>
    private void Init()
    {
        startScriptFileName = null;
        textFolder = null;
        startIndex = -1;
        indexScriptList.Clear();
        incompleteOuterScriptDictionary.Clear();
        completeOuterScriptDictionary.Clear();
        EndingIndexDictionary.Clear();
    }

    private string GetFullPath(string fileName)
    {
        return textFolder + "/" + fileName;
    }

    /// <summary>
    /// Looks up by position in indexScriptList, the order of registration. An outer script not yet
    /// compiled is compiled here through GetScript.
    /// </summary>
    public LeScript this[int index]
    {
        get
        {
            return indexScriptList[index].GetScript();
        }
    }

    public LeScript[] AllScript
    {
        get
        {
            // Calls GetScript on each entry, so any outer script still uncompiled is compiled
            // while the array is built.
            List<LeScript> list = new List<LeScript>();
            foreach (var s in indexScriptList)
            {
                LeScript script = s.GetScript();
                list.Add(script);
            }
            return list.ToArray();
        }
    }

    public int StartIndex
    {
        get
        {
            return startIndex;
        }
    }

    /// <summary>
    /// Prepares a single file for use on demand. Only the start script is registered, and it stays
    /// uncompiled until GetScript is first called on it.
    /// </summary>
    public void TestScript(string textFolder, string textFile)
    {
        Init();

        this.textFolder = textFolder;
        startScriptFileName = textFile;

        LeAction.MakerDictionaryInit();
        startIndex = AddOuterScript(startScriptFileName, false);
    }

    /// <summary>
    /// editedLastScriptCode seeds the code counter, so the first code assigned in this run is that
    /// value.
    /// </summary>
    public void Compress(ChapterFileInfo chapterFileInfo, int editedLastScriptCode = 0)
    {
        Init();

        textFolder = chapterFileInfo.textFolder;
        startScriptFileName = chapterFileInfo.startScriptFileName;
        string[] endingFileList = chapterFileInfo.endingFileNameList;
        string scriptFile = chapterFileInfo.scriptFile + ".bytes";
        lastScriptCode = editedLastScriptCode;

        LeAction.MakerDictionaryInit();
        startIndex = AddOuterScript(startScriptFileName, false);

        foreach (string endingScene in endingFileList)
        {
            int index = AddOuterScript(endingScene, false);
            // A file listed twice among the endings makes Add throw ArgumentException.
            EndingIndexDictionary.Add(endingScene, index);
        }
        // Compiles every pending file, including any registered while others compile, before
        // anything is written.
        ConstructPerfectly();

        // Output goes into the project's Resources folder as scriptFile; FileMode.Create replaces
        // any existing file.
        string fullpath = Path.Combine(Application.dataPath + "/Resources", scriptFile);
        Stream stream = new FileStream(fullpath, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);

        // Layout: version, last code, start index; ending count and (name, index) pairs; script
        // count and (index, script) pairs; then file count and (name, index) pairs.
        // LeScriptContainer.ScriptContain reads the same order.
        writer.Write(LEngine.CURRENT_VERSION);

        writer.Write(lastScriptCode);
        writer.Write(StartIndex);

        int emdingCount = EndingIndexDictionary.Count;
        writer.Write(emdingCount);
        foreach (var endingScript in EndingIndexDictionary.Keys)
        {
            writer.Write(endingScript);
            writer.Write(EndingIndexDictionary[endingScript]);
        }

        writer.Write(indexScriptList.Count);
        foreach (var script in indexScriptList)
        {
            writer.Write(script.Index);
            script.GetScript().Save(writer);
        }

        int scriptCount = completeOuterScriptDictionary.Count;
        writer.Write(scriptCount);
        foreach (var fileName in completeOuterScriptDictionary.Keys)
        {
            OuterScript outerScript = completeOuterScriptDictionary[fileName];
            writer.Write(fileName);
            writer.Write(outerScript.Index);
        }

        // Closing the writer also closes the file stream.
        writer.Close();
        Debug.Log("save end. scriptFile : " + scriptFile);
    }

    public void ReCompress(ChapterFileInfo chapterFileInfo)
    {
        Init();
        // A purchased chapter reads the previous version's folder and writes the previous
        // version's file name; with CURRENT_VERSION 3 it uses "_v2". The header still records
        // CURRENT_VERSION.
        int version = LEngine.CURRENT_VERSION;
        if (chapterFileInfo.IsPurchasedChapter)
        {
            version--;
        }

        textFolder = chapterFileInfo.RawTextFolder + "_v" + version;
        startScriptFileName = chapterFileInfo.startScriptFileName;
        string[] endingFileList = chapterFileInfo.endingFileNameList;
        string scriptFile = chapterFileInfo.scriptFile + "_v" + version + ".bytes";
        
        LeAction.MakerDictionaryInit();

        string configFileName = textFolder + "/Config";
        Debug.Log("configFileName : " + configFileName);
        // Without a Config asset the method returns before writing any file.
        TextAsset config = Resources.Load<TextAsset>(configFileName);
        if (config == null)
        {
            return;
        }
        string text = config.text;

        StringReader stringReader = new StringReader(text);
        var compiler = LeScriptCompiler.Instance;

        try
        {
            var actionList = compiler.Parse(stringReader);
            foreach (var action in actionList)
            {
                // Only the container-setting action matters here, because it supplies the starting
                // code counter. If several are present, the last one wins.
                if (action.name.Equals("컨테이너설정"))
                {
                    lastScriptCode = LeActionContainerSetting.GetLastScriptNum(action);
                    Debug.Log("lastScriptCode : " + lastScriptCode);
                }

            }
        }
        catch (Exception e)
        {
            Debug.Log("exception : " + e);
            // Rethrows any parse failure as LeParseError, carrying the config name and the
            // compiler's current line.
            throw new LeParseError("컴파일 에러. 위치 : " + config.name + ", 라인 : " + LeScriptCompiler.LINE_NUMBER);

        }
        stringReader.Close();

        // With needRaw, each file is compiled when it is registered and keeps the code declared in
        // its own script-setting action, so codes written in the text survive recompression.
        startIndex = AddOuterScript(startScriptFileName, true);
        Debug.Log("textFolder : " + textFolder + ", startIndex : " + startIndex + ", lastScriptCode : " +  lastScriptCode);

        foreach (string endingScene in endingFileList)
        {
            int index = AddOuterScript(endingScene, true);
            // As Compress does, so the recompressed chapter keeps its table of endings.
            EndingIndexDictionary.Add(endingScene, index);
        }

        // Resolves simple-script names once all files are compiled, so a handler can receive a
        // name defined in any file. The tables are then emptied.
        StartSimpleScriptIndexing();
        ClearSimpleScriptTable();
        
        string fullpath = Path.Combine(Application.dataPath + "/Resources", scriptFile);
        Stream stream = new FileStream(fullpath, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);

        writer.Write(LEngine.CURRENT_VERSION);

        writer.Write(lastScriptCode);
        writer.Write(StartIndex);

        int emdingCount = EndingIndexDictionary.Count;
        writer.Write(emdingCount);
        foreach (var endingScript in EndingIndexDictionary.Keys)
        {
            writer.Write(endingScript);
            writer.Write(EndingIndexDictionary[endingScript]);
        }

        writer.Write(indexScriptList.Count);

        var collector = new LeActionCollector();
        Debug.Log("indexScriptList length : " + indexScriptList.Count);
        foreach (var script in indexScriptList)
        {
            writer.Write(script.Index);

            LeScript leScript = script.GetScript();
            // Feeds each script's actions to the collector so AppearanceVerify can check them
            // after the file is written.
            leScript.ActionCollecting(collector);
            
            leScript.Save(writer);
        }

        int scriptCount = completeOuterScriptDictionary.Count;
        writer.Write(scriptCount);
        foreach (var fileName in completeOuterScriptDictionary.Keys)
        {
            OuterScript outerScript = completeOuterScriptDictionary[fileName];
            writer.Write(fileName);
            writer.Write(outerScript.Index);
        }
        
        writer.Close();
        collector.AppearanceVerify();
    }

    private void RecompressScript()
    {
        while(incompleteOuterScriptDictionary.Count != 0 )
        {
            var dictionary = new Dictionary<string, OuterScript>(incompleteOuterScriptDictionary);
            foreach(string key in dictionary.Keys)
            {
                if(!completeOuterScriptDictionary.ContainsKey(key))
                {
                    OuterScript outerScript = dictionary[key];
                    outerScript.RawCreateScript();

                    LeScript leScript = outerScript.GetScript();
                    completeOuterScriptDictionary.Add(key, outerScript);
                }
                incompleteOuterScriptDictionary.Remove(key);
            }
        }
    }

    /// <summary>
    /// Builds a script from an inline action list and registers it. InnerScript takes its index
    /// from the script's existing code. If that is -1, the next counter value is assigned, and the
    /// index is then copied back into ScriptCode so both agree. Returns that index for the caller
    /// to refer to.
    /// </summary>
    public int AddInnerScript(IEnumerable<ActionStruct> actionList, bool needRaw, params LeAction[] addListActionList)
    {
        LeScript script = null;
        if( needRaw )
        {
            script = LeAction.RawCreateScript(actionList, this, addListActionList);
        }
        else
        {
            script = LeAction.CreateScript(actionList, this, addListActionList);
        }

        InnerScript innerScript = new InnerScript(this, script);
        AddIndexScript(innerScript, needRaw);
        script.ScriptCode = innerScript.Index;

        return innerScript.Index;
    }

    /// <summary>
    /// Returns the index for a file, registering it at most once per run. A complete or in-progress
    /// entry is reused. In raw mode a new file is compiled immediately; otherwise a pending entry
    /// is reused or created. A pending file gets its index now and its script later in
    /// ConstructPerfectly.
    /// </summary>
    public int AddOuterScript(string fileName, bool needRaw)
    {
        OuterScript outerScript = null;
        if (completeOuterScriptDictionary.ContainsKey(fileName))
        {
            outerScript = completeOuterScriptDictionary[fileName];
            if (outerScript.Index == -1)
            {
                Debug.Log("Index -1. scriptCode : " + (outerScript.Script == null));    
            }
        }
        else if (needRaw)
        {
            outerScript = new OuterScript(fileName, this);
            // Added to the complete set before compiling, so an AddOuterScript call for the same
            // file during its own compile returns this entry instead of creating another.
            completeOuterScriptDictionary.Add(fileName, outerScript);
            outerScript.RawCreateScript();
            // Registered after RawCreateScript, so a code read from the file's script-setting
            // action is kept by AddIndexScript.
            AddIndexScript(outerScript, needRaw);
            tempFileList.Add(fileName);
        }
        else if (incompleteOuterScriptDictionary.ContainsKey(fileName))
        {
            outerScript = incompleteOuterScriptDictionary[fileName];
        }
        else
        {
            outerScript = new OuterScript(fileName, this);
            incompleteOuterScriptDictionary.Add(fileName, outerScript);
            AddIndexScript(outerScript, needRaw);
            tempFileList.Add(fileName);
        }
        return outerScript.Index;
    }

    /// <summary>
    /// 테스트용
    /// </summary>
    private void RemainFolderFileList()
    {
        TextAsset[] assetList = Resources.LoadAll<TextAsset>(textFolder);
        List<string> assetLeftList = new List<string>();

        foreach (var asset in assetList)
        {
            string name = asset.name;
            assetLeftList.Add(name);
        }

        foreach(var tempFile in tempFileList)
        {
            assetLeftList.Remove(tempFile);
        }
    }
    /// <summary>
    /// Assigns the next code only to a script whose Index is still -1. With lastScriptCode 10, it
    /// gets 10 and the counter becomes 11. A script that already has a code keeps it, and the
    /// counter does not move. In raw mode the code is also written into the script itself.
    /// </summary>
    private void AddIndexScript(IndexScript indexScript, bool needRaw)
    {
        int index = lastScriptCode;
        if (indexScript.Index == -1)
        {
            if (needRaw)
            {
                indexScript.CreateScriptSetting(lastScriptCode);
            }
            index = lastScriptCode;
            ++lastScriptCode;
            indexScript.Index = index;
        }
        // Every script is listed, whether or not it received a new code.
        indexScriptList.Add(indexScript);
    }
    

    /// <summary>
    /// Compiles pending files until none remain and feeds every compiled script's actions to a
    /// collector whose summary is logged. It then walks the description and person-setting actions
    /// that were gathered.
    /// </summary>
    public void ConstructPerfectly()
    {
        var collector = new LeActionCollector();

        while (incompleteOuterScriptDictionary.Count != 0)
        {
            // Compiling can register more files. Iterating a copy leaves the dictionary free to
            // change, and the while loop picks up whatever was added.
            var dictionary = new Dictionary<string, OuterScript>(incompleteOuterScriptDictionary);
            foreach(string key in dictionary.Keys)
            {
                // A file already complete is only dropped from the pending set.
                if(!completeOuterScriptDictionary.ContainsKey(key))
                {
                    OuterScript outerScript = dictionary[key];
                    outerScript.CreateScript();

                    LeScript leScript = outerScript.GetScript();
                    leScript.ActionCollecting(collector);

                    completeOuterScriptDictionary.Add(key, outerScript);
                }
                incompleteOuterScriptDictionary.Remove(key);
            }
        }

        string log = collector.Log();
        Debug.Log(log);

        var descriptionCollector = collector.GetActionList<LeActionAddDescription>();
        Dictionary<string, string> totalDescriptionDict = new Dictionary<string, string>();

        if( descriptionCollector != null )
        {
            foreach (var addDescriptionAction in descriptionCollector)
            {
                if(totalDescriptionDict.ContainsKey(addDescriptionAction.DescriptionName))
                {
                    StringBuilder builder = new StringBuilder();
                    builder.AppendLine("충돌 - " + addDescriptionAction.DescriptionName + ", 원본 설명문 : ");
                    builder.AppendLine(totalDescriptionDict[addDescriptionAction.DescriptionName]);
                    builder.AppendLine("충돌난 설명문 : ");
                    builder.AppendLine(addDescriptionAction.Description);
                }
                else
                {
                    totalDescriptionDict.Add(addDescriptionAction.DescriptionName, addDescriptionAction.Description);
                }
            }
        }

        var personCollector = collector.GetActionList<LeActionPersonSetting>();
        Dictionary<string, List<string>> personDict = new Dictionary<string, List<string>>();
        if( personCollector != null )
        {
            foreach (LeActionPersonSetting personSetting in personCollector)
            {
                string id = personSetting.PersonName;
                List<string> descList = null;
                if(personDict.ContainsKey(id))
                {
                    descList = personDict[id];
                }
                else
                {
                    descList = new List<string>();
                    personDict.Add(id, descList);
                }
                for (int i = 0, count = personSetting.PersonChangeCount; i < count; ++i )
                {
                    PersonChange personChange = personSetting.GetPersonChange(i);
                    if( personChange is PersonAddDescChange )
                    {
                        PersonAddDescChange personAddDescChange = (PersonAddDescChange) personChange;
                        descList.Add(personAddDescChange.DescriptionName);
                    }
                }
            }
        }

        foreach(string id in personDict.Keys)
        {
            List<string> descList = personDict[id];
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("인물 아이디 : " + id);
            builder.AppendLine("설명 아이디");

            foreach(string desc in descList)
            {
                builder.AppendLine(desc);
            }
        }
    }

    // name, index
    private Dictionary<string, int> simpleScriptTable = new Dictionary<string, int>();

    // name, handlerLinkedList
    private Dictionary<string, LinkedList<GetSimpleScriptIndexHandler>> handlerTable = new Dictionary<string, LinkedList<GetSimpleScriptIndexHandler>>();

    /// <summary>
    /// Callback that receives the index of a named simple script once names are resolved.
    /// </summary>
    public delegate void GetSimpleScriptIndexHandler(int index);
    
    /// <summary>
    /// A later registration of the same name replaces the earlier index.
    /// </summary>
    public void AddSimpleScript(string name, int index)
    {
        if(simpleScriptTable.ContainsKey(name))
        {
            simpleScriptTable[name] = index;
        }   
        else
        {
            simpleScriptTable.Add(name, index);
        }
    }

    /// <summary>
    /// Defers the lookup: the handler is queued under the name and called only by
    /// StartSimpleScriptIndexing, in the order queued. If the name has not been registered through
    /// AddSimpleScript by then, the handler is dropped uncalled when the tables are cleared.
    /// </summary>
    public void GetSimpleScriptIndex(string name, GetSimpleScriptIndexHandler handler)
    {
        LinkedList<GetSimpleScriptIndexHandler> list = null;
        if( handlerTable.ContainsKey(name))
        {
            list = handlerTable[name];
        }
        else
        {
            list = new LinkedList<GetSimpleScriptIndexHandler>();
            handlerTable.Add(name, list);
        }
        list.AddLast(handler);
    }

    private void ClearSimpleScriptTable()
    {
        simpleScriptTable.Clear();
        handlerTable.Clear();
    }

    /// <summary>
    /// Calls every queued handler whose name has an index. With "a" mapped to 12 and two handlers
    /// queued for "a", both receive 12.
    /// </summary>
    private void StartSimpleScriptIndexing()
    {
        foreach( var name in simpleScriptTable.Keys)
        {
            if( handlerTable.ContainsKey(name) )
            {
                int index = simpleScriptTable[name];
                LinkedList<GetSimpleScriptIndexHandler> list = handlerTable[name];
                foreach(GetSimpleScriptIndexHandler handler in list )
                {
                    handler(index);
                }
            }
        }
    }


    /// <summary>
    /// Wraps a script compiled from an inline block. Its index comes from the script's code, and
    /// the script exists from construction.
    /// </summary>
    private class InnerScript : IndexScript
    {

        private LeScriptCompressor indexer;
        private LeScript script;

        public InnerScript(LeScriptCompressor indexer, LeScript script)
        {
            this.indexer = indexer;
            this.script = script;
            Index = script.ScriptCode;
        }

        public override void CreateScriptSetting(int lastScriptCode)
        {
            script.ScriptCode = lastScriptCode;
        }

        public override LeScript GetScript()
        {
            return script;
        }

        public override string ToString()
        {
            return "InnerScript. Index : " + Index;
        }
    }

    /// <summary>
    /// Wraps a script file. The script stays null until CreateScript or RawCreateScript loads the
    /// text asset at textFolder/fileName.
    /// </summary>
    private class OuterScript : IndexScript
    {
        private string fileName;

        private LeScriptCompressor indexer;
        private LeScript script;

        public OuterScript(string fileName, LeScriptCompressor indexer)
        {
            this.fileName = fileName;
            this.indexer = indexer;
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
        }

        public LeScript Script
        {
            get
            {
                return script;
            }
        }

        public override void CreateScriptSetting(int lastScriptCode)
        {
            script.ScriptCode = lastScriptCode;
        }

        /// <summary>
        /// Compiles the file and stamps its index as the script code. It then resolves and clears
        /// the simple-script names registered while this file compiled, so those names resolve
        /// within one file. A missing asset returns with the script left null.
        /// </summary>
        public void CreateScript()
        {
            string assetPath = indexer.GetFullPath(fileName);

            TextAsset asset = Resources.Load<TextAsset>(assetPath);
            if( asset == null )
            {
                return;
            }
            string text = asset.text;
            StringReader stringReader = new StringReader(text);
            
            LeScriptCompiler compiler = LeScriptCompiler.Instance;
            try
            {
                var actionList = compiler.Parse(stringReader);

                script = LeAction.CreateScript(actionList, indexer);
                script.ScriptCode = Index;
            }
            catch (Exception e)
            {
                Debug.Log("exception : " + e);
                throw new LeParseError("컴파일 에러. 위치 : " + asset.name + ", 라인 : " + LeScriptCompiler.LINE_NUMBER);
            }
            stringReader.Close();
            
            indexer.StartSimpleScriptIndexing();
            indexer.ClearSimpleScriptTable();
        }

        /// <summary>
        /// Compiles without resolving simple-script names, and adopts the code from the file's
        /// script-setting action as Index when that code is not -1. A missing asset returns with
        /// the script left null.
        /// </summary>
        public void RawCreateScript()
        {
            string assetPath = indexer.GetFullPath(fileName);

            TextAsset asset = Resources.Load<TextAsset>(assetPath);
            if (asset == null)
            {
                return;
            }
            string text = asset.text;
            StringReader stringReader = new StringReader(text);

            LeScriptCompiler compiler = LeScriptCompiler.Instance;

            try
            {
                var actionList = compiler.Parse(stringReader);

                foreach (ActionStruct action in actionList)
                {
                    if (action.name == "컨테이너설정")
                    {
                        int lastScriptNum = LeActionContainerSetting.GetLastScriptNum(action);
                    }
                    else if (action.name == "스크립트설정")
                    {
                        int scriptCode = LeActionScriptSetting.GetScriptCode(action);
                        if (scriptCode != -1)
                        {
                            Index = scriptCode;
                        }
                    }
                }

                script = LeAction.RawCreateScript(actionList, indexer);
            }
            catch (Exception e)
            {
                Debug.Log("exception : " + e);
                throw new LeParseError("컴파일 에러. 위치 : " + asset.name + ", 라인 : " + LeScriptCompiler.LINE_NUMBER);
            }
            stringReader.Close();
        }

        /// <summary>
        /// Compiles on first use, and throws LeParseError naming the path when the asset is
        /// missing.
        /// </summary>
        public override LeScript GetScript()
        {
            if (script == null)
            {
                CreateScript();
                if (script == null)
                {
                    string assetPath = indexer.GetFullPath(fileName);
                    throw new LeParseError("해당하는 스크립트 파일이 없습니다 : " + assetPath);
                }
            }

            return script;
        }

        public override string ToString()
        {
            return "OuterScript. Index : " + Index + ", Name : " + fileName;
        }
    }
}
