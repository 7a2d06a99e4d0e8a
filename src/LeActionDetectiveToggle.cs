/*
 * Stores one boolean and, when the action runs, writes it into the scene save helper's
 * IsShowDetectiveNote flag and passes it to the engine handler's detective-note toggle event. The
 * nested maker builds the action in one of two ways. From compiled binary it does a single
 * ReadBoolean that matches the single Write in _Save. From raw script text it parses the first
 * outer argument with LeActionUtility.ParseBoolString. AddMaker registers that maker under the
 * action name, and ToString renders the action back into the indented script-text form.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class LeActionDetectiveToggle : LeAction
{
    private class ActionMaker : LeActionMaker
    {
        public ActionMaker()
        {}

        /// <summary>
        /// Reads exactly the one bool that _Save writes, so the binary layout of the two methods
        /// must stay in step.
        /// </summary>
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            var action = new LeActionDetectiveToggle()
            {
                toggle = reader.ReadBoolean()
            };

            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            var action = new LeActionDetectiveToggle();
            // Only the first outer argument is read and any further ones are ignored. An empty
            // argument list throws LeParseError.
            if (actionStruct.outerArgList.Count > 0)
            {
                string arg = actionStruct.outerArgList[0];
                LeBool result = LeActionUtility.ParseBoolString(arg);

                switch (result)
                {
                    case LeBool.True:
                        action.toggle = true;
                        break;
                    case LeBool.False:
                        action.toggle = false;
                        break;
                    // Text that ParseBoolString classifies as Other aborts parsing, and the error
                    // message includes the rejected argument.
                    case LeBool.Other:
                        throw new LeParseError("파싱이 불가능한 문자입니다. 필요 값 : Boolean, 들어온 값 : " + arg);
                }
            }
            else
            {
                throw new LeParseError("인자가 아무 것도 들어오지 않았습니다.");
            }
            return action;
        }

    }

    private static string actionName = "탐정수첩";

    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }

    /// <summary>
    /// Defaults to true until a maker assigns it.
    /// </summary>
    private bool toggle = true;

    /// <summary>
    /// Returns ActionState.End right after setting the flag and raising the event, so this action
    /// never reports a waiting state.
    /// </summary>
    public override ActionState OnAction()
    {
        LeSceneSaveHelper.Instance.IsShowDetectiveNote = toggle;
        LEngine.Instance.HANDLER.OnDetectiveNoteToggleEvent(toggle);
        return ActionState.End;
    }


    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(toggle);
    }

    public override string ToString(int depth)
    {
        string tab = GetDepthTab(depth);
        string depthTab = GetDepthTab(depth + 1);

        StringBuilder sb = new StringBuilder();
        sb.Append(tab);
        sb.Append('/');
        sb.Append(actionName);
        sb.Append(' ');

        // The boolean is written as one of two fixed tokens, not as True/False text.
        if(toggle)
        {
            sb.Append("ㅇㅇ");
        }
        else
        {
            sb.Append("ㄴㄴ");
        }

        sb.AppendLine();
        sb.Append(tab + "{");
        sb.AppendLine();

        sb.Append(depthTab);
        sb.Append("액션번호 ");
        sb.Append(actionCode);
        sb.AppendLine();

        // For a deleted action, prints the jump action code, then the jump script code only when
        // it is not -1. A recover script, present when RecoverScriptCode is not -1, is printed two
        // levels deeper inside its own braces.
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

        sb.Append(tab + "}");
        sb.AppendLine();
        
        return sb.ToString();
    }

    /// <summary>
    /// Registers one shared maker instance keyed by actionName.
    /// </summary>
    public static void AddMaker()
    {
        makerDict.Add(actionName, new ActionMaker());
    }
}
