/*
 * A script action that arms the scene timer. OnAction records the delay and script index in the
 * scene save helper, then asks the engine handler to start a timer whose callback is RemoveTimer.
 * Only the delay and script index are saved and loaded, both as raw Int32 values in that order.
 * When parsed, the nested actions of the 두 argument are compiled into an inner script through the
 * compressor, and the returned index is what SetTimer receives.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

public class LeActionTimer : LeAction
{
    public delegate void TimerCall();

    #region 파서에서 지시한 정보

    private string ID;
    /// <summary>
    /// The timer delay, passed unchanged to both SetTimer and the handler's OnTimer. It comes from
    /// the 시간 argument.
    /// </summary>
    private int miilTime;
    /// <summary>
    /// Index of the inner script built from 두, or -1 when 두 had no actions. ToString uses it to
    /// look up LeScriptContainer.Instance.
    /// </summary>
    private int scriptIndex;

    public LeActionTimer()
        : base()
    {
    }

    private static string actionName = "타이머";
    protected override string ActionName { get { return LeActionTimer.actionName; } }

    #endregion

    protected override void _OnEntry()
    {

    }

    public override ActionState OnAction()
    {
        // The scene helper records the delay and script before the handler is asked to start the
        // timer.
        LeSceneSaveHelper.Instance.SetTimer(this.miilTime, this.scriptIndex);

        // 이를 OS에서는 처리해야 한다
        LEngine.Instance.HANDLER.OnTimer(this.miilTime, RemoveTimer);

        // 실제 딴짓을 하도록 하는 것은 다른 곳에서 해 준다
        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        // Only these two values persist. MakeFromFile reads them back in the same order.
        writer.Write(miilTime);
        writer.Write(scriptIndex);
    }

    /// <summary>
    /// 실제 타이머에서 호출되는 것.
    /// </summary>
    private void RemoveTimer()
    {
        // The handler calls this when the timer elapses. The action keeps no timer state of its
        // own and defers to the scene helper.
        LeSceneSaveHelper.Instance.FireTimer();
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
        // The 시간 and 두 lines come after the shared block, in the order the parser reads them.
        strBuilder.Append(secondTab + "시간 ");
        strBuilder.Append(miilTime);
        strBuilder.AppendLine();
        strBuilder.Append(secondTab + "두 ");
        strBuilder.AppendLine();
        strBuilder.Append(secondTab + "{");
        strBuilder.AppendLine();
        // scriptIndex can be -1 when "두" had no actions; the block is then left empty.
        if (scriptIndex != -1)
        {
            strBuilder.Append(LeScriptContainer.Instance[scriptIndex].ToString(depth + 2));
            strBuilder.AppendLine();
        }
        strBuilder.Append(secondTab + "}");
        strBuilder.AppendLine();
        strBuilder.Append(firstTab + "}");
        strBuilder.AppendLine();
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
            LeActionTimer action = new LeActionTimer();

            action.miilTime = reader.ReadInt32();
            action.scriptIndex = reader.ReadInt32();

            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct
            , LeScriptCompressor indexer, bool needRaw)
        {
            LeActionTimer action = new LeActionTimer();

            if (actionStruct.outerArgList.Count > 0)
            {
                action.ID = actionStruct.outerArgList[0];
            }

            foreach (ArgumentStruct arg in actionStruct.innerArgList)
            {
                if (arg.tokens == null || arg.tokens.Count <= 0)
                {
                    continue;
                }

                string argTitle = arg.tokens[0];

                if (argTitle.Equals("시간"))
                {
                    // Int32.Parse throws FormatException for a non-numeric token and
                    // OverflowException for a value outside the Int32 range, and the exception
                    // propagates out of this maker.
                    action.miilTime = Int32.Parse(arg.tokens[1]);
                }
                else if (argTitle.Equals("두"))
                {
                    int scriptIndex = -1;

                    // An empty 두 block creates no inner script and leaves -1, so ToString prints
                    // an empty block.
                    if (arg.actionList.Count == 0)
                    {
                        scriptIndex = -1;
                    }
                    else
                    {
                        // The returned index is the one ToString later uses with
                        // LeScriptContainer.Instance.
                        scriptIndex = indexer.AddInnerScript(arg.actionList, needRaw);
                    }

                    action.scriptIndex = scriptIndex;
                }

            }
            return action;
        }
    }
}
