/*
 * Records and restores game state in binary form. Change classes hold LeValue fields and copy them
 * onto a person, sound or stage record in OnChange; sound and stage changes save an Int32 type tag
 * before their body, which the static CreateChage factories read back to choose the class.
 * SaveHelper subclasses keep dictionaries or scene fields and save them behind a header of helper
 * ID and engine version. Each Load reads fields in the exact order its save wrote them, with a
 * Boolean flag before each optional value. LeSceneSaveHelper replays a restored scene to the
 * engine handler through SendEvent, whose timer ends in FireTimer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class PersonRemoveTestifyChange : PersonChange
{
    /// <summary>
    /// Name of the testimony to remove, saved and loaded as a single LeValue with no presence flag,
    /// so it must not be null when _Save runs.
    /// </summary>
    private LeValue testifyName;

    /// <summary>
    /// Builds the change from a stream already positioned at its body, reading it the way _Save
    /// wrote it.
    /// </summary>
    public PersonRemoveTestifyChange(BinaryReader reader)
    {
        Load(reader);
    }

    public PersonRemoveTestifyChange(LeValue testifyName)
    {
        this.testifyName = testifyName;
    }

    public override int Index
    {
        get
        {
            return 11;
        }
    }

    public override bool OnChange(LePersonInfomation personInfomation)
    {
        // Passes the resolved String of the value, not RawString, and reports true without
        // checking what RemoveTestify did.
        personInfomation.RemoveTestify(testifyName.String);
        return true;
    }

    protected override void _Save(BinaryWriter writer)
    {
        testifyName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        testifyName = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();

        return builder.ToString();
    }
}

public class PersonSummaryDescChange : PersonChange
{
    private LeValue descName;

    /// <summary>
    /// Reads the body straight from the stream; the reader must already be past any type tag.
    /// </summary>
    public PersonSummaryDescChange(BinaryReader reader)
    {
        Load(reader);
    }

    public PersonSummaryDescChange(LeValue descName)
    {
        this.descName = descName;
    }

    public override int Index
    {
        get
        {
            return 13;
        }
    }

    public override bool OnChange(LePersonInfomation personInfomation)
    {
        // Replaces the summary with the resolved string and reports true unconditionally.
        personInfomation.SetSummaryDescription(descName.String);
        return true;
    }

    protected override void _Save(BinaryWriter writer)
    {
        descName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        descName = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        // Shows RawString after an "@ " prefix, while OnChange applies the resolved String.
        builder.Append("@ ").Append(descName.RawString);
        return builder.ToString();
    }
}

public class PersonTargetChange : PersonChange
{
    /// <summary>
    /// Any of the three may be null; _Save writes a Boolean flag before each one so Load can leave
    /// the missing ones null.
    /// </summary>
    private LeObjectKey targetKey;
    private LeValue standName;
    private LeValue faceName;

    public PersonTargetChange(BinaryReader reader)
    {
        Load(reader);
    }

    public PersonTargetChange(LeObjectKey targetKey, LeValue standName, LeValue faceName)
    {
        this.targetKey = targetKey;
        this.standName = standName;
        this.faceName = faceName;
    }

    /// <summary>
    /// Gives null when no stand value was supplied instead of throwing.
    /// </summary>
    private string StandName
    {
        get
        {
            if (standName != null)
                return standName.String;
            else
                return null;
        }
    }

    private string FaceName
    {
        get
        {
            if (faceName != null)
                return faceName.String;
            else
                return null;
        }
    }

    public override int Index
    {
        get
        {
            return 9;
        }
    }

    /// <summary>
    /// Only a new target replaces stand and face. If the person already has an equal ObjectKey,
    /// nothing is touched and false is returned. Example: ObjectKey K1, targetKey K2 sets K2 with
    /// the new stand and face and returns true; a second call with K2 returns false and keeps the
    /// stand and face. A person with no key always takes the change, even when targetKey is null.
    /// </summary>
    public override bool OnChange(LePersonInfomation personInfomation)
    {
        if (personInfomation.ObjectKey == null || !personInfomation.ObjectKey.Equals(targetKey))
        {
            personInfomation.ObjectKey = targetKey;
            personInfomation.Stand = standName;
            personInfomation.Face = faceName;
            return true;
        }

        return false;
    }

    protected override void _Save(BinaryWriter writer)
    {
        // Layout is flag then key, flag then stand, flag then face, each value directly after its
        // own flag; Load reads in this order, so reordering either side puts the stream out of
        // step.
        bool isTargetExists = targetKey != null;
        writer.Write(isTargetExists);
        if (isTargetExists)
            targetKey.Save(writer);

        bool isStandExists = standName != null;
        writer.Write(isStandExists);
        if (isStandExists)
            standName.Save(writer);

        bool isFaceExists = faceName != null;
        writer.Write(isFaceExists);
        if (isFaceExists)
            faceName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        // Fields whose flag is false stay at their default null.
        bool isTargetExists = reader.ReadBoolean();
        if (isTargetExists)
            targetKey = new LeObjectKey(reader);

        bool isStandExists = reader.ReadBoolean();
        if (isStandExists)
            standName = new LeValue(reader);

        bool isFaceExists = reader.ReadBoolean();
        if (isFaceExists)
            faceName = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("대상 ").Append(targetKey.Tag).Append(' ').Append(targetKey.RAW_ID);

        // Stand and face are appended only when present, and face only after a stand, so a face
        // alone does not appear in the text.
        if (standName != null && standName.RawString != null)
        {
            builder.Append(' ').Append(standName.RawString);

            if (faceName != null && faceName.RawString != null)
            {
                builder.Append(' ').Append(faceName.RawString);
            }
        }

        return builder.ToString();
    }
}

/// <summary>
/// Base for the sections of a save: Save writes helperID and the engine version ahead of the body
/// from _Save, while Load takes the version as a parameter and reads only the body, so its caller
/// has to consume both header values first.
/// </summary>
public abstract class SaveHelper : LeIOInterface
{
    public abstract int helperID
    {
        get;
    }

    /// <summary>
    /// Always the running engine's constant, so the number written is that of the build doing the
    /// saving.
    /// </summary>
    public int CurrentVersion
    {
        get
        {
            return LEngine.CURRENT_VERSION;
        }
    }

    public void Save(BinaryWriter writer)
    {
        // Header order is ID, then version, each an Int32.
        writer.Write(helperID);
        writer.Write(CurrentVersion);
        _Save(writer);
    }

    protected SaveHelper()
    {
    }

    public abstract void Reset();

    public abstract void Load(BinaryReader reader, int version);

    protected abstract void _Save(BinaryWriter writer);
}

public class LeSceneSaveHelper : SaveHelper
{
    /// <summary>
    /// Starts true, so a new helper reports the detective note as shown until the setter changes
    /// it.
    /// </summary>
    private bool isShowDetectiveNote = true;
    private bool isTalkMode;
    private bool isBackLogMode;

    /// <summary>
    /// Null when no timer is pending; _Save writes a presence flag before it.
    /// </summary>
    private TimerSave timerSave;

    /// <summary>
    /// The setters store what they get; BinaryWriter.Write throws on a null string and SendEvent
    /// reads Length, so this must stay non-null.
    /// </summary>
    private string lastBGM = string.Empty;
    /// <summary>
    /// Names of drawables on screen, kept free of duplicates by AddShowingDrawable and replayed in
    /// insertion order by SendEvent.
    /// </summary>
    private List<string> showingDrawableList = new List<string>();

    /// <summary>
    /// Null when no speaker is recorded; saved behind a presence flag.
    /// </summary>
    private string lastSpeechTarget;

    private string lastTextWindowName = string.Empty;
    /// <summary>
    /// Text of the current line, built up by AppendLine; SendEvent resends it only when non-empty
    /// and in talk mode.
    /// </summary>
    private string line = string.Empty;
    private List<string> newLineList = new List<string>();

    /// <summary>
    /// Callbacks queued with KeepEvent; they are not saved, run once by SendEvent and then cleared.
    /// </summary>
    private List<KeepedHandlerEvent> keepedEventList = new List<KeepedHandlerEvent>();

    /// <summary>
    /// Pending timer: a time value and the index of the LeScriptContainer script to start when it
    /// fires, stored as two Int32 values.
    /// </summary>
    private class TimerSave
    {
        public int time;
        public int scriptIndex;

        public TimerSave()
        {
        }

        public TimerSave(BinaryReader reader)
        {
            time = reader.ReadInt32();
            scriptIndex = reader.ReadInt32();
        }

        public void Save(BinaryWriter writer)
        {
            writer.Write(time);
            writer.Write(scriptIndex);
        }
    }

    public LeSceneSaveHelper()
    {
    }

    public override int helperID
    {
        get { return 13; }
    }

    /// <summary>
    /// Resolves through the save manager on each access instead of holding a reference.
    /// </summary>
    public static LeSceneSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.SceneSaveHelper;
        }
    }

    /// <summary>
    /// Replaces any pending timer with a new one.
    /// </summary>
    public void SetTimer(int time, int scriptIndex)
    {
        timerSave = new TimerSave();
        timerSave.time = time;
        timerSave.scriptIndex = scriptIndex;
    }

    public void RemoveTimer()
    {
        timerSave = null;
    }

    public string LastTextWindow
    {
        set
        {
            lastTextWindowName = value;
        }
    }

    public string LastBGM
    {
        set
        {
            lastBGM = value;
        }
    }

    public bool IsTalkMode
    {
        set
        {
            isTalkMode = value;
        }
    }

    public bool IsBackLogMode
    {
        set
        {
            isBackLogMode = value;
        }
    }

    public bool IsShowDetectiveNote
    {
        set
        {
            isShowDetectiveNote = value;
        }
    }

    /// <summary>
    /// Empties both the running line and the separate line entries.
    /// </summary>
    public void ClearLine()
    {
        line = string.Empty;
        newLineList.Clear();
    }

    /// <summary>
    /// Concatenates onto the current line with no separator: "Hel" then "lo" gives "Hello".
    /// </summary>
    public void AppendLine(string line)
    {
        this.line += line;
    }

    /// <summary>
    /// Adds a separate entry instead of extending line.
    /// </summary>
    public void AppendNewLine(string line)
    {
        newLineList.Add(line);
    }

    /// <summary>
    /// This field order is the save layout that Load and GetChapterIndex both read back field by
    /// field, so a change here must be made in all three.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(isTalkMode);
        writer.Write(isBackLogMode);
        writer.Write(isShowDetectiveNote);

        writer.Write(lastBGM);

        // Lists are written as an Int32 count followed by that many strings.
        int len = showingDrawableList.Count;
        writer.Write(len);

        foreach (string showingName in showingDrawableList)
        {
            writer.Write(showingName);
        }

        writer.Write(lastTextWindowName);
        writer.Write(line);

        int newlineLen = newLineList.Count;
        writer.Write(newlineLen);

        foreach (string newLine in newLineList)
        {
            writer.Write(newLine);
        }

        // A presence flag precedes the speaker because BinaryWriter cannot write a null string.
        bool hasLastSpeechTarget = lastSpeechTarget != null;
        writer.Write(hasLastSpeechTarget);
        if (hasLastSpeechTarget) writer.Write(lastSpeechTarget);

        bool existsTimer = timerSave != null;
        writer.Write(existsTimer);
        if (existsTimer) timerSave.Save(writer);

        // The engine's script state is written last, after the timer block.
        LEngine.Instance.SaveScript(writer);
    }

    /// <summary>
    /// Lists are appended to and the speaker and timer are set only when flagged, so without a
    /// Reset first, entries and values from the current scene stay mixed in.
    /// </summary>
    public override void Load(BinaryReader reader, int version)
    {
        isTalkMode = reader.ReadBoolean();
        isBackLogMode = reader.ReadBoolean();
        isShowDetectiveNote = reader.ReadBoolean();

        lastBGM = reader.ReadString();

        int showingListLength = reader.ReadInt32();

        for (int i = 0; i < showingListLength; i++)
        {
            string showingDrawableName = reader.ReadString();
            showingDrawableList.Add(showingDrawableName);
        }

        lastTextWindowName = reader.ReadString();
        line = reader.ReadString();

        int newLinedLength = reader.ReadInt32();

        for (int i = 0; i < newLinedLength; i++)
        {
            string newLine = reader.ReadString();
            newLineList.Add(newLine);
        }

        bool hasLastSpeechTarget = reader.ReadBoolean();

        if (hasLastSpeechTarget)
            lastSpeechTarget = reader.ReadString();

        bool loadedTimer = reader.ReadBoolean();

        if (loadedTimer)
            timerSave = new TimerSave(reader);

        LEngine.Instance.LoadScript(reader);
    }

    /// <summary>
    /// Reads a scene section without changing this helper: it walks every field _Save writes up to
    /// the timer, discarding them, then reads two Int32 values from the start of the script state
    /// and returns the second. Example: values 7 then 3 after the timer block return 3. The reader
    /// is left just after those two integers, not at the end of the section.
    /// </summary>
    public int GetChapterIndex(BinaryReader reader, int version)
    {
        bool _isTalkMode = reader.ReadBoolean();
        bool _isBackLogMode = reader.ReadBoolean();
        bool _isDetectiveNoteMode = reader.ReadBoolean();

        string lastBGMName = reader.ReadString();

        int showingListLength = reader.ReadInt32();

        for (int i = 0; i < showingListLength; i++)
        {
            string showingDrawableName = reader.ReadString();
        }

        string lastTextWindowName = reader.ReadString();
        string recordedLine = reader.ReadString();

        int newLinedLength = reader.ReadInt32();

        for (int i = 0; i < newLinedLength; i++)
        {
            string newLine = reader.ReadString();
        }

        bool hasLastSpeechTarget = reader.ReadBoolean();

        if (hasLastSpeechTarget)
        {
            string lastSpeechTarget = reader.ReadString();
        }

        bool hasTimer = reader.ReadBoolean();

        if (hasTimer)
        {
            TimerSave timerSave = new TimerSave(reader);
        }

        int nextScriptIndex = reader.ReadInt32();
        int chapterIndex = reader.ReadInt32();

        return chapterIndex;
    }

    /// <summary>
    /// Clears the talk flag, music, line text, both lists, the timer, the last speaker and text
    /// window, and the kept events.
    /// </summary>
    public override void Reset()
    {
        isTalkMode = false;
        lastBGM = string.Empty;
        line = string.Empty;
        newLineList.Clear();
        showingDrawableList.Clear();
        timerSave = null;
        lastSpeechTarget = null;
        lastTextWindowName = string.Empty;
        keepedEventList.Clear();
    }

    public string[] GetShowingList()
    {
        return showingDrawableList.ToArray();
    }

    /// <summary>
    /// Ignores a name already listed, so each drawable appears once.
    /// </summary>
    public void AddShowingDrawable(string name)
    {
        if (!showingDrawableList.Contains(name))
        {
            showingDrawableList.Add(name);
        }
    }

    public void LastSpeechTarget(string name)
    {
        this.lastSpeechTarget = name;
    }

    /// <summary>
    /// Unknown names are ignored; since entries are unique, one Remove clears the name.
    /// </summary>
    public void RemoveShowingDrawable(string name)
    {
        if (showingDrawableList.Contains(name))
        {
            showingDrawableList.Remove(name);
        }
    }

    public void ClearShowingDrawable()
    {
    }

    public delegate void KeepedHandlerEvent();

    /// <summary>
    /// The event waits until the next SendEvent.
    /// </summary>
    public void KeepEvent(KeepedHandlerEvent keepedEvent)
    {
        keepedEventList.Add(keepedEvent);
    }

    public void SendEvent()
    {
        // Replays the restored state in a fixed order: talk mode and note visibility, then BGM,
        // drawables, text window and line, queued events and finally the timer.
        LEngine.Instance.HANDLER.OnCommunicationEvent(isTalkMode);
        LEngine.Instance.HANDLER.OnDetectiveNoteToggleEvent(isShowDetectiveNote);

        // Only a BGM recorded as playing is restarted. GetSoundObject stores an empty entry for an
        // unknown name, whose state 0 matches no BGM state, so nothing plays.
        if (lastBGM.Length > 0)
        {
            LeSavedSoundObject savedObject = LeSaveManager.Instance.SoundSaveHelper.GetSoundObject(lastBGM);

            if (savedObject.currentBGMState == LeSavedSoundObject.BGM_STATE_PLAY)
            {
                LEngine.Instance.HANDLER.OnBGMPlayEvent(lastBGM);
            }
        }

        foreach (string showingDrawableName in showingDrawableList)
        {
            LeDrawable drawable = LeDrawableSaveHelper.Instance.GetLeDrawable(showingDrawableName);

            LEngine.Instance.HANDLER.OnDrawStartEvent(showingDrawableName);
        }

        if (lastTextWindowName.Length > 0)
        {
            // Speaker and line follow the window, and only when there is text and talk mode is on;
            // a line kept outside talk mode is not replayed.
            LEngine.Instance.HANDLER.OnShowTextWindowEvent(lastTextWindowName);

            if (line.Length > 0 && isTalkMode)
            {
                LEngine.Instance.HANDLER.OnSpeechTargetChangeEvent(lastSpeechTarget);
                LEngine.Instance.HANDLER.OnLineEvent(line);
            }
        }

        foreach (KeepedHandlerEvent action in keepedEventList)
        {
            action();
        }

        if (timerSave != null)
        {
            // The handler gets a callback that calls FireTimer later, so the timer stays in the
            // save until it fires.
            LEngine.Instance.HANDLER.OnTimer(timerSave.time, new LeActionTimer.TimerCall(delegate ()
            {
                FireTimer();
            }));
        }

        // Clearing after the loop runs each queued event once per KeepEvent call.
        keepedEventList.Clear();
    }

    /// <summary>
    /// Does nothing once the timer is removed; otherwise hands the script at scriptIndex to the
    /// engine and drops the timer so it is neither fired nor saved again.
    /// </summary>
    public void FireTimer()
    {
        if (timerSave != null)
        {
            LeScript script = LeScriptContainer.Instance[timerSave.scriptIndex];
            LEngine.Instance.SetScriptFromOuter(script);
            LeSceneSaveHelper.Instance.RemoveTimer();
        }
    }
}

public class LeSimpleScriptSaveHelper : SaveHelper
{
    /// <summary>
    /// Name to script map; the first script stored under a name stays.
    /// </summary>
    private Dictionary<string, LeScript> scriptDict;

    private LeSaveManager saveManager;

    public LeSimpleScriptSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;
        scriptDict = new Dictionary<string, LeScript>();
    }

    public override int helperID
    {
        get { return 14; }
    }

    public static LeSimpleScriptSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.SimpleScriptSaveHelper;
        }
    }

    public override void Load(BinaryReader reader, int version)
    {
        // Dictionary.Add throws ArgumentException on a name already present, including one left
        // from before Load, so Reset should come first.
        int length = reader.ReadInt32();

        for (int i = 0; i < length; i++)
        {
            string name = reader.ReadString();

            LeScript obj = new LeScript(reader);
            scriptDict.Add(name, obj);
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        int size = scriptDict.Count;
        writer.Write(size);

        // Writes the count, then name and script body for each entry in dictionary enumeration
        // order.
        foreach (string name in scriptDict.Keys)
        {
            writer.Write(name);
            scriptDict[name].Save(writer);
        }
    }

    /// <summary>
    /// An existing entry is kept and the new obj is discarded.
    /// </summary>
    public void SetScript(string name, LeScript obj)
    {
        if (scriptDict.ContainsKey(name))
        {
            return;
        }

        scriptDict.Add(name, obj);
    }

    /// <summary>
    /// Returns null for an unknown name instead of throwing.
    /// </summary>
    public LeScript GetScript(string name)
    {
        if (scriptDict.ContainsKey(name))
        {
            return scriptDict[name];
        }

        return null;
    }

    public override void Reset()
    {
        scriptDict.Clear();
    }
}

/// <summary>
/// Saved state of one sound: whether it is BGM, its path, fade values and BGM state.
/// </summary>
public class LeSavedSoundObject
{
    /// <summary>
    /// Values for currentBGMState; a new object holds 0, which is none of them.
    /// </summary>
    public static readonly int BGM_STATE_PLAY = 1;
    public static readonly int BGM_STATE_PAUSE = 2;
    public static readonly int BGM_STATE_STOP = 3;

    public bool isBGM;
    public string path;
    public int fadeIn;
    public int fadeOut;
    public int currentBGMState;

    public LeSavedSoundObject()
    { }

    /// <summary>
    /// Reads in the order Save writes: BGM flag, path, fade in, fade out, state.
    /// </summary>
    public LeSavedSoundObject(BinaryReader reader)
    {
        isBGM = reader.ReadBoolean();
        path = reader.ReadString();
        fadeIn = reader.ReadInt32();
        fadeOut = reader.ReadInt32();
        currentBGMState = reader.ReadInt32();
    }

    public void Save(BinaryWriter writer)
    {
        writer.Write(isBGM);
        // An entry made for an unknown name has no path yet.
        writer.Write(path ?? string.Empty);
        writer.Write(fadeIn);
        writer.Write(fadeOut);
        writer.Write(currentBGMState);
    }

    public delegate void OnChanged(LeSavedSoundObject soundObject);
}

public class LeSoundSaveHelper : SaveHelper
{

    /// <summary>
    /// Sound name to saved state; GetSoundObject adds entries on demand.
    /// </summary>
    private Dictionary<string, LeSavedSoundObject> soundDict;

    private LeSaveManager saveManager;

    public LeSoundSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;
        soundDict = new Dictionary<string, LeSavedSoundObject>();
    }

    public override int helperID
    {
        get { return 15; }
    }

    public static LeSoundSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.SoundSaveHelper;
        }
    }

    /// <summary>
    /// Adds entries without clearing; a name already held throws from Dictionary.Add, so Reset goes
    /// before Load.
    /// </summary>
    public override void Load(BinaryReader reader, int version)
    {
        int length = reader.ReadInt32();

        for (int i = 0; i < length; i++)
        {
            string name = reader.ReadString();

            LeSavedSoundObject obj = new LeSavedSoundObject(reader);
            soundDict.Add(name, obj);
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        int size = soundDict.Count;
        writer.Write(size);

        foreach (string name in soundDict.Keys)
        {
            writer.Write(name);
            soundDict[name].Save(writer);
        }
    }

    /// <summary>
    /// Keeps an existing entry; a second object for the same name is ignored.
    /// </summary>
    public void SetSoundObject(string name, LeSavedSoundObject obj)
    {
        if (soundDict.ContainsKey(name))
        {
            return;
        }

        soundDict.Add(name, obj);
    }

    /// <summary>
    /// Never returns null: an unknown name gets a new default object, which is stored and therefore
    /// also written by _Save.
    /// </summary>
    public LeSavedSoundObject GetSoundObject(string name)
    {
        if (soundDict.ContainsKey(name))
        {
            return soundDict[name];
        }

        LeSavedSoundObject obj = new LeSavedSoundObject();
        soundDict.Add(name, obj);
        return obj;
    }

    /// <summary>
    /// Returns the first BGM entry, in dictionary enumeration order, that is playing or paused;
    /// stopped or unset ones are skipped, and null means none.
    /// </summary>
    public string GetCurrentBgmName()
    {
        foreach (string name in soundDict.Keys)
        {
            LeSavedSoundObject obj = soundDict[name];

            if (obj.isBGM)
            {
                if (obj.currentBGMState == LeSavedSoundObject.BGM_STATE_PLAY ||
                    obj.currentBGMState == LeSavedSoundObject.BGM_STATE_PAUSE)
                {
                    return name;
                }
            }
        }

        return null;
    }

    public override void Reset()
    {
        soundDict.Clear();
    }
}

public class SoundBgmChange : SoundChange
{
    /// <summary>
    /// A Boolean LeValue; Index 1 is the tag CreateChage maps back to this class.
    /// </summary>
    private LeValue isBGM;

    public SoundBgmChange(BinaryReader reader)
    {
        Load(reader);
    }

    public SoundBgmChange(LeValue isBGM)
    {
        this.isBGM = isBGM;
    }

    public bool IsBGM
    {
        get
        {
            return isBGM.Boolean;
        }
    }

    public override int Index
    {
        get
        {
            return 1;
        }
    }

    public override void OnChange(LeSavedSoundObject soundObj)
    {
        // Copies the resolved Boolean onto the sound object.
        soundObj.isBGM = isBGM.Boolean;
    }

    protected override void _Save(BinaryWriter writer)
    {
        isBGM.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        isBGM = new LeValue(reader);
    }
}

/// <summary>
/// Base of sound changes: Save writes Index as an Int32 tag before the body so CreateChage can
/// rebuild the right subclass.
/// </summary>
public abstract class SoundChange
{
    public abstract void OnChange(LeSavedSoundObject soundObj);

    public void Save(BinaryWriter writer)
    {
        writer.Write(Index);
        _Save(writer);
    }

    protected abstract void _Save(BinaryWriter writer);

    public abstract void Load(BinaryReader reader);

    public abstract int Index
    {
        get;
    }

    protected SoundChange()
    {
    }

    public static SoundChange CreateChage(BinaryReader reader)
    {
        // Tags 1 to 4 select the BGM flag, fade in, fade out and path changes; any other tag
        // leaves change null and throws LeParseError after the tag has been consumed.
        int index = reader.ReadInt32();
        SoundChange change = null;

        if (index == 1)
        {
            change = new SoundBgmChange(reader);
        }
        else if (index == 2)
        {
            change = new SoundFadeInChange(reader);
        }
        else if (index == 3)
        {
            change = new SoundFadeOutChange(reader);
        }
        else if (index == 4)
        {
            change = new SoundPathChange(reader);
        }

        if (change == null)
            throw new LeParseError("어딘가 꼬였습니다.");

        return change;
    }

}

public class SoundFadeInChange : SoundChange
{
    private LeValue fadeIn;

    public SoundFadeInChange(BinaryReader reader)
    {
        Load(reader);
    }

    public SoundFadeInChange(LeValue fadeIn)
    {
        this.fadeIn = fadeIn;
    }

    public override int Index
    {
        get
        {
            // Must match the tag 2 branch of CreateChage.
            return 2;
        }
    }

    public int FadeIn
    {
        get
        {
            return fadeIn.Int;
        }
    }

    public override void OnChange(LeSavedSoundObject soundObj)
    {
        // Overwrites the fade-in value with the resolved integer.
        soundObj.fadeIn = fadeIn.Int;
    }

    protected override void _Save(BinaryWriter writer)
    {
        fadeIn.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        fadeIn = new LeValue(reader);
    }
}

public class SoundFadeOutChange : SoundChange
{
    private LeValue fadeOut;

    public SoundFadeOutChange(BinaryReader reader)
    {
        Load(reader);
    }

    public SoundFadeOutChange(LeValue fadeOut)
    {
        this.fadeOut = fadeOut;
    }

    public override int Index
    {
        get
        {
            return 3;
        }
    }

    public int FadeOut
    {
        get
        {
            return fadeOut.Int;
        }
    }

    public override void OnChange(LeSavedSoundObject soundObj)
    {
        // Overwrites the fade-out value; the tag 3 branch of CreateChage rebuilds this class.
        soundObj.fadeOut = fadeOut.Int;
    }

    protected override void _Save(BinaryWriter writer)
    {
        fadeOut.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        fadeOut = new LeValue(reader);
    }
}

public class SoundPathChange : SoundChange
{
    private LeValue path;

    public SoundPathChange(BinaryReader reader)
    {
        Load(reader);
    }

    public SoundPathChange(LeValue path)
    {
        this.path = path;
    }

    public override int Index
    {
        get
        {
            return 4;
        }
    }

    public string Path
    {
        get
        {
            return path.String;
        }
    }

    public override void OnChange(LeSavedSoundObject soundObj)
    {
        // Sets the path that LeSavedSoundObject.Save writes, replacing a missing one.
        soundObj.path = path.String;
    }

    protected override void _Save(BinaryWriter writer)
    {
        path.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        path = new LeValue(reader);
    }
}

/// <summary>
/// Stage record holding a script code, an optional location and an optional level on top of the
/// base record.
/// </summary>
public class LeStageInfomation : LeAbstractInfomation
{
    private int scriptCode;
    private LeRect location;
    private LeValue level;

    public LeStageInfomation(string id)
        : base(id)
    {
    }

    /// <summary>
    /// Reads the base record, then scriptCode, then both presence flags together, then the values;
    /// Save writes this same grouping, unlike the change classes that put each flag right before
    /// its value.
    /// </summary>
    public LeStageInfomation(BinaryReader reader, int version)
        : base(reader)
    {
        scriptCode = reader.ReadInt32();

        bool hasLocation = reader.ReadBoolean();
        bool hasLevel = reader.ReadBoolean();

        if (hasLocation)
            location = new LeRect(reader);

        if (hasLevel)
            level = new LeValue(reader);
    }

    /// <summary>
    /// Set by StageAddChange to a LeScriptContainer index.
    /// </summary>
    public int ScriptCode
    {
        get
        {
            return scriptCode;
        }
        set
        {
            scriptCode = value;
        }
    }

    public LeRect Location
    {
        get
        {
            return location;
        }
        set
        {
            location = value;
        }
    }

    /// <summary>
    /// Null when no level is set, otherwise the resolved string.
    /// </summary>
    public string Level
    {
        get
        {
            if (level != null)
                return level.String;
            else
                return null;
        }
    }

    public void SetLevel(LeValue level)
    {
        this.level = level;
    }

    public override void Save(BinaryWriter writer)
    {
        base.Save(writer);
        writer.Write(scriptCode);

        bool hasLocation = location != null;
        bool hasLevel = level != null;

        // Both flags come before either value. Example: location set and level null writes true,
        // false, then only the rect.
        writer.Write(hasLocation);
        writer.Write(hasLevel);

        if (hasLocation)
        {
            location.Save(writer);
        }

        if (hasLevel)
        {
            level.Save(writer);
        }
    }
}

public class LeStageInfomationSaveHelper : SaveHelper
{
    /// <summary>
    /// Stage ID to record; GetStageInfomation adds records on demand.
    /// </summary>
    private Dictionary<string, LeStageInfomation> stageInfomationDictionary;

    private LeSaveManager saveManager;

    public LeStageInfomationSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;
        stageInfomationDictionary = new Dictionary<string, LeStageInfomation>();
    }

    public override int helperID
    {
        get { return 16; }
    }

    public static LeStageInfomationSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.StageInfomationSaveHelper;
        }
    }

    public override void Reset()
    {
        stageInfomationDictionary.Clear();
    }

    /// <summary>
    /// Each record is built with the section version; a duplicate ID, including one already held,
    /// throws from Dictionary.Add.
    /// </summary>
    public override void Load(BinaryReader reader, int version)
    {
        int mapSize = reader.ReadInt32();

        for (int i = 0; i < mapSize; i++)
        {
            string stageId = reader.ReadString();

            LeStageInfomation stageInfomation = new LeStageInfomation(reader, version);
            stageInfomationDictionary.Add(stageId, stageInfomation);
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        int mapSize = stageInfomationDictionary.Count;
        writer.Write(mapSize);

        foreach (string stageId in stageInfomationDictionary.Keys)
        {
            writer.Write(stageId);
            stageInfomationDictionary[stageId].Save(writer);
        }
    }

    /// <summary>
    /// Returns a copy of the keys, so callers may add or remove stages while using the array.
    /// </summary>
    public string[] GetStageIDList()
    {
        List<string> stageIDList = new List<string>();

        foreach (string stageId in stageInfomationDictionary.Keys)
        {
            stageIDList.Add(stageId);
        }

        return stageIDList.ToArray();
    }

    /// <summary>
    /// Never returns null: an unknown ID creates, stores and returns a new record, which is saved
    /// along with the rest.
    /// </summary>
    public LeStageInfomation GetStageInfomation(string id)
    {
        if (stageInfomationDictionary.ContainsKey(id))
        {
            return stageInfomationDictionary[id];
        }

        LeStageInfomation obj = new LeStageInfomation(id);
        stageInfomationDictionary.Add(id, obj);
        return obj;
    }

    /// <summary>
    /// Removing an unknown ID does nothing.
    /// </summary>
    public void RemoveStageInfomation(string stageID)
    {
        if (stageInfomationDictionary.ContainsKey(stageID))
        {
            stageInfomationDictionary.Remove(stageID);
        }
    }
}

public class StageAccessibleChange : StageChange
{
    private LeValue accessible;

    public StageAccessibleChange(BinaryReader reader)
    {
        Load(reader);
    }

    public StageAccessibleChange(LeValue accessible)
    {
        this.accessible = accessible;
    }

    /// <summary>
    /// Resolved integer compared against LeVisibility constants.
    /// </summary>
    public int Visibility
    {
        get
        {
            return accessible.Int;
        }
    }

    public override int Index
    {
        get
        {
            return 2;
        }
    }

    public override void OnChange(LeStageInfomation stageInfomation)
    {
        // A VISIBLE change never replaces MEMORIZED; every other combination is applied. Example:
        // stage MEMORIZED with change VISIBLE stays MEMORIZED, while stage VISIBLE with change
        // MEMORIZED becomes MEMORIZED.
        if (Visibility == LeVisibility.VISIBLE
            && stageInfomation.Visibility == LeVisibility.MEMORIZED)
        {
            return;
        }

        stageInfomation.Visibility = Visibility;
    }

    protected override void _Save(BinaryWriter writer)
    {
        accessible.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        accessible = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("해금 ").Append(accessible.RawString);
        return builder.ToString();
    }
}

public class StageAddChange : StageChange
{
    /// <summary>
    /// Index into LeScriptContainer, saved as a plain Int32 rather than a LeValue.
    /// </summary>
    private int scriptIndex;

    public StageAddChange(BinaryReader reader)
    {
        Load(reader);
    }

    public StageAddChange(int scriptIndex)
    {
        this.scriptIndex = scriptIndex;
    }

    public override int Index
    {
        get
        {
            return 12;
        }
    }

    public override void OnChange(LeStageInfomation stageInfomation)
    {
        // Only records the script index; no script runs here.
        stageInfomation.ScriptCode = scriptIndex;
    }

    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(scriptIndex);
    }

    public override void Load(BinaryReader reader)
    {
        scriptIndex = reader.ReadInt32();
    }

    /// <summary>
    /// Prints a header line, then the script between braces, with the braces at depth tabs and the
    /// script text at depth + 1. Example: depth 1 puts one tab before each brace and two before the
    /// script text.
    /// </summary>
    public override string ToString(int depth)
    {
        string startTabString = GetDepthTab(depth);
        string tabString = GetDepthTab(depth + 1);

        StringBuilder builder = new StringBuilder();
        builder.Append("??????").AppendLine();
        builder.Append(startTabString).Append('{').AppendLine();
        builder.Append(tabString).Append(LeScriptContainer.Instance[scriptIndex].ToString(depth + 1)).AppendLine();
        builder.Append(startTabString).Append('}').AppendLine();

        return builder.ToString();
    }
}

public class StageAddDescChange : StageChange
{
    private LeValue descName;

    public StageAddDescChange(BinaryReader reader)
    {
        Load(reader);
    }

    public StageAddDescChange(LeValue descName)
    {
        this.descName = descName;
    }

    public override int Index
    {
        get
        {
            return 6;
        }
    }

    /// <summary>
    /// Adds the resolved string as a further description.
    /// </summary>
    public override void OnChange(LeStageInfomation stageInfomation)
    {
        stageInfomation.AddDescription(descName.String);
    }

    protected override void _Save(BinaryWriter writer)
    {
        descName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        descName = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("+ ").Append(descName.RawString);
        return builder.ToString();
    }
}

public class StageBoundChange : StageChange
{
    /// <summary>
    /// Read as floats only when Bound is built, so they stay unresolved until OnChange.
    /// </summary>
    private LeValue x, y, width, height;

    public StageBoundChange(BinaryReader reader)
    {
        Load(reader);
    }

    public StageBoundChange(LeValue x, LeValue y, LeValue width, LeValue height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    private LeRect Bound
    {
        get
        {
            // A new LeRect on each access, from x, y, width and height in that order.
            return new LeRect(x.Float, y.Float, width.Float, height.Float);
        }
    }

    public override int Index
    {
        get
        {
            return 5;
        }
    }

    public override void OnChange(LeStageInfomation stageInfomation)
    {
        stageInfomation.Bound = Bound;
    }

    /// <summary>
    /// Written and read in x, y, width, height order with no presence flags, so none may be null
    /// when saving.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        x.Save(writer);
        y.Save(writer);
        width.Save(writer);
        height.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        x = new LeValue(reader);
        y = new LeValue(reader);
        width = new LeValue(reader);
        height = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("크기 ").Append(x.RawString).Append(' ').Append(y.RawString).Append(' ').Append(width.RawString).Append(' ').Append(height.RawString);
        return builder.ToString();
    }
}

/// <summary>
/// Base of stage changes, with the same tag-then-body layout as SoundChange plus a depth-aware
/// ToString for listings.
/// </summary>
public abstract class StageChange
{
    public abstract void OnChange(LeStageInfomation stageInfomation);

    public void Save(BinaryWriter writer)
    {
        writer.Write(Index);
        _Save(writer);
    }

    protected abstract void _Save(BinaryWriter writer);

    public abstract void Load(BinaryReader reader);

    public abstract int Index
    {
        get;
    }

    public abstract string ToString(int depth);

    protected StageChange()
    {
    }

    /// <summary>
    /// Same scheme as for sounds: tags 1 to 12 select the stage change class, any other tag throws
    /// LeParseError.
    /// </summary>
    public static StageChange CreateChage(BinaryReader reader)
    {
        int index = reader.ReadInt32();
        StageChange change = null;

        if (index == 1)
        {
            change = new StageImageChange(reader);
        }
        else if (index == 2)
        {
            change = new StageAccessibleChange(reader);
        }
        else if (index == 3)
        {
            change = new StageNameChange(reader);
        }
        else if (index == 4)
        {
            change = new StageScriptChange(reader);
        }
        else if (index == 5)
        {
            change = new StageBoundChange(reader);
        }
        else if (index == 6)
        {
            change = new StageAddDescChange(reader);
        }
        else if (index == 7)
        {
            change = new StageRemoveDescChange(reader);
        }
        else if (index == 8)
        {
            change = new StageClearSetDescChange(reader);
        }
        else if (index == 9)
        {
            change = new StageTargetChange(reader);
        }
        else if (index == 10)
        {
            change = new StageLocationChange(reader);
        }
        else if (index == 11)
        {
            change = new StageLevelChange(reader);
        }
        else if (index == 12)
        {
            change = new StageAddChange(reader);
        }

        if (change == null)
            throw new LeParseError("어딘가 꼬였습니다.");

        return change;
    }

    /// <summary>
    /// Returns depth tab characters; zero or a negative depth gives an empty string.
    /// </summary>
    protected string GetDepthTab(int depth)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < depth; i++)
        {
            builder.Append('\t');
        }

        return builder.ToString();
    }
}

public class StageClearSetDescChange : StageChange
{
    private LeValue descName;

    public StageClearSetDescChange(BinaryReader reader)
    {
        Load(reader);
    }

    public StageClearSetDescChange(LeValue descName)
    {
        this.descName = descName;
    }

    public override int Index
    {
        get
        {
            return 8;
        }
    }

    /// <summary>
    /// Clearing first makes this description replace earlier ones instead of being added to them.
    /// </summary>
    public override void OnChange(LeStageInfomation stageInfomation)
    {
        stageInfomation.ClearDescription();
        stageInfomation.AddDescription(descName.String);
    }

    protected override void _Save(BinaryWriter writer)
    {
        descName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        descName = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("-+ ").Append(descName.RawString);
        return builder.ToString();
    }
}

public class StageImageChange : StageChange
{
    /// <summary>
    /// Either may be null; each is saved behind its own Boolean flag.
    /// </summary>
    private LeValue standName;
    private LeValue faceName;

    public StageImageChange(BinaryReader reader)
    {
        Load(reader);
    }

    public StageImageChange(LeValue standName, LeValue faceName)
    {
        this.standName = standName;
        this.faceName = faceName;
    }

    private string StandName
    {
        get
        {
            if (standName != null)
                return standName.String;
            else
                return null;
        }
    }

    private string FaceName
    {
        get
        {
            if (faceName != null)
                return faceName.String;
            else
                return null;
        }
    }

    public override int Index
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Assigns both values as they are, so a null stand or face is passed on as null.
    /// </summary>
    public override void OnChange(LeStageInfomation stageInfomation)
    {
        stageInfomation.Stand = standName;
        stageInfomation.Face = faceName;
    }

    protected override void _Save(BinaryWriter writer)
    {
        bool isStandExists = standName != null;
        writer.Write(isStandExists);
        if (isStandExists)
            standName.Save(writer);

        bool isFaceExists = faceName != null;
        writer.Write(isFaceExists);
        if (isFaceExists)
            faceName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        bool isStandExists = reader.ReadBoolean();
        if (isStandExists)
            standName = new LeValue(reader);

        bool isFaceExists = reader.ReadBoolean();
        if (isFaceExists)
            faceName = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        return builder.ToString();
    }
}
