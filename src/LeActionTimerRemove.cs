/*
 * A script action with no arguments that asks the scene save helper to remove its timer and then
 * returns End. It carries no data, so _Save writes nothing. Both maker paths return a fresh
 * instance without reading from the stream or the parsed arguments.
 */
using System.Linq;
using System.Text;
using System.IO;

public class LeActionTimerRemove : LeAction
{
    #region 파서에서 지시한 정보

    public LeActionTimerRemove()
        : base()
    {
    }

    private static string actionName = "타이머삭제";
    protected override string ActionName { get { return LeActionTimerRemove.actionName; } }

    #endregion

    protected override void _OnEntry()
    {

    }

    public override ActionState OnAction()
    {
        // This acts on the scene helper's timer state, the same state LeActionTimer sets through
        // SetTimer. No name or index selects which timer.
        LeSceneSaveHelper.Instance.RemoveTimer();

        return ActionState.End;
    }

    /// <summary>
    /// Left empty to match MakeFromFile, which reads nothing. Any field written here would need a
    /// matching read there.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {

    }

    public override string ToString(int depth)
    {
        string firstTab = GetDepthTab(depth);
        string secondTab = GetDepthTab(depth + 1);

        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append(firstTab);
        strBuilder.Append('/');
        strBuilder.Append(actionName);
        strBuilder.AppendLine();
        strBuilder.Append(firstTab + "{");
        strBuilder.AppendLine();
        strBuilder.Append(secondTab);
        strBuilder.Append("액션번호 ");
        strBuilder.Append(actionCode);
        strBuilder.AppendLine();

        if (IsDeletedAction)
        {
            strBuilder.Append(secondTab);
            strBuilder.Append("액션삭제 ");
            strBuilder.Append(JumpActionCode);
            if (JumpScriptCode != -1)
            {
                strBuilder.Append(' ');
                strBuilder.Append(JumpScriptCode);
            }
            strBuilder.AppendLine();

            //RecoverScriptCode
            if (RecoverScriptCode != -1)
            {
                strBuilder.Append(secondTab + "{");
                strBuilder.AppendLine();
                strBuilder.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                strBuilder.AppendLine();
                strBuilder.Append(secondTab + "}");
                strBuilder.AppendLine();
            }
        }
        // Only the shared header block is printed, because there are no arguments.
        strBuilder.Append(firstTab + "}");
        strBuilder.AppendLine();

        return strBuilder.ToString();
    }

    public static void AddMaker()
    {
        LeAction.makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionTimerRemove action = new LeActionTimerRemove();

            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct
            , LeScriptCompressor indexer, bool needRaw)
        {
            // Outer and inner arguments are both ignored.
            LeActionTimerRemove action = new LeActionTimerRemove();

            
            return action;
        }
    }
}
