/*
 * Holds the chapter table and the single engine object that plays scripts. Chapter numbers map to
 * ChapterFileInfo records of folder and script-file paths. Loading a chapter hands its script file
 * to LeScriptContainer, takes the container's start script and makes it current, which runs its
 * InitAction and then the registered callback. Action steps the current script and tells the
 * caller whether to step again at once. Saving writes the layout number, chapter index and script
 * code before the script's own state, and loading reads them back in that order, containing the
 * chapter's script file again before it looks the script up by code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Fixed record of where one chapter's texts and compiled scripts live, which script starts it, its
/// ending file names and a purchase flag; each value is set only by the constructor.
/// </summary>
public class ChapterFileInfo
{
    /// <summary>
    /// The trailing params array lets callers pass ending names one by one or as a single array;
    /// InitChapterInfo passes an array by name, and an empty array leaves the list empty rather
    /// than null.
    /// </summary>
    public ChapterFileInfo(string textFolder,
                           string RawTextFolder,
                           string scriptFile,
                           string patchScriptFile,
                           string startScriptFileName,
                           bool IsPurchasedChapter,
                           params string[] endingFileNameList)
    {
        this.textFolder = textFolder;
        this.RawTextFolder = RawTextFolder;

        this.scriptFile = scriptFile;
        this.patchScriptFile = patchScriptFile;

        this.startScriptFileName = startScriptFileName;
        this.endingFileNameList = endingFileNameList;

        this.IsPurchasedChapter = IsPurchasedChapter;
    }

    public string textFolder { get; private set; }
    public string RawTextFolder { get; private set; }

    public string scriptFile { get; private set; }
    public string patchScriptFile { get; private set; }

    public string startScriptFileName { get; private set; }
    public string[] endingFileNameList { get; private set; }

    public bool IsPurchasedChapter { get; private set; }
}

//전체 시스템의 최 상위 개체
//Singleton
public class LEngine
{
    /// <summary>
    /// Written first in every save by SaveScript and handed to the script's LoadState on load, so
    /// the state reader can tell which layout a save was written with.
    /// </summary>
    private const int currentVersion = 6;

    /// <summary>
    /// Receives engine events such as the layer-clear event fired by actions; it stays null until
    /// SetEngineLeActionEventHandler is called, so it must be set before any action that reads
    /// HANDLER runs.
    /// </summary>
    private LeActionEventHandler handler;
    /// <summary>
    /// volatile so that the unlocked first null check in Instance sees an engine that has been
    /// fully built by another thread.
    /// </summary>
    private static volatile LEngine instance;

    public delegate void ActionMethod();
    /// <summary>
    /// Callback run by SetScriptFromOuter and FireActionMethod; both skip it while it is null.
    /// </summary>
    private ActionMethod actionMethod;

    LeScript currentScript;

    /// <summary>
    /// Stays -1 until LoadChapter or LoadScript sets it, and SaveScript writes whatever value is
    /// held at the time.
    /// </summary>
    int currentChapterIndex = -1;


    // 생성자
    private LEngine()
    {
        // Building the engine loads LeObjectManager first, so the first read of Instance also
        // triggers that load.
        LeObjectManager.Instance.Load();
    }
    private static Dictionary<int, ChapterFileInfo> chapterFileInfoDict = null;
    /// <summary>
    /// Builds a new dictionary on each call and replaces the old one, so the table always matches
    /// what is written here. Keys 1 to 5 are the main chapters and 101 to 104 the extra ones; only
    /// objects passed to Add can be found by GetChapterFileInfo.
    /// </summary>
    private static void InitChapterInfo()
    {
        chapterFileInfoDict = new Dictionary<int, ChapterFileInfo>();
        {
            ChapterFileInfo chapter1 = new ChapterFileInfo(
                textFolder: "scripts/1chapter",
                RawTextFolder: "scripts/1chapter_extract",
                scriptFile: "objects/chapter1Script",
                patchScriptFile: "objects/chapter1Script_p",
                startScriptFileName: "ch1-01",
                IsPurchasedChapter: true,
                endingFileNameList: new string[]
                {
                    "ch1_ending_another_bust",
                    "ch1_ending_choker_bust",
                    "ch1_ending_execute_black",
                    "ch1_ending_save_black",
                    "ch1_ending_suicide_black"
                }
            );
            ChapterFileInfo chapter2 = new ChapterFileInfo(
                textFolder: "scripts/2chapter",
                RawTextFolder: "scripts/2chapter_extract",
                scriptFile: "objects/chapter2Script",
                patchScriptFile: "objects/chapter2Script_p",
                startScriptFileName: "ch2_01",
                IsPurchasedChapter: true,
                endingFileNameList: new string[]
                {
                }
            );
        
            ChapterFileInfo chapter3 = new ChapterFileInfo(
                textFolder: "scripts/3chapter",
                RawTextFolder: "scripts/3chapter_extract",
                scriptFile: "objects/chapter3Script",
                patchScriptFile: "objects/chapter3Script_p",
                startScriptFileName: "ch3_01",
                IsPurchasedChapter: true,
                endingFileNameList: new string[]
                {
                }
            );
        
            ChapterFileInfo chapter4 = new ChapterFileInfo(
                textFolder: "scripts/4chapter",
                RawTextFolder: "scripts/4chapter_extract",
                scriptFile: "objects/chapter4Script",
                patchScriptFile: "objects/chapter4Script_p",
                startScriptFileName: "ch4_01",
                IsPurchasedChapter: true,
                endingFileNameList: new string[]
                {
                }
            );
        
            ChapterFileInfo chapter5 = new ChapterFileInfo(
                textFolder: "scripts/5chapter",
                RawTextFolder: "scripts/5chapter_extract",
                scriptFile: "objects/chapter5Script",
                patchScriptFile: "objects/chapter5Script_p",
                startScriptFileName: "ch5_01",
                IsPurchasedChapter: true,
                endingFileNameList: new string[]
                {
                }
            );

            ChapterFileInfo chapterEx = new ChapterFileInfo(
                textFolder: "scripts/ex",
                RawTextFolder: "scripts/ex_extract",
                scriptFile: "objects/chapterExScript",
                patchScriptFile: "objects/chapterExScript_p",
                startScriptFileName: "ch5_51_ex",
                IsPurchasedChapter: true,
                endingFileNameList: new string[]
                {
                }
            );

            ChapterFileInfo dlc_01 = new ChapterFileInfo(
                textFolder: "scripts/dlc_01",
                RawTextFolder: "scripts/dlc_01_extract",
                scriptFile: "objects/chapter_DLC_01_Script",
                patchScriptFile: "objects/chapter_DLC_01_Script_p",
                startScriptFileName: "dlc_01",
                IsPurchasedChapter: false,
                endingFileNameList: new string[]
                {
                }
            );

            ChapterFileInfo dlc_02 = new ChapterFileInfo(
                textFolder: "scripts/dlc_02",
                RawTextFolder: "scripts/dlc_02_extract",
                scriptFile: "objects/chapter_DLC_02_Script",
                patchScriptFile: "objects/chapter_DLC_02_Script_p",
                startScriptFileName: "dlc_01",
                IsPurchasedChapter: true,
                endingFileNameList: new string[]
                {
                }
            );

            ChapterFileInfo dlc_03 = new ChapterFileInfo(
                textFolder: "scripts/dlc_03",
                RawTextFolder: "scripts/dlc_03_extract",
                scriptFile: "objects/chapter_DLC_03_Script",
                patchScriptFile: "objects/chapter_DLC_03_Script_p",
                startScriptFileName: "dlc_01",
                IsPurchasedChapter: false,
                endingFileNameList: new string[]
                {
                }
            );

            ChapterFileInfo hanul_ending = new ChapterFileInfo(
                textFolder: "scripts/hanul_ending",
                RawTextFolder: "scripts/hanul_ending_extract",
                scriptFile: "objects/hanul_ending_Script",
                patchScriptFile: "objects/hanul_ending_Script_p",
                startScriptFileName: "dlc_01",
                IsPurchasedChapter: false,
                endingFileNameList: new string[]
                {
                }
            );
        
            chapterFileInfoDict.Add(1, chapter1);
            chapterFileInfoDict.Add(2, chapter2);
            chapterFileInfoDict.Add(3, chapter3);
            chapterFileInfoDict.Add(4, chapter4);
            chapterFileInfoDict.Add(5, chapter5);
            chapterFileInfoDict.Add(101, dlc_01);
            chapterFileInfoDict.Add(102, dlc_02);
            chapterFileInfoDict.Add(103, dlc_03);
            chapterFileInfoDict.Add(104, hanul_ending);
        }
    }
    /// <summary>
    /// Uses the Dictionary indexer, so a number that is not a key, for example 6, throws
    /// KeyNotFoundException instead of returning null.
    /// </summary>
    public static ChapterFileInfo GetChapterFileInfo(int chapterIndex)
    {
        InitChapterInfo(); // Non-Editor에서 static으로 만들어진 chapterFileInfoDict 변수를 사용하기 위해서는 아래 인자 전달전 초기화가 필요하다!
        return chapterFileInfoDict[chapterIndex];
    }

    /// <summary>
    /// Copies the keys into an array in the dictionary's enumeration order; callers get a fresh
    /// array each time, so changing it does not touch the table.
    /// </summary>
    public static int[] ChapterList()
    {
        InitChapterInfo();
        List<int> result = new List<int>();
        foreach(var key in chapterFileInfoDict.Keys)
            result.Add(key);

        return result.ToArray();
    }

    public static int CURRENT_VERSION
    {
        get
        {
            return currentVersion;
        }
    }
    /// <summary>
    /// Returns null until a handler is set through SetEngineLeActionEventHandler.
    /// </summary>
    public LeActionEventHandler HANDLER
    {
        get
        {
            return handler;
        }
    }
    public void SetEngineLeActionEventHandler(LeActionEventHandler e)
    {
        handler = e;
    }


    // 인스턴스를 얻음
    //static호출
    static System.Object syncObj = new System.Object();
    /// <summary>
    /// Double-checked locking: the outer check avoids taking the lock once the engine exists, and
    /// the inner check stops two threads that both saw null from building two engines.
    /// </summary>
    public static LEngine Instance
    {
        get
        {
            if (instance == null)
            {
                lock(syncObj)
                {
                    if (instance == null)
                    {
                        instance = new LEngine();
                    }
                }
            }

            return instance;
        }
    }
    public int CurrentChapterIndex
    {
        get
        {
            return this.currentChapterIndex;
        }
    }

    /// <summary>
    /// Replaces any earlier callback; passing null switches the callback off for SetScriptFromOuter
    /// and FireActionMethod.
    /// </summary>
    public void SetActionMethod(ActionMethod actionMethod)
    {
        this.actionMethod = actionMethod;
    }

    /*
     * 챕터파일과 패치파일이 있어야한다.
     * 처음부터 시작.
     */
    public void LoadChapter(int chapterIndex)
    {
        // The chapter's script file must be contained before StartScript is read, since the start
        // script comes from the container; the index is set before SetScriptFromOuter so the
        // callback it fires already sees the new chapter.
        ChapterFileInfo info = GetChapterFileInfo(chapterIndex);

        // 챕터 파일을 컨테인
        LeScriptContainer.Instance.ScriptContain(info.scriptFile);

        // StartScript를 얻는다
        LeScript startScript = LeScriptContainer.Instance.StartScript;

        // Chapter Index 할당
        this.currentChapterIndex = chapterIndex;

        // 처음 스크립트 부터 시작할 때는 무조건 StartScript 로드
        SetScriptFromOuter(startScript);
    }

    /*
     * 스크립트 점프
     * 1) Action의 끝에 도달
     * 2) 플레이어가 만질 때
     */
    public void SetScript(LeScript script)
    {
        // Assigning through CurrentScript runs the new script's InitAction, but unlike
        // SetScriptFromOuter this does not fire the callback; it is the jump used from inside
        // play.
        this.CurrentScript = script;
    }
    /*
     * 외부에서 스크립트 점프
     * 보통 TitleMainScirpt.cs MenuScript 등에서 게임의 시작 및 분기를 만들어줄 때
     */
    public void SetScriptFromOuter(LeScript script)
    {
        // The script is set, and its InitAction run, before the callback fires, so the callback
        // always sees an initialised script.
        this.CurrentScript = script;
        if(actionMethod != null)
            actionMethod();
    }

    public void FireActionMethod()
    {
        if(actionMethod != null)
            actionMethod();
    }

    /// <summary>
    /// Reads back, in order, what SaveScript writes. The field is assigned directly rather than
    /// through CurrentScript, so InitAction is not run and the state restored by LoadState is what
    /// the script continues from.
    /// </summary>
    public void LoadScript(BinaryReader reader)
    {
        int version = reader.ReadInt32();
        currentChapterIndex = reader.ReadInt32();

        // The chapter's script file is contained before the indexer lookup so that the saved
        // script code is resolved inside that chapter.
        ChapterFileInfo info = GetChapterFileInfo(currentChapterIndex);
        LeScriptContainer.Instance.ScriptContain(info.scriptFile);

        int currentScriptIndex = reader.ReadInt32();
        currentScript = LeScriptContainer.Instance[currentScriptIndex];

        currentScript.LoadState(reader, version);
    }

    public void SaveScript(BinaryWriter writer)
    {
        // A save with no current script throws LeRunTimeError, so nothing is written for it.
        if (currentScript == null)
        {
            throw new LeRunTimeError("세이브할 스크립트가 없습니다.");
        }

        writer.Write(currentVersion);
        writer.Write(currentChapterIndex);

        writer.Write(currentScript.ScriptCode);
        currentScript.SaveState(writer);
    }

    // 현재 스크립트를 변경하면서 자동으로
    // 스크립트의 InitAction 을 호출한다.
    // 스크립트의 InitAction 을 강제해 스크립트의 초기화를 보장
    LeScript CurrentScript
	{
		get{ return currentScript; }
		set{ 
            // Null is stored without calling InitAction; any other script is initialised on every
            // assignment, even if it is the same script again.
            currentScript = value;
            if (currentScript != null)
            {
                currentScript.InitAction();
            }
        }
	}

    /// <summary>
    /// Returns true only for ActionState.Next, telling the caller to step again at once; Wait and
    /// every other state, End included, return false. A current script must exist, since it is
    /// called without a check.
    /// </summary>
    public bool Action()
    {
        switch (CurrentScript.Action())
        {
            case ActionState.Next:      return true;
            case ActionState.Wait:      return false;
            default :                   return false;
        }
    }
}
