/*
 * Defines a script action that asks the engine handler to wait for a given amount and then
 * completes on a later call. It is registered under two names, both served by the same kind of
 * maker, and ToString writes the second name. The delay value is the only field that is saved. The
 * toggle that tracks progress is run-time state, reset on entry.
 */
using System.IO;
using System.Text;

public class LeActionDelay : LeAction
{
    private LeValue delay;
    /// <summary>
    /// False until the first OnAction call after entry; _OnEntry clears it, so each new entry waits
    /// again.
    /// </summary>
    private bool toggle;

    private static string NAME_1 = "대기";
    private static string NAME_2 = "딜레이";

    private static string[] actionNameList = { NAME_1, NAME_2 };

    #region accessor

    protected override string ActionName
    {
        get { return NAME_1; }
    }

    #endregion

    protected override void _OnEntry()
    {
        toggle = false;
    }

    /// <summary>
    /// Works in two calls: the first starts the delay through the handler and returns Wait, and the
    /// next finds toggle set and returns End. The caller must call again after the wait, and
    /// _OnEntry must run before a fresh pass, or the delay is skipped.
    /// </summary>
    public override ActionState OnAction()
    {
        if (toggle)
        {
            return ActionState.End;
        }
        else
        {
            toggle = true;
            // delay.Int is passed on unchanged, in whatever unit the handler uses.
            LEngine.Instance.HANDLER.OnDelayEvent(delay.Int);

            return ActionState.Wait;
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        delay.Save(writer);
    }

    public override string ToString(int depth)
    {
        string headTab = GetDepthTab(depth);
        string innerTab = GetDepthTab(depth + 1);


        StringBuilder builder = new StringBuilder();

        builder.Append(headTab);
        builder.Append('/');
        // Uses index 1, the second name; both names are registered, so either form parses back.
        builder.Append(actionNameList[1]);
        builder.Append(' ');
        builder.Append(delay.RawString);
        builder.AppendLine();
        builder.Append( headTab + "{");
        builder.AppendLine();
        
        builder.Append(innerTab);
        builder.Append("액션번호 ");
        builder.Append(actionCode);
        builder.AppendLine();

        if (IsDeletedAction)
        {
            builder.Append(innerTab);
            builder.Append("액션삭제 ");
            builder.Append(JumpActionCode);
            if (JumpScriptCode != -1)
            {
                builder.Append(' ');
                builder.Append(JumpScriptCode);
            }
            builder.AppendLine();
            if (RecoverScriptCode != -1)
            {
                builder.Append(innerTab + "{");
                builder.AppendLine();
                builder.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                builder.AppendLine();
                builder.Append(innerTab + "}");
                builder.AppendLine();
            }
        }

        builder.Append(headTab + "}");
        builder.AppendLine();

        return builder.ToString();
    }

    public static void AddMaker()
    {
        // Registers a separate maker instance under each name in actionNameList.
        foreach (string actionName in actionNameList)
        {
            LeAction.makerDict.Add(actionName, new ActionMaker());
        }
    }

    #region Maker

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(System.IO.BinaryReader reader)
        {
            LeActionDelay delay = new LeActionDelay();
            delay.delay = new LeValue(reader);

            return delay;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionDelay delay = new LeActionDelay();
            // Exactly one outer argument is required; any other count throws LeParseError.
            if (actionStruct.outerArgList.Count == 1)
            {
                delay.delay = new LeValue(actionStruct.outerArgList[0]);
            }
            else
            {
                throw new LeParseError("필요한 인자 수가 많거나 부족합니다.");
            }

            return delay;
        }
    }
    #endregion
}
