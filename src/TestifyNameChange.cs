/*
 * A testimony change that renames the record from one LeValue. The value is saved and loaded
 * unflagged, so it must be non-null.
 */
using UnityEngine;
using System;
using System.IO;

public class TestifyNameChange : TestifyChange {

    private LeValue name;


    public TestifyNameChange(BinaryReader reader) {
        Load(reader);
    }

    public TestifyNameChange(LeValue name) {
        this.name = name;
    }


    public override int Index {
        get {
            return 3;
        }
    }

    public override void OnChange(LeTestifyInfomation testifyInfomation) {
        testifyInfomation.SetName(name);
    }

    protected override void _Save(BinaryWriter writer) {
       name.Save(writer);
    }

    public override void Load(BinaryReader reader) {
        name = new LeValue(reader);
    }

    /// <summary>
    /// Uses the raw text of the name, as it appears on the 증언이름 script line.
    /// </summary>
    public override string ToString(int depth)
    {
        return "증언이름 " + name.RawString;
    }
}
