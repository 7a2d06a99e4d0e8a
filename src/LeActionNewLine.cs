/*
 * Implements the line-break action, which records a text line into the scene save and forwards it
 * to the engine handler. Three keywords map to the same kind of maker. When an action is built
 * from a parsed struct, each new-line action is followed in the action list by a click-delay
 * action, and the two no-delay keywords disable a click delay first. Binary loading reads back the
 * single string that _Save writes. ToString always prints the first keyword, whichever keyword the
 * source used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

public class LeActionNewLine : LeAction
{
    private static string NAME_DELAY = ">";
    private static string NAME_NO_DELAY1 = ">+";
    private static string NAME_NO_DELAY2 = "+>";
    private static string[] actionNameList = new string[] { NAME_DELAY, NAME_NO_DELAY1, NAME_NO_DELAY2 };

    public static void AddMaker()
    {
        foreach (string name in actionNameList)
        {
            // Each keyword gets its own maker instance, but all of them build the same action
            // type.
            LeActionNewLine.makerDict.Add(name, new ActionMaker());
        }
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionNewLine action = new LeActionNewLine();
            action.line = reader.ReadString();

            return action;
        }

        /// <summary>
        /// Overrides the struct path so that one source action expands into two list entries, the
        /// new-line action and a click delay. Passing false for needRaw has no effect, because
        /// _MakeFromRawFile does not read it.
        /// </summary>
        public override void MakeFromStruct(ActionStruct actionStruct, List<LeAction> allActionList, LeScriptCompressor indexer)
        {
            string key = actionStruct.name;
            LeAction action = _MakeFromRawFile(actionStruct, indexer, false);

            if (key.Equals(NAME_DELAY))
            {
                //디폴트값은 지연함...
            }
            else if (key.Equals(NAME_NO_DELAY1) || key.Equals(NAME_NO_DELAY2))
            {
                // GetLast is called before GetDirect below, so the delay disabled here is obtained
                // before this action's own delay is created.
                LeActionClickDelay.GetLast().SetEnable(false);
            }

            LeActionClickDelay delay = LeActionClickDelay.GetDirect();

            // The line action is added first and its delay second, so the delay follows the line
            // in script order.
            allActionList.Add(action);
            allActionList.Add(delay);
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionNewLine action = new LeActionNewLine();
            // With no outer arguments, line is set to an empty string, so _Save always writes a
            // valid string.
            if (actionStruct.outerArgList.Count > 0)
            {
                // The whole outer argument text is kept as one string rather than taking a single
                // entry of outerArgList.
                action.line = actionStruct.fullOuterArgument.ToString();
            }
            else
            {
                action.line = string.Empty;
            }

            return action;
        }
    }

    private string line;

    protected override string ActionName
    {
        get
        {
            // Every instance reports the plain delay keyword, whichever of the three keywords it
            // was parsed from.
            return NAME_DELAY;
        }
    }

    public override ActionState OnAction()
    {
        // The scene save is updated before the handler event fires; End lets the script move to
        // the next action at once.
        LeSaveManager.Instance.SceneSaveHelper.AppendNewLine(line);
        LEngine.Instance.HANDLER.OnNewLineEvent(line);

        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(line);
    }

    public override string ToString(int depth)
    {
        string tab = GetDepthTab(depth);
        string inTab = GetDepthTab(depth + 1);

        StringBuilder builder = new StringBuilder();
        builder.Append(tab);
        builder.Append('/');
        builder.Append(actionNameList[0]);
        builder.Append(' ');
        builder.Append(line);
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
        builder.Append(tab + "}");
        builder.AppendLine();
        return builder.ToString();
    }
}
