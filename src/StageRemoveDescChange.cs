/*
 * A stage change that removes a named description from the stage. The name is saved unflagged as
 * one LeValue.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class StageRemoveDescChange : StageChange {

    private LeValue descName;


    public StageRemoveDescChange(BinaryReader reader) {
        Load(reader);
    }

    public StageRemoveDescChange(LeValue descName) {
        this.descName = descName;
    }


    public override int Index {
        get {
            return 7;
        }
    }

    /// <summary>
    /// Passes the resolved String of the name, while ToString shows its RawString.
    /// </summary>
    public override void OnChange(LeStageInfomation stageInfomation) {
        stageInfomation.RemoveDescription(descName.String);
    }

    protected override void _Save(BinaryWriter writer) {
        descName.Save(writer);
    }

    public override void Load(BinaryReader reader) {
        descName = new LeValue(reader);
    }

    /// <summary>
    /// The "- " prefix is the text form of a removal line, so a name d is written as "- d".
    /// </summary>
    public override string ToString(int depth) {
        StringBuilder sb = new StringBuilder();
        sb.Append("- ").Append(descName.RawString);

        return sb.ToString();
    }

}
