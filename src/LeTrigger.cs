/*
 * Pairs a condition with a script code. It is saved as the condition (its index, then its data)
 * followed by the code as an int. The reader constructor reads both back in that order. Script
 * looks the code up in LeScriptContainer on every read.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class LeTrigger {

    private int scriptCode;

    private LeCondition condition;
    

    public LeTrigger() {
        
    }

    public LeTrigger(BinaryReader reader, int version) {
        Debug.Log("LeDrawable. version : " + version);
        // The condition comes first in the stream, so it must be read before the script code.
        this.condition = LeCondition.CreateCondition(reader);
        this.scriptCode = reader.ReadInt32();
    }


    public int ScriptCode {
        get {
            return scriptCode;
        }
        set {
            scriptCode = value;
        }
    }

    public LeCondition Condition {
        get {
            return condition;
        }
        set {
            condition = value;
        }
    }


    public LeScript Script {
        get {
            return LeScriptContainer.Instance[ScriptCode];
        }
    }

    public void InsertTriggerScript(int nextScriptIndex) {

    }

    public void LinkTriggerScript() {

    }
    

    /// <summary>
    /// Needs a non-null condition; a trigger made with the empty constructor must have Condition
    /// set before saving.
    /// </summary>
    public void Save(BinaryWriter writer) {
        condition.Save(writer);
        writer.Write(scriptCode);
    }

    /// <summary>
    /// Emits the minimap or stage-move keyword for those condition types, and nothing for any other
    /// condition.
    /// </summary>
    public string ToString(int depth) {
        StringBuilder sb = new StringBuilder();

        if(condition is LeCameraCondition) {
        } else if(condition is LeMinimapCondition) {
            sb.Append("미니맵");
        } else if(condition is LeStageMoveCondition) {
            sb.Append("장소이동");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Returns depth tab characters, so depth 2 gives "\t\t"; zero or a negative depth gives an
    /// empty string.
    /// </summary>
    protected string GetDepthTab(int depth) {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < depth; ++i) {
            sb.Append('\t');
        }
        return sb.ToString();
    }
}
