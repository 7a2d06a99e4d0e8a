/*
 * Defines a script action that adds a signed amount to the variable a named detective point
 * targets, then notifies the handler with the point's id. OnAction looks up the point, reads its
 * target variable's integer value, adds delta, and stores the sum back as text. Script text gives
 * the delta first and the id second, and ToString writes them in that order. Binary data and _Save
 * store the id first.
 */
using System;
using System.IO;
using System.Text;

public class LeActionDetectivePointChange : LeAction
{
    private LeValue id;
    private LeValue delta;

    private static string actionName = "포인트증감";

    #region accessor

    protected override string ActionName
    {
        get { return actionName; }
    }

    #endregion

    public override ActionState OnAction()
    {
        string strID = id.String;
        DetectivePoint point = LeSaveManager.Instance.DetectivePointSaveHelper.GetDetectivePoint(strID);

        // The point's targetVariable names the variable, and a missing variable stops the action
        // with LeRunTimeError.
        LeVariable vari = LeSaveManager.Instance.VariableSaveHelper.GetValue(point.targetVariable);

        if (vari == null)
        {
            throw new LeRunTimeError("해당 변수를 찾을 수 없습니다. 변수 이름 : " + point.targetVariable);
        }

        int value = vari.IntValue;
        // Example: a variable holding 5 with a delta of -2 gives 3, which is passed on as the text
        // "3".
        int newValue = value + this.delta.Int;

        // AddValue receives the full new total as text, not the delta.
        LeSaveManager.Instance.VariableSaveHelper.AddValue(point.targetVariable, newValue.ToString());

        LEngine.Instance.HANDLER.OnDetectivePointChangeEvent(strID);

        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        id.Save(writer);
        delta.Save(writer);
    }

    public override string ToString(int depth)
    {
        string headTab = GetDepthTab(depth);
        string innerTab = GetDepthTab(depth + 1);


        StringBuilder builder = new StringBuilder();

        builder.Append(headTab);
        builder.Append('/');
        builder.Append(actionName);
        builder.Append(' ');
        builder.Append(delta.RawString);
        builder.Append(' ');
        builder.Append(id.RawString);
        builder.AppendLine();
        builder.Append(headTab + "{");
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
        LeAction.makerDict.Add(actionName, new ActionMaker());
    }

    #region Maker

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(System.IO.BinaryReader reader)
        {
            LeActionDetectivePointChange action = new LeActionDetectivePointChange();
            action.id = new LeValue(reader);
            action.delta = new LeValue(reader);
            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionDetectivePointChange action = new LeActionDetectivePointChange();

            // Outer arguments are read by position with no count check, delta at 0 and id at 1, so
            // fewer than two throws on indexing.
            action.delta = new LeValue(actionStruct.outerArgList[0]);
            action.id = new LeValue(actionStruct.outerArgList[1]);
            return action;
        }
    }

    #endregion
}
