/*
 * A script action that moves a named drawable. OnAction resolves the name through the
 * conversion-string helper, writes the target x and y into the drawable's position, and builds an
 * optional time interpolator. It then raises the handler's translate animation event with the
 * duration and returns WaitEnd. Parsing takes the name from the first outer argument and reads the
 * 시간, 위치 and 가속도 inner arguments. The duration defaults to "0", while the name, x and y are
 * required. _Save and MakeFromFile share one layout: name, x, y, duration, a presence flag, then
 * the interpolator name, count and values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

public class LeActionTranslate : LeAction
{
    #region 파서에서 지시한 정보

    /// <summary>
    /// The name as written in the script; a conversion string may replace it at run time.
    /// </summary>
    private LeValue savedName;
    private LeValue duration;
    private LeValue x,y;

    /// <summary>
    /// Null when no 가속도 argument was given. interpolatorValue is set only together with it.
    /// </summary>
    private LeValue interpolatorName;
    private LeValue[] interpolatorValue;

    public LeActionTranslate()
        : base()
    {
    }

    private static string actionName = "이동";
    protected override string ActionName { get { return LeActionTranslate.actionName; } }

    #endregion


    public override ActionState OnAction()
    {
        string ConvertedName = savedName.String;
        string conversion = LeConversionStringSaveHelper.Instance.GetConvertableString(ConvertedName);
        // A null result means no conversion exists, so the name is used as written.
        if (conversion != null)
        {
            ConvertedName = conversion;
        }

        LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(ConvertedName);

        // The end coordinates are stored on the drawable before the event is raised, so its
        // position already holds the destination when the handler receives the event.
        drawable.position.pos.x = x.Float;
        drawable.position.pos.y = y.Float;

        Interpolator.TimeInterpolator interpolator = null;
        if (this.interpolatorName != null)
        {
            List<float> vlist = new List<float>();
            
            // Each parameter after the interpolator name becomes a float and is passed in order to
            // InterpolatorCreator.Create.
            foreach (LeValue inValue in this.interpolatorValue)
            {
                vlist.Add(inValue.Float);
            }

            interpolator = Interpolator.InterpolatorCreator.Create(this.interpolatorName.String, vlist.ToArray());
        }

        // The handler receives the converted name, the duration as an int, and the interpolator.
        // The interpolator stays null when no 가속도 was given.
        LEngine.Instance.HANDLER.OnTranslateAnimationEvent(ConvertedName, this.duration.Int, interpolator);
        return ActionState.WaitEnd;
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

        strBuilder.Append(secondTab);
        strBuilder.Append("시간 ");
        strBuilder.Append(duration.RawString);
        strBuilder.AppendLine();

        strBuilder.Append(secondTab);
        strBuilder.Append("위치 ");
        strBuilder.Append(x.RawString);
        strBuilder.Append(' ');
        strBuilder.Append(y.RawString);
        strBuilder.AppendLine();

        // The RawString test matches _Save's presence test, so the line is printed exactly when
        // the interpolator is saved.
        if (this.interpolatorName != null && this.interpolatorName.RawString != null)
        {
            strBuilder.Append(secondTab);
            strBuilder.Append("가속도 ");
            strBuilder.Append(this.interpolatorName.RawString);

            // Parameters follow the interpolator name, separated by spaces, the same way the
            // parser splits them from tokens 2 onward.
            foreach (LeValue inValue in this.interpolatorValue)
            {
                strBuilder.Append(' ');
                strBuilder.Append(inValue.RawString);
            }

            strBuilder.AppendLine();
        }

        strBuilder.Append(firstTab + "}");
        strBuilder.AppendLine();

        return strBuilder.ToString();
    }

    public static void AddMaker()
    {
        LeAction.makerDict.Add(actionName, new ActionMaker());
    }

    protected override void _Save(BinaryWriter writer)
    {
        savedName.Save(writer);
        x.Save(writer);
        y.Save(writer);
        duration.Save(writer);

        // When this is false, only the flag is written, and MakeFromFile leaves both interpolator
        // fields null.
        bool exsist = this.interpolatorName != null && this.interpolatorName.RawString != null;
        writer.Write(exsist);
        if (exsist)
        {
            this.interpolatorName.Save(writer);
            int count = this.interpolatorValue.Length;
            writer.Write(count);

            foreach (LeValue inValue in this.interpolatorValue)
            {
                inValue.Save(writer);
            }
        }
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionTranslate action = new LeActionTranslate();

            // The read order must mirror _Save: name, x, y, duration, then the flag.
            action.savedName = new LeValue(reader);
            action.x = new LeValue(reader);
            action.y = new LeValue(reader);
            action.duration = new LeValue(reader);

            bool exsist = reader.ReadBoolean();
            if (exsist)
            {
                action.interpolatorName = new LeValue(reader);

                int count = reader.ReadInt32();
                action.interpolatorValue = new LeValue[count];
                for (int i = 0; i < count; ++i)
                {
                    action.interpolatorValue[i] = new LeValue(reader);
                }
            }

            return action;
        }

       protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer
           , bool needRaw)
        {
            LeActionTranslate action = new LeActionTranslate();

            if (actionStruct.outerArgList.Count > 0)
            {
                action.savedName = new LeValue(actionStruct.outerArgList[0]);

            }

            foreach (ArgumentStruct arg in actionStruct.innerArgList)
            {
                if (arg.tokens == null || arg.tokens.Count == 0)
                {
                    continue;
                }

                string key = arg.tokens[0];

                if (key == "시간")
                {
                    action.duration = new LeValue(arg.tokens[1]);
                }
                else if (key == "위치")
                {
                    action.x = new LeValue(arg.tokens[1]);
                    action.y = new LeValue(arg.tokens[2]);
                }
                else if (key == "가속도")
                {
                    action.interpolatorName = new LeValue(arg.tokens[1]);
                    
                    List<LeValue> vlist = new List<LeValue>();

                    // Tokens from index 2 onward are the parameters. For the tokens 가속도, name,
                    // 0.5, 1 the list holds 0.5 and 1. With only a name, the list is empty rather
                    // than null.
                    if (arg.tokens.Count > 2)
                    {
                        for (int i = 2, count = arg.tokens.Count; i < count; ++i)
                        {
                            LeValue value = new LeValue(arg.tokens[i]);
                            vlist.Add(value);
                        }
                    }

                    action.interpolatorValue = vlist.ToArray();
                }
            }

            // A missing 시간 becomes "0", so duration is never null after parsing.
            if (action.duration == null)
            {
                action.duration = new LeValue("0");
            }

            // This check runs after every inner argument has been read, so 위치 and the outer name
            // can come in any order.
            if (action.x == null || action.y == null || action.savedName == null)
            {
                throw new LeParseError("이동은 대상 이름, X, Y값이 모두 있어야 합니다.");
            }

            return action;
        }
    }
}
