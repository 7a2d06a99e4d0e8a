/*
 * A stage change that renames the stage from one LeValue. The value is saved and loaded unflagged,
 * so the name must be non-null.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class StageNameChange : StageChange {

    private LeValue name;

    public StageNameChange(BinaryReader reader) {
        Load(reader);
    }

    public StageNameChange(LeValue name) {
        this.name = name;
    }


    public override int Index {
        get {
            return 3;
        }
    }

    public override void OnChange(LeStageInfomation stageInfomation) {
        stageInfomation.SetName(name);
    }

    protected override void _Save(BinaryWriter writer) {
        name.Save(writer);
    }

    public override void Load(BinaryReader reader) {
        name = new LeValue(reader);
    }


    /// <summary>
    /// The raw text keeps the name as written in the script, not its resolved value.
    /// </summary>
    public override string ToString(int depth) {
        StringBuilder sb = new StringBuilder();
        sb.Append("장소이름 ").Append(name.RawString);

        return sb.ToString();
    }
}
