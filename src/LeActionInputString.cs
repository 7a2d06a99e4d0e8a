/*
 * Runs a text-input prompt as a script action. On entry it registers a callback with the engine
 * handler and keeps reporting Wait. When the callback delivers a string, the action stores it as a
 * variable under the configured name and reports WaitEnd. Both the binary and script forms carry
 * only the variable name.
 */
using System.IO;
using System.Text;


public class LeActionInputString: LeAction
{
    LeValue valueName;
    /// <summary>
    /// Wait until the callback fires. It is reset on every entry, so a repeated run waits again.
    /// </summary>
    ActionState state = ActionState.Wait;

    public LeActionInputString() : base() { }

    static string actionName = "입력창";
    protected override string ActionName
    {
        get { return actionName; }
    }

    protected override void _OnEntry()
    {
        state = ActionState.Wait;
        // A fresh delegate bound to this instance is registered on each entry.
        LEngine.Instance.HANDLER.OnInputStringEvent(new InputStringHandler(InputString));
    }

    /// <summary>
    /// Only reports the flag; no work happens here.
    /// </summary>
    public override ActionState OnAction()
    {
        return state;
    }

    /// <summary>
    /// Stores the entered string in the variable helper under valueName's resolved String, then
    /// releases the wait.
    /// </summary>
    void InputString(string str)
    {
        LeSaveManager.Instance.VariableSaveHelper.AddValue(valueName.String, str);
        state = ActionState.WaitEnd;
    }

    /// <summary>
    /// Writes only the variable name; MakeFromFile reads it back the same way.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        this.valueName.Save(writer);
    }

    public override string ToString(int depth)
    {
        string tabStr = GetDepthTab(depth);
        string innerTabStr = GetDepthTab(depth + 1);

        StringBuilder builder = new StringBuilder();
        builder.Append(tabStr);
        builder.Append('/');
        builder.Append(LeActionInputString.actionName);
        builder.Append(' ');
        builder.Append(this.valueName.RawString);
        builder.AppendLine();
        builder.Append(tabStr + "{");
        builder.AppendLine();
        builder.Append(innerTabStr);
        builder.Append("액션번호 ");
        builder.Append(this.actionCode);
        builder.AppendLine();
        if (IsDeletedAction)
        {
            builder.Append(innerTabStr);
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
                builder.Append(innerTabStr + "{");
                builder.AppendLine();
                builder.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                builder.AppendLine();
                builder.Append(innerTabStr + "}");
                builder.AppendLine();
            }
        }
        builder.Append(tabStr + "}");
        builder.AppendLine();
        return builder.ToString();
    }

    public static void AddMaker()
    {
        LeAction.makerDict.Add(
            LeActionInputString.actionName,
            new ActionMaker()
        );
    }

    public delegate void InputStringHandler(string str);

    class ActionMaker: LeAction.LeActionMaker
    {
        public ActionMaker(): base() {}

        public override LeAction MakeFromFile(BinaryReader reader)
        {
            return new LeActionInputString(){
                valueName = new LeValue(reader),
            };
        }

        protected override LeAction _MakeFromRawFile(
            ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw
        ){
            LeActionInputString newAction = new LeActionInputString();

            // Accepts exactly one outer argument, the variable name; zero, two or more throw
            // LeParseError. Inner arguments are not read.
            if (actionStruct.outerArgList.Count == 1)
            {
                newAction.valueName = new LeValue(actionStruct.outerArgList[0]);
            }
            else
            {
                throw new LeParseError("필요한 인자 수가 많거나 부족합니다.");
            }

            return newAction;
        }
    }
}
