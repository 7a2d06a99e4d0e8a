/*
 * Keeps per-area state, a visibility value and an optional script index, plus the change records
 * that rewrite it. An AreaChange is written as its Index followed by its own fields, and
 * CreateChage reads that Index back to pick the subclass before the rest is loaded.
 * LeAreaInfomationSaveHelper owns one LeAreaInfomation per id, creates one on first request, and
 * saves or loads them all as a counted list. OnMoveEvent hands an area's script to the engine when
 * it has one.
 */
using UnityEngine;
using System.Text;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Sets an area's visibility and script together; a script index of -1 means the area has no
/// script.
/// </summary>
public class AreaAccessibleChange : AreaChange
{

    private LeValue accessible;
    private int scriptIndex;

    public AreaAccessibleChange(BinaryReader reader)
    {
        this.Load(reader);
    }

    public AreaAccessibleChange(LeValue accessible, int scriptIndex)
    {
        this.accessible = accessible;
        this.scriptIndex = scriptIndex;
    }

    public int Visibility
    {
        get
        {
            return accessible.Int;
        }
    }


    public override void OnChange(LeAreaInfomation areaInfomation)
    {
        // Both fields are overwritten, so applying this with -1 also drops a script the area had
        // before.
        areaInfomation.Visibility = Visibility;
        areaInfomation.ScriptCode = scriptIndex;
    }

    public override int Index
    {
        get
        {
            return 1;
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        this.accessible.Save(writer);
        writer.Write(scriptIndex);
    }

    public override void Load(BinaryReader reader)
    {
        this.accessible = new LeValue(reader);
        this.scriptIndex = reader.ReadInt32();
    }

    public override string ToString(int depth)
    {
        string tab = GetDepthTab(depth);
        string tab2 = GetDepthTab(depth + 1);

        StringBuilder builder = new StringBuilder();

        builder.Append("해금 ").Append(accessible.RawString);
        builder.AppendLine();

        // The braces get depth tabs and the script text one tab more, so at depth 1 the block is
        // "\t{", then "\t\t" plus the script at depth 2, then "\t}".
        if(scriptIndex != -1)
        {
            builder.Append(tab).Append('{').AppendLine();

            builder.Append(tab2).Append(LeScriptContainer.Instance[scriptIndex].ToString(depth + 1));
            builder.AppendLine();

            builder.Append(tab).Append('}').AppendLine();
        }

        return builder.ToString();
    }
}

public abstract class AreaChange
{
    public abstract void OnChange(LeAreaInfomation areaInfomation);

    public void Save(BinaryWriter writer)
    {
        // The Index comes first so CreateChage can choose the subclass before any of its fields
        // are read.
        writer.Write(this.Index);
        _Save(writer);
    }

    protected abstract void _Save(BinaryWriter writer);

    public static AreaChange CreateChage(BinaryReader reader)
    {
        int index = reader.ReadInt32();

        AreaChange areaChange = null;

        if (index == 1)
        {
            areaChange = new AreaAccessibleChange(reader);
        }

        if(areaChange == null)
        {
            throw new LeParseError("어딘가 꼬였습니다.");
        }

        return areaChange;
    }

    public abstract void Load(BinaryReader reader);
    public abstract int Index { get; }

    /// <summary>
    /// Returns depth tab characters, "\t\t" for 2 and an empty string for 0 or less.
    /// </summary>
    protected string GetDepthTab(int depth)
    {
        StringBuilder builder = new StringBuilder();
        for(int i = 0; i < depth; ++i)
        {
            builder.Append('\t');
        }
        return builder.ToString();
    }

    public abstract string ToString(int depth);
}

public class LeAreaInfomation
{
    private string id;

    /// <summary>
    /// An area starts at LeVisibility.GONE with no script (-1) until a change sets them.
    /// </summary>
    private int visibility = LeVisibility.GONE;
    private int scriptCode = -1;

    public LeAreaInfomation(string id)
    {
        this.id = id;
    }

    public LeAreaInfomation(BinaryReader reader, int version)
    {
        this.id = reader.ReadString();
        this.visibility = reader.ReadInt32();
        this.scriptCode = reader.ReadInt32();
    }

    public string ID
    {
        get { return id; }
    }

    public int Visibility
    {
        get { return visibility; }
        set { visibility = value; }
    }

    public int ScriptCode
    {
        get { return scriptCode; }
        set { scriptCode = value; }
    }

    public void OnMoveEvent()
    {
        // -1 is the no-script marker, so only a real index reaches LeScriptContainer and the
        // engine.
        if(ScriptCode != -1)
        {
            LEngine.Instance.SetScript(LeScriptContainer.Instance[ScriptCode]);
        }
    }

    public void Save(BinaryWriter writer)
    {
        writer.Write(id);
        writer.Write(visibility);
        writer.Write(scriptCode);
    }
}

public class LeAreaInfomationSaveHelper : SaveHelper
{

    private LeSaveManager saveManager;

    public LeAreaInfomationSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;
    }

    public override int helperID
    {
        get
        {
            return 1;
        }
    }

    public static LeAreaInfomationSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.AreaInfomationSaveHelper;
        }
    }

    /// <summary>
    /// Area records by id; GetAreaInfomation fills it lazily, Reset empties it, and Load adds to
    /// whatever is already there.
    /// </summary>
    private Dictionary<string, LeAreaInfomation> areaInfomationDictionary = new Dictionary<string, LeAreaInfomation>();

    public override void Reset()
    {
        this.areaInfomationDictionary.Clear();
    }

    public override void Load(BinaryReader reader, int version)
    {
        // Load does not clear the dictionary first, so an id already present makes Add throw;
        // Reset is what empties it before a fresh load.
        int count = reader.ReadInt32();

        for(int i = 0; i < count; ++i)
        {
            // The outer id is the dictionary key; the area record that follows carries its own
            // copy of the id, matching the doubled write in _Save.
            string id = reader.ReadString();
            LeAreaInfomation areaInfomation = new LeAreaInfomation(reader, version);

            this.areaInfomationDictionary.Add(id, areaInfomation);
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        int count = areaInfomationDictionary.Count;
        writer.Write(count);
        foreach(string id in areaInfomationDictionary.Keys)
        {
            writer.Write(id);
            areaInfomationDictionary[id].Save(writer);
        }
    }

    public LeAreaInfomation GetAreaInfomation(string id)
    {
        // An unknown id gets a new default area that is stored at once, so merely asking for an
        // area makes it part of the next save.
        if(this.areaInfomationDictionary.ContainsKey(id))
        {
            return this.areaInfomationDictionary[id];
        }

        LeAreaInfomation areaInfomation = new LeAreaInfomation(id);
        this.areaInfomationDictionary.Add(id, areaInfomation);
        return areaInfomation;
    }

    public string[] GetAreaIDList()
    {
        List<string> l = new List<string>();

        foreach(string id in this.areaInfomationDictionary.Keys)
        {
            l.Add(id);
        }

        return l.ToArray();
    }

}
