/*
 * Shows one line of dialogue. OnAction appends it to the scene save text, sends it to the handler
 * and ends at once. The maker is registered under both names and places the line among the
 * script's other actions, with a window clear and click delays around it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class LeActionLine : LeAction
{
    private static string NAME_DELAY = "대사";
    private static string NAME_NO_DELAY = "+";

    /// <summary>
    /// 액션
    /// </summary>
    /// <returns></returns>
    public override ActionState OnAction()
    {
        LeSaveManager.Instance.SceneSaveHelper.AppendLine(line);
        LEngine.Instance.HANDLER.OnLineEvent(line);
        return ActionState.End;
    }

    /// <summary>
    /// Both names register this maker, but ActionName and ToString use only the first, so a '+'
    /// line prints in '대사' form.
    /// </summary>
    private static string[] actionNameList = { NAME_DELAY, NAME_NO_DELAY };
    protected override string ActionName
    {
        get
        {
            return NAME_DELAY;
        }
    }

    private string line;
    
    /// <summary>
    /// 액션을 문자열로 만든다.
    /// </summary>
    /// <returns>액션을 담은 문자열</returns>
    public override string ToString(int depth)
    {
        string depthTab = GetDepthTab(depth);
        string depthTab1 = GetDepthTab(depth + 1);

        StringBuilder sb = new StringBuilder();
        sb.Append(depthTab);
        sb.Append('/');
        sb.Append(actionNameList[0]);
        sb.Append(' ');
        sb.Append(line);
        sb.AppendLine();
        sb.Append(depthTab + "{");
        sb.AppendLine();
        sb.Append(depthTab1);
        sb.Append("액션번호 ");
        sb.Append(actionCode);
        sb.AppendLine();
        if (IsDeletedAction)
        {
            sb.Append(depthTab1);
            sb.Append("액션삭제 ");
            sb.Append(JumpActionCode);
            if (JumpScriptCode != -1)
            {
                sb.Append(' ');
                sb.Append(JumpScriptCode);
            }
            sb.AppendLine();
            if (RecoverScriptCode != -1)
            {
                sb.Append(depthTab1 + "{");
                sb.AppendLine();
                sb.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                sb.AppendLine();
                sb.Append(depthTab1 + "}");
                sb.AppendLine();
            }
        }
        sb.Append(depthTab + "}");
        sb.AppendLine();
        return sb.ToString();
    }

    /// <summary>
    /// Only the text is written, and MakeFromFile reads it back as the whole action.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(line);
    }

    public static void AddMaker()
    {
        foreach (string item in actionNameList)
        {
            makerDict.Add(item, new ActionMaker());
        }
    }

    private class ActionMaker : LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionLine action = new LeActionLine();

            action.line = reader.ReadString();

            return action;
        }

        /// <summary>
        /// '대사' appends a window clear, the line and a click delay, in that order. '+' first turns
        /// off the click delay returned by LeActionClickDelay.GetLast, then appends the line and
        /// its own delay without a clear. Any other key adds nothing.
        /// </summary>
        public override void MakeFromStruct(ActionStruct actionStruct, List<LeAction> allActionList,
            LeScriptCompressor indexer)
        {
            string key = actionStruct.name;
            LeAction rawAction = _MakeFromRawFile(actionStruct, indexer, false);
            if (key.Equals(NAME_DELAY))
            {
                LeActionClickDelay delay = LeActionClickDelay.GetDirect();
                LeActionWindowClear cls = LeActionWindowClear.GetDirect();
                allActionList.Add(cls);
                allActionList.Add(rawAction);
                allActionList.Add(delay);
            }
            else if (key.Equals(NAME_NO_DELAY))
            {
                LeActionClickDelay.GetLast().SetEnable(false);

                LeActionClickDelay delay = LeActionClickDelay.GetDirect();
                allActionList.Add(rawAction);
                allActionList.Add(delay);
            }
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer,
            bool needRaw)
        {
            LeActionLine action = new LeActionLine();
            // The whole outer argument, not only its first token, becomes the text.
            action.line = actionStruct.fullOuterArgument.ToString();
            return action;
        }
    }
}
