/*
 * Defines a script action that sets the scene's talk mode to a stored boolean and passes the same
 * value to the engine handler. The maker reads the flag as a single boolean from binary data,
 * matching _Save. From script text it parses the first outer argument with
 * LeActionUtility.ParseBoolString and rejects a missing or unparseable argument with LeParseError.
 */
using System;
using System.IO;
using System.Text;
public class LeActionCommunication : LeAction
{
    private bool toggle;


    private static string actionName = "대화";

    #region accessor

    protected override string ActionName
    {
        get { return actionName; }
    }

    #endregion

    /// <summary>
    /// The save helper is updated before the handler is notified, and the action ends in this same
    /// step.
    /// </summary>
    public override ActionState OnAction()
    {
        LeSceneSaveHelper.Instance.IsTalkMode = toggle;

        LEngine.Instance.HANDLER.OnCommunicationEvent(toggle);
        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(toggle);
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
        // The flag is written as one of two fixed tokens, the first for true and the second for
        // false.
        if (toggle)
        {
            builder.Append("ㅇㅇ");
        }
        else
        {
            builder.Append("ㄴㄴ");
        }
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
            LeActionCommunication action = new LeActionCommunication();
            // Reads the single boolean that _Save writes.
            action.toggle = reader.ReadBoolean();
            return action;  
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionCommunication actionCommunication = new LeActionCommunication();
            // Only the first outer argument is read, and any extra ones are ignored. True and
            // False set the flag, Other throws with the offending text, and an empty argument list
            // throws too.
            if ( actionStruct.outerArgList.Count > 0)
            {
                string boolStr = actionStruct.outerArgList[0];
                LeBool result = LeActionUtility.ParseBoolString(boolStr);
                switch(result)
                {
                    case LeBool.True:
                        {
                            actionCommunication.toggle = true;
                        }
                        break;
                    case LeBool.False:
                        {
                            actionCommunication.toggle = false;
                        }
                        break;
                    case LeBool.Other:
                        {
                            throw new LeParseError("파싱이 불가능한 문자입니다. 필요 값 : Boolean, 들어온 값 : " + boolStr);
                        }
                }
            }
            else
            {
                throw new LeParseError("인자가 아무 것도 들어오지 않았습니다.");
            }

            return actionCommunication;
        }
    }

    #endregion
}
