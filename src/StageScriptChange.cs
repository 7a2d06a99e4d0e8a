/*
 * A stage change that points the stage at a script by index. The index is saved as a plain int. An
 * index of -1 means no script, and ToString then leaves out the body.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class StageScriptChange : StageChange {

    private int scriptIndex;


    public StageScriptChange(BinaryReader reader) {
        Load(reader);
    }

    public StageScriptChange(int scriptIndex) {
        this.scriptIndex = scriptIndex;
    }

    public override int Index {
        get {
            return 4;
        }
    }

    public override void OnChange(LeStageInfomation stageInfomation) {
        stageInfomation.ScriptCode = scriptIndex;
    }

    protected override void _Save(BinaryWriter writer) {
        writer.Write(scriptIndex);
    }

    public override void Load(BinaryReader reader) {
        scriptIndex = reader.ReadInt32();
    }

    /// <summary>
    /// For depth 1 and a set index the output is "클릭", a newline, a tab with "{", the script's text
    /// at depth 2, and a tab with "}", each on its own line. With -1 only the "클릭" line appears.
    /// </summary>
    public override string ToString(int depth) {
        string tab = GetDepthTab(depth);
        string tab2 = GetDepthTab(depth + 1);

        StringBuilder sb = new StringBuilder();

        sb.Append("클릭");
        sb.AppendLine();

        if (scriptIndex != -1) {
            sb.Append(tab);
            sb.Append('{');
            sb.AppendLine();

            // Looks the script up by index in LeScriptContainer, so the index must exist there
            // when this runs.
            sb.Append(LeScriptContainer.Instance[scriptIndex].ToString(depth + 1));
            sb.AppendLine();

            sb.Append(tab);
            sb.Append('}');
            sb.AppendLine();
        }

        return sb.ToString();
    }

}
