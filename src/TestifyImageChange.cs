/*
 * A testimony change that sets the stand and face images. Each image is optional and is saved as a
 * bool flag, followed by its value when the flag is true. Load reads the stand flag before the
 * face flag.
 */
using UnityEngine;
using System;
using System.IO;

public class TestifyImageChange : TestifyChange {

    private LeValue standName;
    private LeValue faceName;


    public TestifyImageChange(BinaryReader reader) {
        Load(reader);
    }

    public TestifyImageChange(LeValue standName, LeValue faceName) {
        this.standName = standName;
        this.faceName = faceName;
    }


    private string StandName {
        get {
            if (standName != null) return standName.String;
            return null;
        }
    }

    private string FaceName {
        get {
            if (faceName != null) return faceName.String;
            return null;
        }
    }


    public override int Index {
        get {
            return 1;
        }
    }

    /// <summary>
    /// Assigns both fields even when they are null, so an absent image clears the one set earlier.
    /// </summary>
    public override void OnChange(LeTestifyInfomation testifyInfomation) {
        testifyInfomation.Stand = standName;
        testifyInfomation.Face = faceName;
    }

    /// <summary>
    /// The flag order, stand and then face, must match Load or the stream misaligns.
    /// </summary>
    protected override void _Save(System.IO.BinaryWriter writer) {
        bool hasStandName = (standName != null);
        writer.Write(hasStandName);
        if (hasStandName) {
            standName.Save(writer);
        }
        bool hasFaceName = (faceName != null);
        writer.Write(hasFaceName);
        if (hasFaceName) {
            faceName.Save(writer);
        }
    }

    public override void Load(BinaryReader reader) {
        bool hasStandName = reader.ReadBoolean();
        if (hasStandName) {
            standName = new LeValue(reader);
        }
        bool hasFaceName = reader.ReadBoolean();
        if (hasFaceName) {
            faceName = new LeValue(reader);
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
