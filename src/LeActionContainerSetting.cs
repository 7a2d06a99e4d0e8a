/*
 * Defines a script action that carries one number, the last script code, and simply ends when run.
 * The number comes from a keyword line in script text or from one Int32 in binary data; _Save and
 * ToString write it back in those two forms. GetLastScriptNum reads the same keyword from a parsed
 * ActionStruct without building an action. CreateContainerSetting builds an action directly from a
 * number.
 */
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 스크립트의 컨테이너를 숫자를 설정하는 액션.
/// </summary>
public class LeActionContainerSetting : LeAction
{
    /// <summary>
    /// Stays 0 when the action is built from script text without a matching keyword line, while
    /// GetLastScriptNum returns -1 in that case.
    /// </summary>
    private int lastScriptCode;

    private static string actionName = "컨테이너설정";

    #region accessor
    protected override string ActionName
    {
        get { return actionName; }
    }

    public int LastScriptCode
    {
        get { return lastScriptCode; }
    }

    #endregion
    /// <summary>
    /// Assigned by AddMaker, holding the same instance that it registers.
    /// </summary>
    static LeActionContainerSetting.ActionMaker actionMaker;

    public override string ToString(int depth)
    {
        string headTab = GetDepthTab(depth);
        string innerTab = GetDepthTab(depth + 1);


        StringBuilder builder = new StringBuilder();

        builder.Append(headTab);
        builder.Append('/');
        builder.Append(actionName);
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

        // The last script number is written after the deletion block and before the closing brace.
        builder.Append(innerTab);
        builder.Append("최종스크립트번호 ");
        builder.Append(lastScriptCode);
        builder.AppendLine();

        Debug.Log("lastScriptCode : " + lastScriptCode);

        builder.Append( headTab + "}");
        builder.AppendLine();

        return builder.ToString();
    }

    /// <summary>
    /// Builds the action straight from a number, without going through a maker.
    /// </summary>
    public static LeActionContainerSetting CreateContainerSetting(int lastScriptCode)
    {
        LeActionContainerSetting containerSetting = new LeActionContainerSetting();

        containerSetting.lastScriptCode = lastScriptCode;

        return containerSetting;
    }

    /// <summary>
    /// Has no run-time effect: the action ends at once.
    /// </summary>
    public override ActionState OnAction()
    {
        return ActionState.End;
    }

    public static void AddMaker()
    {
        actionMaker = new ActionMaker();
        LeAction.makerDict.Add(actionName,actionMaker);
    }

    /// <summary>
    /// Returns the number from the first inner line whose first token is the last-script keyword,
    /// or -1 when no line has it. int.Parse throws FormatException on a token that is not a number,
    /// and a keyword line with no second token throws on indexing.
    /// </summary>
    public static int GetLastScriptNum(ActionStruct actionStruct)
    {
        foreach( ArgumentStruct arg in actionStruct.innerArgList)
        {
            if (arg.tokens != null && arg.tokens.Count > 0)
            {
                string keyWord = arg.tokens[0];

                if (keyWord == "최종스크립트번호")
                {
                    return int.Parse(arg.tokens[1]);
                }
            }
        }
        return -1;
    }

    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(lastScriptCode);

        Debug.Log("_Save. lastScriptCode : " + lastScriptCode);
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        /// <summary>
        /// 파일로부터 바로 액션을 생성합니다.
        /// </summary>
        public override LeAction MakeFromFile(System.IO.BinaryReader reader)
        {
            LeActionContainerSetting containerSetting = new LeActionContainerSetting();
            // Reads the single Int32 that _Save writes.
            containerSetting.lastScriptCode = reader.ReadInt32();
            return containerSetting;
        }
        /// <summary>
        /// 원문으로부터 액션을 생성합니다.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionContainerSetting contaionerSetting = new LeActionContainerSetting();
            // Unlike GetLastScriptNum, this loop keeps scanning, so when several lines carry the
            // keyword the last one wins.
            foreach (ArgumentStruct arg in actionStruct.innerArgList)
            {
                if (arg.tokens != null && arg.tokens.Count > 0)
                {
                    string keyWord = arg.tokens[0];

                    if (keyWord == "최종스크립트번호")
                    {
                        contaionerSetting.lastScriptCode = int.Parse(arg.tokens[1]);
                    }
                }
            }
            return contaionerSetting;
        }
    }
}
