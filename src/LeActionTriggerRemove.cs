/*
 * A script action that removes the trigger registered under a name, the counterpart of
 * LeActionTriggerAdd. Both actions pass their name through the conversion-string helper before
 * using the trigger save helper, so the same script name reaches the same key. Only the name value
 * is saved and read back, and parsing takes it from the first outer argument.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

public class LeActionTriggerRemove : LeAction
{
    /// <summary>
    /// The trigger name as written; it is converted when the action runs, not when it is parsed.
    /// </summary>
    private LeValue savedName;

    public LeActionTriggerRemove()
        : base()
    {
    }

    #region 파서에서 지시한 정보
    private static string actionName = "트리거삭제";
    protected override string ActionName { get { return LeActionTriggerRemove.actionName; } }


    #endregion

    public override ActionState OnAction()
    {
        // Converted the same way as in LeActionTriggerAdd, so a removal uses the key an earlier
        // add used.
        String ConvertedName = LeConversionStringSaveHelper.Instance.GetConvertableString(savedName.String);

        // No existence check is made here; what happens for an unknown key is up to the save
        // helper.
        LeTriggerSaveHelper.Instance.RemoveTrigger(ConvertedName);

        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        // The name is the whole payload, and MakeFromFile reads one value back.
        savedName.Save(writer);
    }

    public override string ToString(int depth)
    {
        string firstTab = GetDepthTab(depth);
        string secondTab = GetDepthTab(depth + 1);

        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append(firstTab);
        strBuilder.Append('/');
        strBuilder.Append(actionName);
        strBuilder.Append(' ');
        // The name goes on the header line, matching the outer argument the parser reads.
        strBuilder.Append(savedName.RawString);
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
            return new LeActionTriggerRemove()
                {
                    savedName = new LeValue(reader)
                };
        }
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct
            , LeScriptCompressor indexer, bool needRaw)
        {
            LeActionTriggerRemove action = new LeActionTriggerRemove();

            // Inner arguments are not read, so this action cannot take its name from 이름 the way
            // LeActionTriggerAdd can.
            if (actionStruct.outerArgList.Count > 0)
            {
                action.savedName = new LeValue(actionStruct.outerArgList[0]);
            }

            return action;
        }
    }
}
