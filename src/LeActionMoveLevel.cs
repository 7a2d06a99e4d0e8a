/*
 * Holds a '층이동' action with one value argument. Parsing accepts exactly one outer argument and
 * throws LeParseError otherwise. The value is written by _Save, read back by MakeFromFile and
 * printed by ToString. At run time _OnEntry does nothing and OnAction returns End at once, so play
 * moves on to the next action.
 */
using System.IO;
using System.Text;

/// <summary>
/// 층이동
/// </summary>
public class LeActionMoveLevel : LeAction
{
    private static string actionName = "층이동";
    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }

    /// <summary>
    /// Kept as a LeValue so that ToString can print its raw source text.
    /// </summary>
    LeValue level;

    protected override void _OnEntry()
    {
    }

    public override ActionState OnAction()
    {
        return ActionState.End;
    }

    /// <summary>
    /// The value is the whole binary body of this action, matching the single read in MakeFromFile.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        level.Save(writer);
    }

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
        sb.Append(actionName);
        sb.Append(' ');
        sb.Append(level.RawString);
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
    
    public static void AddMaker()
    {
        makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionMoveLevel action = new LeActionMoveLevel();
            action.level = new LeValue(reader);
            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, 
            LeScriptCompressor indexer,bool needRaw)
        {
            LeActionMoveLevel action = new LeActionMoveLevel();
            // Both a missing argument and extra arguments raise the same parse error.
            if (actionStruct.outerArgList.Count == 1)
            {
                action.level = new LeValue(actionStruct.outerArgList[0]);
            }
            else
            {
                throw new LeParseError("필요한 인자 수가 많거나 부족합니다.");
            }
            return action;
        }
    }
}
