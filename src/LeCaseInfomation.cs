/*
 * Defines the change records that rewrite a LeCaseInfomation: visibility, name, number, bounds,
 * images and the description list. Each record is stored as its Index followed by its LeValue
 * fields, and CaseChange.CreateChage reads that Index to pick the subclass that loads the rest, so
 * each Index value and its branch there must stay paired. OnChange resolves the stored values as
 * Int, Float or String and writes them to the case, while ToString gives back only their raw text.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// The value becomes an integer each time Visibility or OnChange runs, not when the record is
/// built.
/// </summary>
public class CaseAccessibleChange : CaseChange
{

    private LeValue accessible;

    /// <summary>
    /// Called by CreateChage after the tag has been read, so the reader already sits at this
    /// record's fields.
    /// </summary>
    public CaseAccessibleChange(BinaryReader reader)
    {
        this.Load(reader);
    }

    public CaseAccessibleChange(LeValue accessible)
    {
        this.accessible = accessible;
    }

    public int Visibility
    {
        get
        {
            return accessible.Int;
        }
    }


    public override void OnChange(LeCaseInfomation caseInfomation)
    {
        caseInfomation.Visibility = Visibility;
    }

    public override int Index
    {
        get
        {
            return 2;
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        this.accessible.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.accessible = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        // Uses only the raw text, so the line shows what was written rather than what it resolves
        // to.
        return "해금 " + accessible.RawString;
    }
}

/// <summary>
/// Appends one description name to the case; CaseClearSetDescChange replaces the list instead and
/// CaseRemoveDescChange takes one out.
/// </summary>
public class CaseAddDescChange : CaseChange
{

    private LeValue descName;

    public CaseAddDescChange(BinaryReader reader)
    {
        this.Load(reader);
    }

    public CaseAddDescChange(LeValue descName)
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

    public override void OnChange(LeCaseInfomation caseInfomation)
    {
        caseInfomation.AddDescription(descName.String);
    }

    protected override void _Save(BinaryWriter writer)
    {
        this.descName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.descName = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        // The + prefix marks an add; the clear-and-set and remove changes put -+ and - in the same
        // place.
        return "+ " + descName.RawString;
    }
}

/// <summary>
/// Sets the case bounds from four LeValues, each read as a float when Bound is built.
/// </summary>
public class CaseBoundChange : CaseChange
{

    private LeValue x;
    private LeValue y;
    private LeValue width;
    private LeValue height;

    public CaseBoundChange(BinaryReader reader)
    {
        this.Load(reader);
    }

    public CaseBoundChange(LeValue x, LeValue y, LeValue width, LeValue height)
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
            // Built anew on each read, so OnChange gets what the four LeValues give at that
            // moment, in x, y, width, height order.
            return new LeRect(x.Float, y.Float, width.Float, height.Float);
        }
    }


    public override void OnChange(LeCaseInfomation caseInfomation)
    {
        caseInfomation.Bound = Bound;
    }

    public override int Index
    {
        get
        {
            return 5;
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        x.Save(writer);
        y.Save(writer);
        width.Save(writer);
        height.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        // Same order as _Save; swapping lines in one of them would mix up position and size on
        // reload.
        x = new LeValue(reader);
        y = new LeValue(reader);
        width = new LeValue(reader);
        height = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        return "크기 " + x.RawString + " " + y.RawString + " " + width.RawString + " " + height.RawString;
    }
}

/// <summary>
/// Base of all case changes; subclasses supply Index, _Save and Load, and Load must read the fields
/// in the order _Save writes them.
/// </summary>
public abstract class CaseChange
{
    public abstract void OnChange(LeCaseInfomation caseInfomation);

    /// <summary>
    /// The change as the line of a 사건설정 body that makes it.
    /// </summary>
    public abstract string ToString(int depth);
    /// <summary>
    /// The Index is written before the fields, as CreateChage needs it to choose the subclass
    /// first.
    /// </summary>
    public void Save(BinaryWriter writer)
    {
        writer.Write(this.Index);
        this._Save(writer);
    }

    protected abstract void _Save(BinaryWriter writer);

    /// <summary>
    /// Tags 1 to 9 each name one subclass; any other value, such as one read from a stream that is
    /// out of step, throws LeParseError. These tags are separate from AreaChange's, so a 1 here is
    /// an image change while a 1 there is an area change.
    /// </summary>
    public static CaseChange CreateChage(BinaryReader reader)
    {
        int index = reader.ReadInt32();

        CaseChange caseChange = null;

        if (index == 1)
        {
            caseChange = new CaseImageChange(reader);
        }
        else if (index == 2)
        {
            caseChange = new CaseAccessibleChange(reader);
        }
        else if (index == 3)
        {
            caseChange = new CaseNameChange(reader);
        }
        else if (index == 4)
        {
            caseChange = new CaseNumberChange(reader);
        }
        else if (index == 5)
        {
            caseChange = new CaseBoundChange(reader);
        }
        else if (index == 6)
        {
            caseChange = new CaseAddDescChange(reader);
        }
        else if (index == 7)
        {
            caseChange = new CaseRemoveDescChange(reader);
        }
        else if (index == 8)
        {
            caseChange = new CaseClearSetDescChange(reader);
        }
        else if (index == 9)
        {
            caseChange = new CaseTargetChange(reader);
        }

        if (caseChange == null)
        {
            throw new LeParseError("어딘가 꼬였습니다.");
        }

        return caseChange;
    }
    public abstract void Load(BinaryReader reader);
    public abstract int Index
    {
        get;
    }
}

public class CaseClearSetDescChange : CaseChange
{

    private LeValue descName;

    public CaseClearSetDescChange(BinaryReader reader)
    {
        this.Load(reader);
    }

    public CaseClearSetDescChange(LeValue descName)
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

    public override void OnChange(LeCaseInfomation caseInfomation)
    {
        // ClearDescription runs before AddDescription, the order that keeps the new name out of
        // the clear.
        caseInfomation.ClearDescription();
        caseInfomation.AddDescription(descName.String);
    }

    protected override void _Save(BinaryWriter writer)
    {
        this.descName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.descName = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        return "-+ " + descName.RawString;
    }
}

/// <summary>
/// Sets the stand and face images; either LeValue may be null, and OnChange passes a null through
/// to the case as it is.
/// </summary>
public class CaseImageChange : CaseChange
{

    private LeValue standName;
    private LeValue faceName;

    public CaseImageChange(BinaryReader reader)
    {
        this.Load(reader);
    }

    public CaseImageChange(LeValue standName, LeValue faceName)
    {
        this.standName = standName;
        this.faceName = faceName;
    }

    private string StandName
    {
        get
        {
            if (standName != null)
            {
                return standName.String;
            }
            return null;
        }
    }

    private string FaceName
    {
        get
        {
            if (faceName != null)
            {
                return faceName.String;
            }
            return null;
        }
    }

    public override void OnChange(LeCaseInfomation caseInfomation)
    {
        // The LeValues are handed over unresolved, unlike the other changes, which turn theirs
        // into String, Int or Float here.
        caseInfomation.Stand = standName;
        caseInfomation.Face = faceName;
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
        // Each image is written as a presence flag and, only when true, its LeValue; Load reads
        // the flag before deciding whether to read a value. With a stand only, the stream holds
        // true, the stand value, then false.
        bool hasStand = standName != null;
        writer.Write(hasStand);
        if (hasStand)
        {
            this.standName.Save(writer);
        }

        bool hasFace = faceName != null;
        writer.Write(hasFace);
        if (hasFace)
        {
            this.faceName.Save(writer);
        }
    }

    public override void Load(BinaryReader reader)
    {
        // A false flag leaves the field null.
        bool hasStand = reader.ReadBoolean();
        if (hasStand)
        {
            this.standName = new LeValue(reader);
        }

        bool hasFace = reader.ReadBoolean();
        if (hasFace)
        {
            this.faceName = new LeValue(reader);
        }
    }

    /// <summary>
    /// The images belong to the target's line, which this text form leaves without them.
    /// </summary>
    public override string ToString(int depth)
    {
        return string.Empty;
    }
}

public class CaseNameChange : CaseChange
{

    private LeValue name;

    public CaseNameChange(BinaryReader reader)
    {
        this.Load(reader);
    }

    public CaseNameChange(LeValue name)
    {
        this.name = name;
    }

    public override void OnChange(LeCaseInfomation caseInfomation)
    {
        // Passes the LeValue itself, so SetName decides how it is resolved.
        caseInfomation.SetName(name);
    }

    public override int Index
    {
        get
        {
            return 3;
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        this.name.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.name = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        return "사건이름 " + name.RawString;
    }
}

public class CaseNumberChange : CaseChange
{

    private LeValue caseNumber;

    public CaseNumberChange(BinaryReader reader)
    {
        this.Load(reader);
    }

    public CaseNumberChange(LeValue caseNumber)
    {
        this.caseNumber = caseNumber;
    }

    public override void OnChange(LeCaseInfomation caseInfomation)
    {
        // The case number is fixed as an integer when the change is applied.
        caseInfomation.CaseNumber = caseNumber.Int;
    }

    public override int Index
    {
        get
        {
            return 4;
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        caseNumber.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        caseNumber = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        return "사건번호 " + caseNumber.RawString;
    }
}

/// <summary>
/// Removes one description name from the case by its resolved string.
/// </summary>
public class CaseRemoveDescChange : CaseChange
{

    private LeValue descName;
    public CaseRemoveDescChange(BinaryReader reader)
    {
        this.Load(reader);
    }

    public CaseRemoveDescChange(LeValue descName)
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

    public override void OnChange(LeCaseInfomation caseInfomation)
    {
        caseInfomation.RemoveDescription(descName.String);
    }

    protected override void _Save(BinaryWriter writer)
    {
        this.descName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.descName = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        return "- " + descName.RawString;
    }
}
