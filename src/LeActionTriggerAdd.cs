/*
 * A script action that registers a trigger under a name. OnAction converts the name through the
 * conversion-string helper, creates an LeTrigger holding this action's inner-script index and
 * condition, and hands it to the trigger save helper. Parsing reads the name from the first outer
 * argument or from an 이름 inner argument, the condition from 조건, and the inner script from 두. The
 * binary form is the name, the index, then the condition, which LeCondition.CreateCondition
 * rebuilds.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

public class LeActionTriggerAdd : LeAction
{
    /// <summary>
    /// The trigger name as written; it is converted only when the action runs.
    /// </summary>
    private LeValue savedName;
    /// <summary>
    /// Set only by a recognised 조건 word. It is one of the camera, minimap or stage-move conditions.
    /// </summary>
    private LeCondition condition;
    /// <summary>
    /// Container index of the 두 script. It stays -1 when 두 is absent or has no actions.
    /// </summary>
    private int index = -1;

    public LeActionTriggerAdd()
        : base()
    {
    }

    private static string actionName = "트리거";
    protected override string ActionName { get { return LeActionTriggerAdd.actionName; } }

    public override ActionState OnAction()
    {
        // The string returned by the conversion helper is the key the trigger is stored under.
        String ConvertedName = LeConversionStringSaveHelper.Instance.GetConvertableString(savedName.String);

        LeTrigger trigger = new LeTrigger();
        // Each run creates a new LeTrigger, and every such trigger shares this action's condition
        // object.
        trigger.ScriptCode = this.index;
        trigger.Condition = this.condition;

        LeTriggerSaveHelper.Instance.AddTrigger(ConvertedName, trigger);

        return ActionState.End;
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

        // Only the three condition kinds below add text. Any other condition, or none, leaves the
        // line with just its keyword.
        strBuilder.Append(secondTab + "조건 ");
        // A camera condition writes its keyword with its offset and radius.
        if(this.condition is LeCameraCondition)
        {
            strBuilder.Append(this.condition.ToString());
        }
        else if(this.condition is LeMinimapCondition)
        {
            strBuilder.Append("미니맵");
        }
        else if(this.condition is LeStageMoveCondition)
        {
            strBuilder.Append("장소이동");
        }
        strBuilder.AppendLine();

        strBuilder.Append(secondTab + "두");
        strBuilder.AppendLine();
        strBuilder.Append(secondTab + "{");
        strBuilder.AppendLine();
        // An index of -1 leaves the block empty.
        if (this.index != -1)
            strBuilder.AppendLine(LeScriptContainer.Instance[this.index].ToString(depth + 2));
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

    /// <summary>
    /// The order is name, index, condition. MakeFromFile reads them in the same order, because C#
    /// evaluates object initializer members from top to bottom.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        savedName.Save(writer);
        writer.Write(index);
        condition.Save(writer);
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            return new LeActionTriggerAdd()
                {
                    savedName = new LeValue(reader),
                    index = reader.ReadInt32(),
                    condition = LeCondition.CreateCondition(reader)
                };
        }
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct
            , LeScriptCompressor indexer, bool needRaw)
        {
            LeActionTriggerAdd action = new LeActionTriggerAdd();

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

                // Inner arguments are read after the outer one, so an 이름 here replaces a name
                // given as an outer argument.
                if (key == "이름")
                {
                    action.savedName = new LeValue(arg.tokens[1]);
                }
                else if (key == "조건")
                {
                    // A condition word matching none of the three cases leaves condition as it
                    // was.
                    string conditionString = arg.tokens[1];
                    // 파싱할 것들
                    if (conditionString == "카메라")
                    {
                        // 카메라 reads tokens 2 to 5: offset x and y, then radius x and y.
                        LeValue offsetX = new LeValue(arg.tokens[2]);
                        LeValue offsetY = new LeValue(arg.tokens[3]);
                        LeValue radiousX = new LeValue(arg.tokens[4]);
                        LeValue radiousY = new LeValue(arg.tokens[5]);

                        action.condition = new LeCameraCondition(offsetX, offsetY, radiousX, radiousY);

                    }
                    else if (conditionString == "미니맵")
                    {
                        action.condition = new LeMinimapCondition();
                    }
                    else if (conditionString == "장소이동")
                    {
                        action.condition = new LeStageMoveCondition();
                    }
                }
                else if (key == "두")
                {
                    int scriptIndex = -1;

                    // An empty 두 adds no script and keeps -1, so ToString prints an empty block.
                    if (arg.actionList.Count == 0)
                    {
                        scriptIndex = -1;
                    }
                    else
                    {
                        scriptIndex = indexer.AddInnerScript(arg.actionList, needRaw);
                    }

                    action.index = scriptIndex;
                }
            }

            return action;
        }
    }
}
