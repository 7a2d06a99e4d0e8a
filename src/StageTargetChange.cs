/*
 * A stage change that sets the target object and its stand and face images. Each of the three
 * parts is optional and is saved as a bool flag, followed by its data when the flag is true. The
 * order is target, stand, face, and Load mirrors it exactly.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class StageTargetChange : StageChange {
    
    private LeObjectKey targetKey;
    private LeValue standName;
    private LeValue faceName;


    public StageTargetChange(BinaryReader reader) {
        Load(reader);
    }

    public StageTargetChange(LeObjectKey targetKey, LeValue standName, LeValue faceName) {
        this.targetKey = targetKey;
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
            return 9;
        }
    }

    /// <summary>
    /// Assigns all three fields even when they are null, so a missing stand or face clears the
    /// stage's previous one.
    /// </summary>
    public override void OnChange(LeStageInfomation stageInfomation) {
        stageInfomation.ObjectKey = targetKey;
        stageInfomation.Stand = standName;
        stageInfomation.Face = faceName;
    }

    /// <summary>
    /// Swapping the order of these three blocks would misalign every flag that Load reads.
    /// </summary>
    protected override void _Save(BinaryWriter writer) {
        bool hasTarget = (targetKey != null);
        writer.Write(hasTarget);
        if (hasTarget) {
            targetKey.Save(writer);
        }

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
        bool hasTarget = reader.ReadBoolean();
        if (hasTarget) {
            targetKey = new LeObjectKey(reader);
        }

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
    /// Writes "대상", then the target's tag and raw id, then the stand, then the face. The face is
    /// added only when a stand is present, so a change with a face but no stand prints neither. For
    /// example, the output can be "대상 tag id stand face".
    /// </summary>
    public override string ToString(int depth) {
        string tab = GetDepthTab(depth);
        string tab2 = GetDepthTab(depth + 1);

        StringBuilder sb = new StringBuilder();
        sb.Append("대상");
        sb.Append(' ').Append(targetKey.Tag).Append(' ').Append(targetKey.RAW_ID);

        if (standName != null && standName.RawString != null) {
            sb.Append(' ').Append(standName.RawString);
            if (faceName != null && faceName.RawString != null) {
                sb.Append(' ').Append(faceName.RawString);
            }
        }

        return sb.ToString();
    }
}
