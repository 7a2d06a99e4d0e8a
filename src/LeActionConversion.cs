/*
 * Defines a script action that records a replacement pair, a before string and an after string,
 * with LeConversionStringSaveHelper when it runs. From script text the maker needs exactly two
 * outer arguments, before then after. From binary data it reads the two values in that same order,
 * which is the order _Save writes. ToString puts both raw strings on the header line and adds the
 * usual braced body.
 */
using System;
using System.IO;
using System.Text;
public class LeActionConversion : LeAction
{
    private LeValue beforeString;
    private LeValue afterString;

    private static string actionName = "치환";

    #region accessor

    protected override string ActionName
    {
        get { return actionName; }
    }


    #endregion

    /// <summary>
    /// Passes both values' String forms, and the action ends in this same step.
    /// </summary>
    public override ActionState OnAction()
    {
        LeConversionStringSaveHelper.Instance.SetConversionString(beforeString.String, afterString.String);
        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        beforeString.Save(writer);
        afterString.Save(writer);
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
        // The raw strings are written in the same before-then-after order that the parser expects.
        builder.Append(beforeString.RawString);
        builder.Append(' ');
        builder.Append(afterString.RawString);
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
            LeActionConversion conversion = new LeActionConversion();
            conversion.beforeString = new LeValue(reader);
            conversion.afterString = new LeValue(reader);
            return conversion;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionConversion conversion = new LeActionConversion();
            // Exactly two outer arguments are accepted; none, one or three or more throw
            // LeParseError.
            if ( actionStruct.outerArgList.Count == 2 )
            {
                conversion.beforeString = new LeValue(actionStruct.outerArgList[0]);
                conversion.afterString = new LeValue(actionStruct.outerArgList[1]);
            }
            else
            {
                throw new LeParseError("2개의 인자만 필요합니다.");
            }
            return conversion;
        }
    }

    #endregion
}
