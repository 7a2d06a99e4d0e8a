/*
 * A testimony change that sets visibility from one LeValue, read as an int each time the change is
 * applied. The value is saved and loaded unflagged.
 */
using UnityEngine;
using System;
using System.IO;

public class TestifyAccessibleChange : TestifyChange {

    private LeValue accessible;


    public TestifyAccessibleChange(BinaryReader reader) {
        Load(reader);
    }

    public TestifyAccessibleChange(LeValue accessible) {
        this.accessible = accessible;
    }


    /// <summary>
    /// Reads accessible.Int on every call, so the number comes from the LeValue's current content.
    /// </summary>
    private int Visibility {
        get {
            return accessible.Int;
        }
    }


    public override int Index {
        get {
            return 2;
        }
    }

    public override void OnChange(LeTestifyInfomation testifyInfomation) {
        testifyInfomation.Visibility = Visibility;
    }

    protected override void _Save(System.IO.BinaryWriter writer) {
        accessible.Save(writer);
    }

    public override void Load(BinaryReader reader) {
        accessible = new LeValue(reader);
    }

    /// <summary>
    /// Written as "해금" followed by the raw value, matching the script line that makes this change.
    /// </summary>
    public override string ToString(int depth)
    {
        return "해금 " + accessible.RawString;
    }
}
