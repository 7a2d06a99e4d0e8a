/*
 * Runs a conditional branch. It holds an ordered list of comparison triggers, each pointing to an
 * inner script by its index in LeScriptContainer, plus an optional else script. On the first
 * OnAction after entry, it picks the first trigger whose comparison holds, or the else script if
 * none does. It then forwards each call to that script and returns the script's action state; if
 * nothing is chosen, it returns End. The chosen position is kept in selectedIndex, with -1 meaning
 * else, so SaveState and LoadState can find the same script and pass the rest of the stream to it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

public class LeActionIf : LeAction
{
    private class ActionMaker : LeActionMaker
    {
        public ActionMaker()
        {}

        public override LeAction MakeFromFile(BinaryReader reader)
        {
            // The binary layout is the trigger count, each trigger as written by
            // ComparisonTrigger.Save, then the else script index.
            var action = new LeActionIf();

            //trigger list
            int triggerCount = reader.ReadInt32();
            for (int i = 0; i < triggerCount; ++i)
            {
                ComparisonTrigger trigger = new ComparisonTrigger(reader);
                action.triggerList.Add(trigger);
            }

            //else index
            action.elseScriptIndex = reader.ReadInt32();

            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            var action = new LeActionIf();

            //파싱
            foreach (ArgumentStruct args in actionStruct.innerArgList)
            {
                if (args.tokens != null && args.tokens.Count > 0)
                {
                    string type = args.tokens[0];

                    // Tokens are read as keyword, left value, operator name, right value. The
                    // entry's action list is registered as a new inner script, and its container
                    // index is stored in the trigger.
                    if (type == "만약")
                    {
                        ComparisonTrigger trigger = new ComparisonTrigger();
                        trigger.value1 = new LeValue(args.tokens[1]);
                        trigger.value2 = new LeValue(args.tokens[3]);
                        trigger.calc = LeComparisonOperator.GetCalculator(args.tokens[2]);
                        trigger.targetScriptIndex = indexer.AddInnerScript(args.actionList, needRaw);

                        
                        // Triggers are kept in source order, and that order decides which
                        // condition wins when several hold.
                        action.triggerList.Add(trigger);
                    }
                    else if (type == "아니면")
                    {
                        // An else entry overwrites any earlier one, so only the last else entry is
                        // kept.
                        action.elseScriptIndex = indexer.AddInnerScript(args.actionList, needRaw);
                    }
                }
            }

            return action;
        }

    }

    /// <summary>
    /// One branch condition: an operator delegate, two operands, and the container index of the
    /// script that runs when the condition holds.
    /// </summary>
    private class ComparisonTrigger
    {
        public LeComparisonOperator.Calc calc;
        public LeValue value1;
        public LeValue value2;

        public int targetScriptIndex;

        public ComparisonTrigger()
        {
            
        }

        /// <summary>
        /// Reads in the order Save writes: operator index, value1, value2, target index.
        /// </summary>
        public ComparisonTrigger(BinaryReader reader)
        {
            int calcIndex = reader.ReadInt32();
            calc = LeComparisonOperator.GetCalculator(calcIndex);

            value1 = new LeValue(reader);
            value2 = new LeValue(reader);

            targetScriptIndex = reader.ReadInt32();
        }

        public bool RESULT
        {
            get
            {
                // Each operand is first looked up as a variable name. If such a variable exists,
                // its string value is compared; otherwise the operand text itself is compared. For
                // example, with a variable score holding 5, the operands score and 3 compare "5"
                // with "3".
                string valueStr1 = value1.String;
                string valueStr2 = value2.String;

                LeVariable variable1 = LeSaveManager.Instance.VariableSaveHelper.GetValue(valueStr1);
                LeVariable variable2 = LeSaveManager.Instance.VariableSaveHelper.GetValue(valueStr2);

                if (variable1 != null)
                {
                    valueStr1 = variable1.StringValue;
                }

                if (variable2 != null)
                {
                    valueStr2 = variable2.StringValue;
                }

                bool result = calc(valueStr1, valueStr2);
                return result;
            }
        }

        public void Save(BinaryWriter writer)
        {
            // The operator is stored as an index, not a delegate, and the constructor turns it
            // back into a delegate with GetCalculator.
            int calcIndex = LeComparisonOperator.GetCalculatorIndex(calc);
            writer.Write(calcIndex);
            value1.Save(writer);
            value2.Save(writer);

            writer.Write(targetScriptIndex);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(value1.String);
            sb.Append(' ');
            sb.Append(LeComparisonOperator.GetCalcName(calc));
            sb.Append(' ');
            sb.Append(value2.String);
            return sb.ToString();
        }
    }

    private static string actionName = "비교";

    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }

    private List<ComparisonTrigger> triggerList = new List<ComparisonTrigger>();
    /// <summary>
    /// The branch script chosen for this entry, or null before selection or when nothing matched.
    /// </summary>
    private LeScript selectedScript;

    /// <summary>
    /// -2 means no selection yet, -1 means the else branch, and 0 or more is the matching trigger's
    /// list position.
    /// </summary>
    private int selectedIndex;
    /// <summary>
    /// -1 means there is no else branch.
    /// </summary>
    private int elseScriptIndex = -1;
    private LeScript elseScript
    {
        get
        {
            if (elseScriptIndex != -1)
            {
                return LeScriptContainer.Instance[elseScriptIndex];
            }

            return null;
        }
    }

    private LeScript CurrentScript
    {
        get
        {
            return selectedScript;
        }
        // Calls InitAction on the script each time a non-null script is assigned through this
        // property.
        set
        {
            selectedScript = value;

            if (selectedScript != null)
            {
                selectedScript.InitAction();
            }
        }
    }


    protected override void _Save(BinaryWriter writer)
    {
        int triggerCount = triggerList.Count;
        writer.Write(triggerCount);

        foreach (ComparisonTrigger trigger in triggerList)
        {
            trigger.Save(writer);
        }

        writer.Write(elseScriptIndex);
    }
    
    /// <summary>
    /// Resets the selection so that the next OnAction tests the triggers again.
    /// </summary>
    protected override void _OnEntry()
    {
        CurrentScript = null;
        selectedIndex = -2;
    }

    /// <summary>
    /// The layout is selectedIndex, a flag for whether a script is chosen, then that script's own
    /// state.
    /// </summary>
    public override void SaveState(BinaryWriter writer)
    {
        //트리거중 true인 것의 인덱스 저장
        writer.Write(selectedIndex);

        bool F_EXIST_SCRIPT = CurrentScript != null;
        writer.Write(F_EXIST_SCRIPT);

        //스크립트가 저장되어있으면 스크립트에저장된 액션중 Instant가 아닌 액션의 상태를 저장
        if (F_EXIST_SCRIPT)
        {
            CurrentScript.SaveState(writer);
        }
    }

    public override void LoadState(BinaryReader reader, int version)
    {
        // For version 1, nothing is read from the stream.
        if(version != 1)
        {
            selectedIndex = reader.ReadInt32();

            bool F_EXIST_SCRIPT = true;
            // The presence flag is read only for versions above 4. Older data is read as if a
            // script were present.
            if (version > 4)
            {
                F_EXIST_SCRIPT = reader.ReadBoolean();
            }

            if (F_EXIST_SCRIPT)
            {
                if (selectedIndex == -1)
                {
                    // The field is set directly instead of through CurrentScript, so InitAction
                    // does not run before the script loads its saved state.
                    selectedScript = elseScript;
                }
                else
                {
                    selectedScript = LeScriptContainer.Instance[triggerList[selectedIndex].targetScriptIndex];
                }

                selectedScript.LoadState(reader, version);
            }
        }
    }

    public override ActionState OnAction()
    {
        // Selection happens once per entry, and later calls go straight to the chosen script.
        if (CurrentScript == null)
        {
            // selectedIndex counts the triggers tested, and the break leaves it at the match's
            // position. For example, with three triggers where only the second holds, it ends at
            // 1. With no match it ends equal to the trigger count, then becomes -1 if an else
            // script exists.
            selectedIndex = 0;
            foreach (ComparisonTrigger trigger in triggerList)
            {
                if (trigger.RESULT == true)
                {
                    CurrentScript = LeScriptContainer.Instance[trigger.targetScriptIndex];
                    break;
                }
                ++selectedIndex;
            }

            // With no match and no else, CurrentScript stays null and End is returned, so a later
            // call would test the triggers again.
            if (CurrentScript == null)
            {
                if (elseScript != null)
                {
                    CurrentScript = elseScript;
                    selectedIndex = -1;
                }
            }
        }

        if (CurrentScript != null)
        {
            // Passes the branch script's state straight through as this action's result.
            return CurrentScript.Action();
        }

        return ActionState.End;
    }

    public override string ToString(int depth)
    {
        string tab = GetDepthTab(depth);
        string depthTab = GetDepthTab(depth + 1);

        StringBuilder sb = new StringBuilder();
        sb.Append(tab);
        sb.Append('/');
        sb.Append(actionName);

        sb.AppendLine();
        sb.Append(tab + "{");
        sb.AppendLine();

        sb.Append(depthTab);
        sb.Append("액션번호 ");
        sb.Append(actionCode);
        sb.AppendLine();

        if (IsDeletedAction == true)
        {
            sb.Append(depthTab);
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
                sb.Append(depthTab + "{");
                sb.AppendLine();

                sb.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                sb.AppendLine();

                sb.Append(depthTab + "}");
                sb.AppendLine();
            }
        }

        // Each trigger is printed as its condition line, followed by its target script two levels
        // deeper inside braces.
        foreach (ComparisonTrigger trigger in triggerList)
        {
            sb.Append(depthTab);
            sb.Append("만약 ");
            sb.Append(trigger.ToString());
            sb.AppendLine();

            sb.Append(depthTab + "{");
            sb.AppendLine();

            sb.Append(LeScriptContainer.Instance[trigger.targetScriptIndex].ToString(depth + 2));
            sb.AppendLine();

            sb.Append(depthTab + "}");
            sb.AppendLine();
        }

        // The else block is printed only when an else script index was stored.
        if (elseScriptIndex != -1)
        {
            sb.Append(depthTab);
            sb.Append("아니면 ");

            sb.AppendLine();
            sb.Append(depthTab + "{");
            sb.AppendLine();

            sb.Append(elseScript.ToString(depth + 2));
            sb.AppendLine();

            sb.Append(depthTab + "}");
            sb.AppendLine();
        }

        sb.Append(tab + "}");
        sb.AppendLine();

        return sb.ToString();
    }

    public static void AddMaker()
    {
        makerDict.Add(actionName, new ActionMaker());
    }
}
