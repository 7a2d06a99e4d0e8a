/*
 * Defines a script action that prints one line of text: at run time it resolves its stored value
 * through the conversion-string helper, looks that key up among saved variables, and sends the
 * variable's string to the handler's line event. The maker turns one parsed write statement into
 * several actions: a window clear before the plain form, the write itself, and a click delay after
 * it. The two '+' forms instead disable the click delay returned by LeActionClickDelay.GetLast().
 * The target value is the only saved state; _Save writes it and MakeFromFile reads it back.
 */
using System.Collections.Generic;

public class LeActionWrite : LeAction
{
    private static string NAME_DELAY = "쓰기"; // 딜레이O
    private static string NAME_NO_DELAY1 = "쓰기+"; // 딜레이X
    private static string NAME_NO_DELAY2 = "+쓰기"; // 딜레이X
    /// <summary>
    /// All three names register the same maker, but ToString always prints the first, so the '+'
    /// forms are listed back as the plain name.
    /// </summary>
    private static string[] actionNameList = { NAME_DELAY, NAME_NO_DELAY1, NAME_NO_DELAY2 };
    /* 변수부 */

    private LeValue target;

    /* 액션 함수 */

    public LeActionWrite() { }    //기본생성자

    protected override string ActionName
    {
        get
        {
            return NAME_DELAY;
        }
    }

    public override ActionState OnAction()
    {
        // target.String has already passed through GetConvertableString once; the result is
        // converted again here and replaced only when a conversion exists.
        string targetString = this.target.String;

        string convertableString = LeConversionStringSaveHelper.Instance.GetConvertableString(targetString);

        if (convertableString != null)
        {
            targetString = convertableString;
        }

        LeVariable variable = LeSaveManager.Instance.VariableSaveHelper.GetValue(targetString);
        if (variable == null)
        {
            // A missing variable prints a fixed placeholder line instead of failing.
            LEngine.Instance.HANDLER.OnLineEvent("오리너구리");
        }
        else
        {
            LEngine.Instance.HANDLER.OnLineEvent(variable.StringValue);
        }
        return ActionState.End;
    }

    protected override void _Save(System.IO.BinaryWriter writer)
    {
        target.Save(writer);
    }

    public override string ToString(int depth)
    {
        string depthString = GetDepthTab(depth);
        string saveObjectDepthString = GetDepthTab(depth+1);

        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(depthString);
        stringBuilder.Append('/');

        stringBuilder.Append(actionNameList[0]);

        stringBuilder.Append(' ');
        // RawString is used so the listing shows the argument as written, before any conversion.
        stringBuilder.Append(target.RawString);
        stringBuilder.AppendLine();
        stringBuilder.Append(depthString+"{");
        stringBuilder.AppendLine();
        stringBuilder.Append(saveObjectDepthString);
        stringBuilder.Append("액션번호 ");
        stringBuilder.Append(actionCode);
        stringBuilder.AppendLine();
        if (IsDeletedAction == true)
        {
            stringBuilder.Append(saveObjectDepthString);
            stringBuilder.Append("액션삭제 ");
            stringBuilder.Append(JumpActionCode);
            if (JumpScriptCode != -1)
            {
                stringBuilder.Append(' ');
                stringBuilder.Append(JumpScriptCode);
            }
            stringBuilder.AppendLine();
            if (RecoverScriptCode != -1)
            {
                stringBuilder.Append(saveObjectDepthString + "{");
                stringBuilder.AppendLine();
                stringBuilder.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                stringBuilder.AppendLine();
                stringBuilder.Append(saveObjectDepthString + "}");
                stringBuilder.AppendLine();
            }
        }

        stringBuilder.Append(depthString+"}");
        stringBuilder.AppendLine();

        return stringBuilder.ToString();
    }

    public static void AddMaker()
    {
        foreach (string actionName in actionNameList)
        {
            makerDict.Add(actionName, new ActionMaker());
        }
    }


    private class ActionMaker : LeActionMaker
    {
        public ActionMaker() { }        //기본 생성자

        public override LeAction MakeFromFile(System.IO.BinaryReader reader)
        {
            LeActionWrite instance = new LeActionWrite();
            instance.target = new LeValue(reader);
            return instance;
        }
        public override void MakeFromStruct(ActionStruct actionStruct, List<LeAction> allActionList, LeScriptCompressor indexer)
        {
            string actionName = actionStruct.name;
            // needRaw is passed as false, but _MakeFromRawFile does not read it.
            LeAction mainAction = _MakeFromRawFile(actionStruct, indexer, false);

            // With a plain write, one statement yields [window clear, write, click delay]; with a
            // '+' write it yields [write, click delay], and the delay from GetLast is switched
            // off.
            if (actionName.Equals(LeActionWrite.NAME_DELAY))
            {
                LeActionWindowClear actionWindowClear = LeActionWindowClear.GetDirect();
                allActionList.Add(actionWindowClear);
            }
            else if (actionName.Equals(LeActionWrite.NAME_NO_DELAY1) || actionName.Equals(LeActionWrite.NAME_NO_DELAY2))
            {
                LeActionClickDelay.GetLast().SetEnable(false);
            }

            // Every form, including the '+' forms, ends with a new click delay placed after the
            // write.
            LeActionClickDelay actionClickDelay = LeActionClickDelay.GetDirect();

            allActionList.Add(mainAction);
            allActionList.Add(actionClickDelay);
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionWrite instance = new LeActionWrite();
            // The whole outer argument text is kept unconverted; conversion happens later, on each
            // read through String.
            instance.target = new LeValue(actionStruct.fullOuterArgument.ToString()); // 원본 그대로  
            return instance;
        }
    }
}
