/*
 * A stage change that sets the level from an optional LeValue. _Save writes a presence flag before
 * the value, and Load reads the flag to decide whether a value follows.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class StageLevelChange : StageChange {

    private LeValue level;

    public StageLevelChange(BinaryReader reader) {
        Load(reader);
    }

    public StageLevelChange(LeValue level) {
        this.level = level;
    }


    /// <summary>
    /// Type tag written ahead of this change's data when it is saved.
    /// </summary>
    public override int Index {
        get {
            return 11;
        }
    }

    public override void OnChange(LeStageInfomation stageInfomation) {
        stageInfomation.SetLevel(level);
    }

    protected override void _Save(BinaryWriter writer) {
        bool hasLevel = (level != null);
        writer.Write(hasLevel);
        // A null level writes only the false flag, and Load then leaves level null.
        if(hasLevel) {
            level.Save(writer);
        }
    }

    public override void Load(BinaryReader reader) {
        bool hasLevel = reader.ReadBoolean();
        if(hasLevel) {
            level = new LeValue(reader);
        }
    }


    /// <summary>
    /// Yields "층 " followed by the raw level text, so a null level throws here.
    /// </summary>
    public override string ToString(int depth) {
        StringBuilder sb = new StringBuilder();
        sb.Append("층 ").Append(level.RawString);

        return sb.ToString();
    }
}
