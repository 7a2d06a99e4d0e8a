/*
 * Moves a named layer. The maker collects position changes, a duration and an optional easing name
 * with numeric parameters. OnAction applies every change to the layer, builds the easing if one
 * was named, and passes both to the handler's layer-translate animation event before returning
 * WaitEnd. _Save and MakeFromFile share one binary order, and ToString writes the source form back
 * out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class LeActionLayerTranslate : LeAction
{
    private static string actionName = "레이어이동";
    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }

    /// <summary>
    /// 레이어를 좌표이동 시킬 정보들
    /// </summary>
    private List<LayerChange> changeList;

    /// <summary>
    /// The layer name from the first outer argument. Its String is passed to each change and to the
    /// handler.
    /// </summary>
    private LeValue savedName;

    /// <summary>
    /// 레이어 이동중 걸릴 시간
    /// </summary>
    private LeValue duration;

    /// <summary>
    /// The optional easing. When it is null, the handler receives a null interpolator.
    /// interpolatorValue holds the parameters, which are converted to floats at run time.
    /// </summary>
    LeValue interpolatorName;
    LeValue[] interpolatorValue;

    public LeActionLayerTranslate()
        : base()
    {
        changeList = new List<LayerChange>();
    }

    public override ActionState OnAction()
    {
        // Every change is applied before the animation event fires.
        foreach (LayerChange change in changeList)
        {
            change.OnChange(savedName.String);
        }

        // The parameters are read as floats on every run, so the interpolator is rebuilt each time
        // the action plays.
        Interpolator.TimeInterpolator interpolator = null;
        if (interpolatorName != null)
        {
            List<float> interpolatorValueTemp = new List<float>();
            foreach (LeValue value in interpolatorValue)
            {
                interpolatorValueTemp.Add(value.Float);
            }

            interpolator = Interpolator.InterpolatorCreator.Create(interpolatorName.String, interpolatorValueTemp.ToArray());
        }

        // The duration is passed as an int, and the action then waits for the animation to end.
        LEngine.Instance.HANDLER.OnLayerTranslateAnimationEvent(savedName.String, duration.Int, interpolator);

        return ActionState.WaitEnd;
    }

    protected override void _Save(BinaryWriter writer)
    {
        // The easing flag and, when set, the easing name and values follow the changes.
        savedName.Save(writer);

        duration.Save(writer);
        // The change count comes before the changes so that MakeFromFile knows how many to read.
        int changeCount = changeList.Count;
        writer.Write(changeCount);
        foreach (LayerChange change in changeList)
        {
            change.Save(writer);
        }

        writer.Write(interpolatorName != null);
        if (interpolatorName != null)
        {
            interpolatorName.Save(writer);
            writer.Write(interpolatorValue.Length);
            foreach (LeValue value in interpolatorValue)
            {
                value.Save(writer);
            }
        }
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
        sb.Append(savedName.RawString);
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

        sb.Append(depthTab1);
        sb.Append("시간 ");
        sb.Append(duration.RawString);
        sb.AppendLine();

        foreach (LayerPositionChange change in changeList)
        {
            sb.Append(depthTab1);
            sb.Append(change.ToString(depth + 1));
            sb.AppendLine();
        }

        // Printed only when an easing name exists and its String resolves; the parameters follow
        // on the same line.
        if (interpolatorName != null && interpolatorName.String != null)
        {
            sb.Append(depthTab1);
            sb.Append("가속도 ");
            sb.Append(interpolatorName.RawString);
            foreach (LeValue value in interpolatorValue)
            {
                sb.Append(' ');
                sb.Append(value.RawString);
            }
            sb.AppendLine();
        }


        sb.Append(depthTab + "}");
        sb.AppendLine();
        sb.AppendLine();
        return sb.ToString();
    }

    public static void AddMaker()
    {
        makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeActionMaker
    {
        /// <summary>
        /// Reads the fields in _Save's order. Changes come back through LayerChange.CreateChage,
        /// one per counted entry.
        /// </summary>
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionLayerTranslate action = new LeActionLayerTranslate();

            action.savedName = new LeValue(reader);

            action.duration = new LeValue(reader);

            int commandCount = reader.ReadInt32();
            for (int i = 0; i < commandCount; ++i)
            {
                LayerChange change = LayerChange.CreateChage(reader);
                action.changeList.Add(change);
            }

            if (reader.ReadBoolean())
            {
                action.interpolatorName = new LeValue(reader);
                action.interpolatorValue = new LeValue[reader.ReadInt32()];
                for (int i = 0; i < action.interpolatorValue.Length; ++i)
                {
                    action.interpolatorValue[i] = new LeValue(reader);
                }
            }

            return action;
        }

        /// <summary>
        /// '시간' takes one value. '위치' takes an x and a y that form a LayerPositionChange. '가속도'
        /// takes a name, and any further tokens become its parameters. Other tokens are ignored.
        /// For example, '가속도 n 1 2' gives the name n and two values.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct,
            LeScriptCompressor indexer,bool needRaw)
        {
            LeActionLayerTranslate action = new LeActionLayerTranslate();
            if(actionStruct.outerArgList.Count > 0)
            {
                action.savedName = new LeValue(actionStruct.outerArgList[0]);
            }

            foreach (ArgumentStruct item in actionStruct.innerArgList)
            {
                if (item.tokens != null  && item.tokens.Count > 0)
                {
                    string currentToken = item.tokens[0];
                    if (currentToken == "시간")
                    {
                        action.duration = new LeValue(item.tokens[1]);
                    }
                    else if (currentToken == "위치")
                    {
                        LeValue x = new LeValue(item.tokens[1]);
                        LeValue y = new LeValue(item.tokens[2]);
                        LayerPositionChange change = new LayerPositionChange(x, y);
                        action.changeList.Add(change);
                    }
                    else if(currentToken == "가속도")
                    {
                        UnityEngine.Debug.Log("interpolate : " + item.tokens[1]);
                        action.interpolatorName = new LeValue(item.tokens[1]);

                        List<LeValue> interpolatorValueTemp = new List<LeValue>();
                        // With only a name, the parameter array is empty rather than null, so
                        // later loops over it run zero times.
                        if(item.tokens.Count > 2)
                        {
                            int length = item.tokens.Count;
                            for (int i = 2; i < length; ++i)
                            {
                                interpolatorValueTemp.Add(new LeValue(item.tokens[i]));
                            }
                        }

                        action.interpolatorValue = interpolatorValueTemp.ToArray();
                    }
                }
            }
            // A missing "시간" defaults to 0, as for a move.
            if (action.duration == null)
            {
                action.duration = new LeValue("0");
            }

            return action;
        }
    }
}
