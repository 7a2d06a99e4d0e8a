/*
 * Defines an action that runs one nested script in a single call and brackets that call with
 * multi-action events. When compiled from raw source, the maker takes the inner action list of the
 * argument keyed by LeScriptCompiler.KEY_GROUP_ACTION_ARG and registers it with the compressor. It
 * keeps only the script index that the compressor returns, and binary loading and _Save use that
 * same single Int32. At run time the index is resolved through LeScriptContainer, the handler is
 * told the group starts, the script's ActionBust runs, the handler is told the group ends, and the
 * action reports WaitEnd.
 */
using System.Text;
using System.IO;

public class LeActionMulti : LeAction
{
    private static string actionName = "다중그룹";

    public static void AddMaker()
    {
        LeActionMulti.makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionMulti action = new LeActionMulti();
            // Reads the single Int32 that _Save writes; the binary record for this action holds
            // nothing else.
            action.scriptIndex = reader.ReadInt32();
            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionMulti action = new LeActionMulti();
            foreach (ArgumentStruct argument in actionStruct.innerArgList)
            {
                if (argument.tokens != null && argument.tokens.Count > 0)
                {
                    string key = argument.tokens[0];
                    if (key == LeScriptCompiler.KEY_GROUP_ACTION_ARG)
                    {
                        // If several arguments carry the group key, each one is added as an inner
                        // script and the last index wins; with none, scriptIndex stays at its
                        // default of 0.
                        action.scriptIndex = indexer.AddInnerScript(argument.actionList, needRaw);
                    }
                }
            }
            return action;
        }
    }

    private int scriptIndex;

    private LeScript Script
    {
        get
        {
            // The index is resolved on every access, so it must already be present in the
            // container whenever OnAction or ToString runs.
            return LeScriptContainer.Instance[scriptIndex];
        }
    }

    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }


    protected override void _OnEntry()
    {
    }

    public override ActionState OnAction()
    {
        // The true and false calls bracket ActionBust so the handler can treat events raised
        // inside the inner script as part of the group; moving either call breaks the bracketing.
        LEngine.Instance.HANDLER.OnMultiActionEvent(true);
        this.Script.ActionBust();
        LEngine.Instance.HANDLER.OnMultiActionEvent(false);
        return ActionState.WaitEnd;
    }

    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(scriptIndex);
    }

    public override string ToString(int depth)
    {
        string tab = GetDepthTab(depth);
        string inTab = GetDepthTab(depth + 1);

        StringBuilder builder = new StringBuilder();
        builder.Append(tab);
        builder.Append('/');
        // The header uses a fixed literal rather than actionName, so the text form does not match
        // the keyword the maker is registered under.
        builder.Append("RAW다중그룹");
        builder.AppendLine();
        builder.Append(tab + "{");
        builder.AppendLine();
        builder.Append(inTab);
        builder.Append("액션번호 ");
        builder.Append(actionCode);
        builder.AppendLine();
        if (IsDeletedAction)
        {
            builder.Append(inTab);
            builder.Append("액션삭제 ");
            builder.Append(JumpActionCode);
            if (this.JumpScriptCode != -1)
            {
                builder.Append(' ');
                builder.Append(this.JumpScriptCode);
            }
            builder.AppendLine();
            if (this.RecoverScriptCode != -1)
            {
                builder.Append(inTab + "{");
                builder.AppendLine();
                builder.Append(LeScriptContainer.Instance[this.RecoverScriptCode].ToString(depth + 2));
                builder.AppendLine();
                builder.Append(inTab + "}");
                builder.AppendLine();
            }
        }
        builder.Append(inTab);
        builder.Append(LeScriptCompiler.KEY_GROUP_ACTION_ARG);
        builder.AppendLine();
        builder.Append(inTab + "{");
        builder.AppendLine();
        builder.Append(this.Script.ToString(depth + 2));
        builder.Append(inTab + "}");
        builder.AppendLine();
        builder.Append(tab + "}");
        builder.AppendLine();
        return builder.ToString();
    }
}
