/*
 * A script action that passes a single boolean to the engine handler's text visibility event,
 * controlling the dialogue text window. The value comes from the first outer argument through
 * LeActionUtility.ParseBoolString and is saved as one bool. ToString prints it back as ㅇㅇ or ㄴㄴ,
 * both of which the parser accepts.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

public class LeActionToggleTextWindow : LeAction
{

    /// <summary>
    /// The value passed to OnTextVisibilityEvent. It is set only by the parser or by MakeFromFile.
    /// </summary>
    private bool toggle;

    public LeActionToggleTextWindow()
        : base()
    {
    }

    #region 파서에서 지시한 정보

    private static string actionName = "대사토글";
    protected override string ActionName { get { return LeActionToggleTextWindow.actionName; } }

    #endregion

    public override ActionState OnAction()
    {
        LEngine.Instance.HANDLER.OnTextVisibilityEvent(toggle);
        // Returns WaitEnd rather than End, so the action is not treated as finished the moment the
        // event is raised.
        return ActionState.WaitEnd;
    }

    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(toggle);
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
        // Prints forms that appear in the utility's true and false lists, so the text parses back
        // to the same value.
        if (toggle)
        {
            strBuilder.Append("ㅇㅇ");
        }
        else
        {
            strBuilder.Append("ㄴㄴ");
        }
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
        /// <summary>
        /// Reads exactly one bool, the counterpart of _Save.
        /// </summary>
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            return new LeActionToggleTextWindow()
            {
                toggle = reader.ReadBoolean()
            };
        }
        
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct
            , LeScriptCompressor indexer, bool needRaw)
        {

            LeActionToggleTextWindow action = new LeActionToggleTextWindow();

            // Only the first outer argument is used; any extra ones are ignored.
            if (actionStruct.outerArgList.Count > 0)
            {
                string boolString = actionStruct.outerArgList[0];

                LeBool boolValue = LeActionUtility.ParseBoolString(boolString);

                switch (boolValue)
                {
                    case LeBool.True:
                        action.toggle = true;
                        break;
                    case LeBool.False:
                        action.toggle = false;
                        break;
                    case LeBool.Other:
                        // Any string in neither list fails here with the given text in the
                        // message. For example, "true" or "1" ends up in this case.
                        throw new LeParseError("파싱이 불가능한 문자입니다. 필요 값 : Boolean, 들어온 값 : " + boolString);
                }
            }
            else
            {
                // The argument is required. Unlike LeActionTargetOn, there is no default when it
                // is missing.
                throw new LeParseError("인자가 아무 것도 들어오지 않았습니다.");
            }

            return action;
        }
    }

}
