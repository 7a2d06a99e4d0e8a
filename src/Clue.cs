/*
 * Defines the clue record and the serializable edits that can be applied to it. Each ClueChange
 * subclass carries LeValue or LeObjectKey operands and reports a numeric Index. In OnChange it
 * mutates a LeClueInfomation and returns whether that counts as a change. Save writes the Index
 * and then the subclass payload. CreateChage reads that Index back to pick the subclass whose
 * reader constructor calls Load, so every _Save and Load pair must handle the same fields in the
 * same order. LeClueInfomationSaveHelper stores clue records by id, creating them on first lookup,
 * and serializes them as a count followed by id and record pairs.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class ClueAccessibleChange : ClueChange
{
    private LeValue accessible;

    public ClueAccessibleChange(BinaryReader reader)
    {
        Load(reader);
    }

    public ClueAccessibleChange(LeValue accessible)
    {
        this.accessible = accessible;
    }

    public int Visibility
    {
        get
        {
            // Reads the operand as an int so it can be compared with the LeVisibility constants.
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

    public override bool OnChange(LeClueInfomation clueInfomation)
    {
        // Only transitions into or out of GONE are applied: from GONE to any other value, or from
        // any value to GONE. A move between two non-GONE values, for example from VISIBLE to
        // another non-GONE value, leaves the clue untouched and returns false, as does an equal
        // value.
        if(clueInfomation.Visibility != Visibility)
        {
            if(clueInfomation.Visibility == LeVisibility.GONE)
            {
                clueInfomation.Visibility = Visibility;
                return true;
            }

            if(Visibility == LeVisibility.GONE)
            {
                clueInfomation.Visibility = Visibility;
                return true;
            }
        }
        return false;
    }

    protected override void _Save(BinaryWriter writer)
    {
        accessible.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        accessible = new LeValue(reader);
    }

    public override string ToString (int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("해금 ").Append(accessible.RawString);
        return builder.ToString();
    }
}

public class ClueAddDescChange : ClueChange
{
    private LeValue descName;

    public ClueAddDescChange(BinaryReader reader)
    {
        Load(reader);
    }

    public ClueAddDescChange(LeValue descName)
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

    public override bool OnChange(LeClueInfomation clueInfomation)
    {
        // Nothing happens unless AddDescription reports true. A clue that is not GONE is then
        // forced to VISIBLE, while a GONE clue keeps its visibility, yet the method still returns
        // true.
        if(clueInfomation.AddDescription(descName.String))
        {
            if(clueInfomation.Visibility != LeVisibility.GONE)
            {
                clueInfomation.Visibility = LeVisibility.VISIBLE;
            }
            return true;
        }
        return false;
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

public class ClueAddTestifyChange : ClueChange
{
    private LeValue testifyName;

    public ClueAddTestifyChange(BinaryReader reader)
    {
        Load(reader);
    }

    public ClueAddTestifyChange(LeValue testifyName)
    {
        this.testifyName = testifyName;
    }

    public override int Index
    {
        get
        {
            return 10;
        }
    }

    public override bool OnChange(LeClueInfomation clueInfomation)
    {
        // Returns true even when the name was already present and AddTestify left the list as it
        // was.
        clueInfomation.AddTestify(testifyName.String);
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

public class ClueBoundChange : ClueChange
{
    private LeValue x;
    private LeValue y;
    private LeValue width;
    private LeValue height;

    public ClueBoundChange(BinaryReader reader)
    {
        Load(reader);
    }

    public ClueBoundChange(LeValue x, LeValue y, LeValue width, LeValue height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    private LeRect Bound
    {
        get{
            // Built fresh from the four operands on every access, with each operand read as a
            // float.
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

    public override bool OnChange(LeClueInfomation clueInfomation)
    {
        // Assigns only when LeRect.Equals reports a difference, so applying the same bound twice
        // returns false the second time.
        if(!clueInfomation.Bound.Equals(Bound))
        {
            clueInfomation.Bound = Bound;
            return true;
        }
        return false;
    }

    protected override void _Save(BinaryWriter writer)
    {
        // The order x, y, width, height must match the order Load reads in.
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

        builder.Append("영역? ").Append(x.RawString).Append(' ').Append(y.RawString)
            .Append(' ').Append(width.RawString).Append(' ').Append(height.RawString);
        return builder.ToString();
    }
}

public abstract class ClueChange
{
    /// <summary>
    /// Applies the edit to the clue and returns whether it counted as a change; each subclass
    /// decides what counts.
    /// </summary>
    public abstract bool OnChange(LeClueInfomation clueInfomation);

    protected abstract void _Save(BinaryWriter writer);

    public abstract void Load(BinaryReader reader);

    public abstract int Index
    {
        get;
    }

    public abstract string ToString(int depth);

    protected ClueChange()
    {
    }

    /// <summary>
    /// The record layout is the int Index followed by the subclass payload, and CreateChage relies
    /// on that prefix.
    /// </summary>
    public void Save(BinaryWriter writer)
    {
        writer.Write(Index);
        _Save(writer);
    }

    /// <summary>
    /// Reads the Index prefix and dispatches to the matching reader constructor, which consumes the
    /// payload. Index 4, and any value outside 1 to 13, leaves change null and raises LeParseError,
    /// so a new subclass needs both an Index and a case here.
    /// </summary>
    public static ClueChange CreateChage(BinaryReader reader)
    {
        int index = reader.ReadInt32();
        ClueChange change = null;
        switch(index)
        {
        case 1 :
            change = new ClueImageChange(reader);
            break;
        case 2 :
            change = new ClueAccessibleChange(reader);
            break;
        case 3 :
            change = new ClueNameChange(reader);
            break;
        case 5 :
            change = new ClueBoundChange(reader);
            break;
        case 6 :
            change = new ClueAddDescChange(reader);
            break;
        case 7 :
            change = new ClueRemoveDescChange(reader);
            break;
        case 8 :
            change = new ClueClearSetDescChange(reader);
            break;
        case 9 :
            change = new ClueTargetChange(reader);
            break;
        case 10 :
            change = new ClueAddTestifyChange(reader);
            break;
        case 11 :
            change = new ClueRemoveTestifyChange(reader);
            break;
        case 12 :
            change = new ClueClearSetTestifyChange(reader);
            break;
        case 13 :
            change = new ClueSummaryDescChange(reader);
            break;
        }
        if(change == null)
        {
            throw new LeParseError("올바른 태그가 아닙니다.");
        }
        return change;
    }

    /// <summary>
    /// Returns depth tab characters; a depth of zero or less gives an empty string.
    /// </summary>
    protected string GetDepthTab(int depth)
    {
        StringBuilder builder = new StringBuilder();
        for(int i = 0; i < depth ;i++)
        {
            builder.Append('\t');
        }
        return builder.ToString();
    }
}

public class ClueClearSetDescChange : ClueChange
{
    private LeValue descName;

    public ClueClearSetDescChange(BinaryReader reader)
    {
        Load(reader);
    }

    public ClueClearSetDescChange(LeValue descName)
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

    public override bool OnChange(LeClueInfomation clueInfomation)
    {
        // Clearing first leaves descName as the only description. Returns true whatever
        // AddDescription reports and, unlike ClueAddDescChange, does not touch visibility.
        clueInfomation.ClearDescription();
        clueInfomation.AddDescription(descName.String);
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
        builder.Append("-+ ").Append(descName.RawString);
        return builder.ToString();
    }
}

public class ClueClearSetTestifyChange : ClueChange
{
    private LeValue testifyName;

    public ClueClearSetTestifyChange(BinaryReader reader)
    {
        Load(reader);
    }

    public ClueClearSetTestifyChange(LeValue testifyName)
    {
        this.testifyName = testifyName;
    }

    public override int Index
    {
        get
        {
            return 12;
        }
    }

    public override bool OnChange(LeClueInfomation clueInfomation)
    {
        // Replaces the whole testify list with this one name and always reports a change.
        clueInfomation.ClearTestify();
        clueInfomation.AddTestify(testifyName.String);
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

public class ClueImageChange : ClueChange
{
    private LeValue standName;
    private LeValue faceName;

    public ClueImageChange(BinaryReader reader)
    {
        Load(reader);
    }

    public ClueImageChange(LeValue standName, LeValue faceName)
    {
        this.standName = standName;
        this.faceName = faceName;
    }


    private string StandName
    {
        get{
            if(standName == null) return null;
            return standName.String;
        }
    }

    private string FaceName
    {
        get{
            if(faceName == null) return null;
            return faceName.String;
        }
    }

    public override int Index
    {
        get
        {
            return 1;
        }
    }


    public override bool OnChange(LeClueInfomation clueInfomation)
    {
        // Assigns the LeValue operands themselves, not their strings. Either one is null when it
        // was loaded with its flag false, and it is then assigned as null.
        clueInfomation.Stand = standName;
        clueInfomation.Face = faceName;
        return true;
    }

    protected override void _Save(BinaryWriter writer)
    {
        // Each operand is optional and preceded by a boolean flag. Load reads each flag before
        // deciding whether to build a LeValue, so the order stand then face must match.
        bool hasStand = (standName != null);
        writer.Write(hasStand);
        if(hasStand) standName.Save(writer);

        bool hasFace = (faceName != null);
        writer.Write(hasFace);
        if(hasFace) faceName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        bool hasStand = reader.ReadBoolean();
        if(hasStand)
        {
            standName = new LeValue(reader);
        }

        bool hasFace = reader.ReadBoolean();
        if(hasFace)
        {
            faceName = new LeValue(reader);
        }
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();

        return builder.ToString();
    }
}

public class ClueNameChange : ClueChange
{
    private LeValue name;

    public ClueNameChange(BinaryReader reader)
    {
        Load(reader);
    }

    public ClueNameChange(LeValue name)
    {
        this.name = name;
    }

    public override int Index
    {
        get
        {
            return 3;
        }
    }

    public override bool OnChange(LeClueInfomation clueInfomation)
    {
        // Passes the LeValue itself to SetName and always reports a change.
        clueInfomation.SetName(name);
        return true;
    }

    protected override void _Save(BinaryWriter writer)
    {
        name.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        name = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();

        builder.Append("증거이름 ").Append(name.RawString);
        return builder.ToString();
    }
}

public class ClueRemoveDescChange : ClueChange
{
    private LeValue descName;

    public ClueRemoveDescChange(BinaryReader reader)
    {
        Load(reader);
    }

    public ClueRemoveDescChange(LeValue descName)
    {
        this.descName = descName;
    }

    public override int Index
    {
        get
        {
            return 7;
        }
    }


    public override bool OnChange(LeClueInfomation clueInfomation)
    {
        // Returns whatever RemoveDescription reports, so removing a description that is absent
        // yields false.
        if(clueInfomation.RemoveDescription(descName.String))
        {
            return true;
        }
        return false;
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
        builder.Append("- ").Append(descName.RawString);
        return builder.ToString();
    }
}

public class ClueRemoveTestifyChange : ClueChange
{
    private LeValue testifyName;

    public ClueRemoveTestifyChange(BinaryReader reader)
    {
        Load(reader);
    }

    public ClueRemoveTestifyChange(LeValue testifyName)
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

    public override bool OnChange(LeClueInfomation clueInfomation)
    {
        // Returns true even when the name was not in the list.
        clueInfomation.RemoveTestify(testifyName.String);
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

public class ClueSummaryDescChange : ClueChange
{
    private LeValue descName;

    public ClueSummaryDescChange(BinaryReader reader)
    {
        Load(reader);
    }

    public ClueSummaryDescChange(LeValue descName)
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

    public override bool OnChange(LeClueInfomation clueInfomation)
    {
        // Always reports a change, whether or not the summary text differs from the current one.
        clueInfomation.SetSummaryDescription(descName.String);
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
        builder.Append("@ ").Append(descName.RawString);
        return builder.ToString();
    }
}

public class ClueTargetChange : ClueChange
{
    public LeObjectKey targetKey;
    private LeValue standName;
    private LeValue faceName;

    public ClueTargetChange(BinaryReader reader)
    {
        Load(reader);
    }

    public ClueTargetChange(LeObjectKey targetKey, LeValue standName, LeValue faceName)
    {
        this.targetKey = targetKey;
        this.standName = standName;
        this.faceName = faceName;
    }

    public override int Index
    {
        get
        {
            return 9;
        }
    }

    private string StandName
    {
        get{
            if(standName == null) return null;
            return standName.String;
        }
    }

    private string FaceName
    {
        get{
            if(faceName == null) return null;
            return faceName.String;
        }
    }

    public override bool OnChange(LeClueInfomation clueInfomation)
    {
        // The null check keeps Equals from being called on a missing key. When the key differs,
        // target, stand and face are replaced together. An equal key returns false and leaves the
        // image alone, even if standName or faceName differ. With both keys null the first test
        // passes, so null is assigned again and true is returned.
        if(clueInfomation.ObjectKey == null || !clueInfomation.ObjectKey.Equals(targetKey))
        {
            clueInfomation.ObjectKey = targetKey;
            clueInfomation.Stand = standName;
            clueInfomation.Face = faceName;
            return true;
        }
        return false;

    }

    protected override void _Save(BinaryWriter writer)
    {
        // Three optional fields, each behind its own boolean flag, in the order target, stand,
        // face; Load reads them in that same order.
        bool hasTarget = (targetKey != null);
        writer.Write(hasTarget);
        if(hasTarget) targetKey.Save(writer);

        bool hasStand = (standName != null);
        writer.Write(hasStand);
        if(hasStand) standName.Save(writer);

        bool hasFace = (faceName != null);
        writer.Write(hasFace);
        if(hasFace) faceName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        bool hasTarget = reader.ReadBoolean();
        if(hasTarget)
        {
            targetKey = new LeObjectKey(reader);
        }

        bool hasStand = reader.ReadBoolean();
        if(hasStand)
        {
            standName = new LeValue(reader);
        }

        bool hasFace = reader.ReadBoolean();
        if(hasFace)
        {
            faceName = new LeValue(reader);
        }
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();

        builder.Append("대상 ").Append(targetKey.Tag).Append(' ').Append(targetKey.RAW_ID);
        // Face is appended only inside the stand branch, so a face with no stand is not shown.
        if(standName != null && standName.String != null)
        {
            builder.Append(' ').Append(standName.String);
            if(faceName != null && faceName.String != null)
            {
                builder.Append(' ').Append(faceName.String);
            }
        }
        return builder.ToString();
    }
}

/// <summary>
/// A clue record holds the base LeAbstractInfomation fields followed by a list of testify names,
/// which are resolved through LeTestifyInfomationSaveHelper.
/// </summary>
public class LeClueInfomation : LeAbstractInfomation
{
    public static readonly string CATEGORY = "증거";
    private List<string> testifyNameList = new List<string>();

    public LeClueInfomation(string id) : base(id)
    {
    }

    public LeClueInfomation(BinaryReader reader) : base(reader)
    {
        // Base fields come first, then a count and that many names, mirroring Save.
        int testifySize = reader.ReadInt32();
        for(int j = 0; j < testifySize; j++)
        {
            string testifyIdStr = reader.ReadString();
            testifyNameList.Add(testifyIdStr);
        }
    }

    public override void Save(BinaryWriter writer)
    {
        base.Save(writer);

        writer.Write(TestifyCount);
        foreach(string testifyIdStr in testifyNameList)
        {
            writer.Write(testifyIdStr);
        }
    }

    /// <summary>
    /// Pairs the CATEGORY constant with the clue's Name, giving the value that Recipe compares
    /// ingredients against.
    /// </summary>
    public MaterialObject GetMaterialObject()
    {
        return new MaterialObject(CATEGORY, Name);
    }

    public int TestifyCount
    {
        get{ return testifyNameList.Count; }
    }

    public bool HasTestify(string testifyName)
    {
        return testifyNameList.Contains(testifyName);
    }

    /// <summary>
    /// Resolves the stored name through LeTestifyInfomationSaveHelper. An index outside 0 to
    /// TestifyCount - 1 throws from the list indexer.
    /// </summary>
    public LeTestifyInfomation GetTestify(int index)
    {
        string testifyName = testifyNameList[index];
        return LeTestifyInfomationSaveHelper.Instance.GetTestifyInfomation(testifyName);
    }

    public void AddTestify(string testifyName)
    {
        // Adding a name that is already in the list does nothing, so AddTestify keeps names
        // unique.
        if(!testifyNameList.Contains(testifyName))
            testifyNameList.Add(testifyName);
    }

    public void RemoveTestify(string testifyName)
    {
        // List.Remove removes only the first occurrence of the name.
        if(testifyNameList.Contains(testifyName))
            testifyNameList.Remove(testifyName);
    }

    public void ClearTestify()
    {
        testifyNameList.Clear();
    }
}

public class LeClueInfomationSaveHelper : SaveHelper
{
    private Dictionary<string, LeClueInfomation> clueInfomationDictionary = new Dictionary<string, LeClueInfomation>();
    private LeSaveManager saveManager;

    public LeClueInfomationSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;
    }

    public override int helperID
    {
        get
        {
            return 3;
        }
    }

    public static LeClueInfomationSaveHelper Instance
    {
        get
        {
            // Resolves through the shared LeSaveManager, so it returns the manager's helper rather
            // than any separately constructed one.
            return LeSaveManager.Instance.ClueInfomationSaveHelper;
        }
    }

    public override void Reset()
    {
        clueInfomationDictionary.Clear();
    }

    public override void Load(BinaryReader reader, int version)
    {
        // Entries are appended without clearing. An id already present makes Dictionary.Add throw,
        // so call Reset before reloading.
        int cluesize = reader.ReadInt32();
        for(int i = 0; i < cluesize; i++)
        {
            string id = reader.ReadString();
            LeClueInfomation clueInfomation = new LeClueInfomation(reader);
            clueInfomationDictionary.Add(id, clueInfomation);
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        //증거정보 저장하기
        int clueSize = clueInfomationDictionary.Count;
        writer.Write(clueSize);
        foreach(string keyString in clueInfomationDictionary.Keys)
        {
            writer.Write(keyString);
            clueInfomationDictionary[keyString].Save(writer);
        }
    }

    /// <summary>
    /// Get-or-create: a missing id gets a new record that is stored at once, so later saves write
    /// it too.
    /// </summary>
    public LeClueInfomation GetClueInfomation(string id)
    {
        if(clueInfomationDictionary.ContainsKey(id))
        {
            return clueInfomationDictionary[id];
        }
        else
        {
            LeClueInfomation clueInfomation = new LeClueInfomation(id);
            clueInfomationDictionary.Add(id, clueInfomation);
            return clueInfomation;
        }
    }

    public string[] GetClueIdList()
    {
        List<string> clueIdList = new List<string>();
        foreach(string clueId in clueInfomationDictionary.Keys)
        {
            clueIdList.Add(clueId);
        }
        return clueIdList.ToArray();
    }
}
