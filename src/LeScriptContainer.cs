/*
 * Loads a compiled chapter resource, in the layout LeScriptCompressor writes, into lookup tables
 * and serves scripts by code. ScriptContain fills the tables from a Resources asset, or from a
 * file when called from the editor. SetTestScript instead routes lookups to the compressor, which
 * compiles a single text file on demand. ExtractScript writes the loaded scripts back out as text.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class LeScriptContainer
{
    private static volatile LeScriptContainer instance;

    private string currentScriptFile;
    private Dictionary<int, LeScript> scriptDictionary;
    private int startIndex;
    private int lastScriptCode;

    private Dictionary<string, int> EndingIndexDictionary;
    private Dictionary<string, int> FileNameDictionary;
    private Dictionary<int, Dictionary<int, int>> versionDict;

    private LeScriptCompressor testIndexer;
    private bool TestMode = false;

    private LeScriptContainer()
    {
    }

    private static object syncObj = new object();

    public static LeScriptContainer Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syncObj)
                {
                    if (instance == null)
                    {
                        instance = new LeScriptContainer();
                    }
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Returns -1 both before any chapter is loaded and when the file name is unknown.
    /// </summary>
    public int GetFileScriptCode(string fileName)
    {
        if(this.FileNameDictionary != null)
        {
            if (this.FileNameDictionary.ContainsKey(fileName))
            {
                return this.FileNameDictionary[fileName];
            }
            else
            {
                Debug.Log("GetFileScriptCode has not");
            }
        }

        return -1;
    }

    public void ExtractScript(string folder)
    {
        string configFile = folder + "/Config.txt";
        // Config.txt carries the loaded last code, so a recompression reading it continues
        // numbering from there.
        LeActionContainerSetting containerSetting = LeActionContainerSetting.CreateContainerSetting(lastScriptCode);

        StreamWriter configWriter = File.CreateText(configFile);
        configWriter.WriteLine(containerSetting.ToString());
        configWriter.Close();

        foreach(string scriptName in FileNameDictionary.Keys)
        {
            // One text file per file-name entry, named after the entry and filled from the
            // script's ToString.
            string scriptFile = folder + '/' + scriptName + ".txt";
            int idx = FileNameDictionary[scriptName];

            StreamWriter writer = File.CreateText(scriptFile);

            string scriptText = scriptDictionary[idx].ToString();
            writer.WriteLine(scriptText);
            writer.Close();
        }
    }

    public int Count
    {
        get
        {
            // -1 means nothing has been loaded yet.
            if (scriptDictionary != null)
            {
                return scriptDictionary.Count;
            }
            else
            {
                return -1;
            }
        }
    }

    public LeScript StartScript
    {
        get
        {
            return this[startIndex];
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for a file that is not an ending.
    /// </summary>
    public int GetEndingIndex(string fileName)
    {
        return EndingIndexDictionary[fileName];
    }

    public LeScript this[int index]
    {
        get
        {
            // In test mode the index is a position in the compressor's list rather than a code.
            if (TestMode)
            {
                return testIndexer[index];
            }
            
            if (!scriptDictionary.ContainsKey(index))
            {
                // Logs the missing code, then lets the lookup throw KeyNotFoundException.
                Debug.Log ("index " + index + ", not found");
            }

            return scriptDictionary[index];
        }
    }

    public string CurrentScriptFileName
    {
        get
        {
            return currentScriptFile;
        }
    }

    public Dictionary<int, Dictionary<int, int>> GetVersionDict() {
        return this.versionDict;
    }

    public void ScriptContainFromEditor(string scriptPath)
    {
        TestMode = false;

        LeAction.MakerDictionaryInit();
        FileStream stream = new FileStream(scriptPath + ".bytes", FileMode.Open);
        BinaryReader reader = new BinaryReader(stream, Encoding.UTF8);

        ScriptContain(reader);
    }

    public void ScriptContain(string scriptFile)
    {
        TestMode = false;

        currentScriptFile = scriptFile;
        LeAction.MakerDictionaryInit();

        // Resources.Load takes a path without an extension, so everything from the first dot on is
        // cut: "chapter.bytes" becomes "chapter".
        TextAsset asset = Resources.Load(currentScriptFile.Split('.')[0]) as TextAsset;
        Stream stream = new MemoryStream(asset.bytes);
        BinaryReader reader = new BinaryReader(stream);
        ScriptContain(reader);
    }

    private void ScriptContain(BinaryReader reader)
    {
        int currentVersion = reader.ReadInt32();

        lastScriptCode = reader.ReadInt32();
        startIndex = reader.ReadInt32();

        int emdingCount = reader.ReadInt32();
        EndingIndexDictionary = new Dictionary<string, int>();
        for (int i = 0; i < emdingCount; ++i)
        {
            string endingFile = reader.ReadString();
            int endingFileIndex = reader.ReadInt32();
            EndingIndexDictionary.Add(endingFile, endingFileIndex);
        }

        int count = reader.ReadInt32();
        scriptDictionary = new Dictionary<int, LeScript>();

        for (int i = 0; i < count; ++i)
        {
            // The written index is read to stay in step with the layout; the table is keyed by the
            // script's own ScriptCode.
            int index = reader.ReadInt32();
            LeScript script = new LeScript(reader);
            if (scriptDictionary.ContainsKey(script.ScriptCode))
            {
                Debug.Log("Same Script : " + script.ScriptCode);
                Debug.Log("original Script : " + scriptDictionary[script.ScriptCode]);
                Debug.Log("error Script : " + script);
            }

            // A duplicate code is logged in full, then Add throws ArgumentException and stops the
            // load.
            scriptDictionary.Add(script.ScriptCode, script);
        }

        int fileCount = reader.ReadInt32();
        FileNameDictionary = new Dictionary<string, int>();
        for(int i = 0; i < fileCount; ++i)
        {
            string fileName = reader.ReadString();
            int scriptCode = reader.ReadInt32();

            FileNameDictionary.Add(fileName, scriptCode);
        }


        // Closing the reader also closes the underlying stream.
        reader.Close();
    }

    /// <summary>
    /// The compressor registers the test file and the container takes its start index;
    /// scriptDictionary is left as it was.
    /// </summary>
    public void SetTestScript(string textFolder, string textFile)
    {
        TestMode = true;

        LeAction.MakerDictionaryInit();
        LeScriptCompressor.Instance.TestScript(textFolder, textFile);
        
        testIndexer = LeScriptCompressor.Instance;
        startIndex = testIndexer.StartIndex;
    }
}
