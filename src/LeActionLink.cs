/*
 * Switches the engine to another script file. Parsing requires exactly one path argument and
 * registers it with the indexer to get a script index. At run time OnAction looks that index up,
 * resolving the path instead when the index is -1, and hands the script to LEngine.SetScript
 * before returning Next.
 */
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 링크
/// </summary>
public class LeActionLink : LeAction
{
    private static string actionName = "링크";
    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }

    private string scriptPath;

    private int scriptIndex;

    
    /// <summary>
    /// 액션
    /// </summary>
    /// <returns></returns>
    public override ActionState OnAction()
    {
        // The resolved code is stored back into scriptIndex, so a later run of the same action
        // skips the path lookup.
        if(scriptIndex == -1)
        {
            Debug.Log("scriptIndex -1. path : "+scriptPath);
            scriptIndex = LeScriptContainer.Instance.GetFileScriptCode(scriptPath);
            Debug.Log("GetFileScriptCode has not");
        }

        LeScript currentLinkScript = LeScriptContainer.Instance[scriptIndex];
        LEngine.Instance.SetScript(currentLinkScript);
        return ActionState.Next;
    }

    /// <summary>
    /// Writes the index first and then the path; MakeFromFile reads them in this order.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(scriptIndex);
        writer.Write(scriptPath);
    }

    /// <summary>
    /// 액션을 문자열로 만든다.
    /// </summary>
    /// <returns>액션을 담은 문자열</returns>
    public override string ToString(int depth)
    {
        string depthTab = GetDepthTab(depth);
        string depthTab1 = GetDepthTab(depth+1);

        StringBuilder sb = new StringBuilder();
        // With no path, the action prints as an empty string.
        if (scriptPath != null)
        {
            sb.Append(depthTab);
            sb.Append('/');
            sb.Append(actionName);
            sb.Append(' ');
            sb.Append(scriptPath);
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
            sb.Append(depthTab + "}");
            sb.AppendLine();
        }
        return sb.ToString();
    }

    public static void AddMaker()
    {
        makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionLink action = new LeActionLink();
            action.scriptIndex = reader.ReadInt32();
            action.scriptPath = reader.ReadString();
            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, 
            LeScriptCompressor indexer,bool needRaw)
        {
            LeActionLink action = new LeActionLink();
            // Any other number of outer arguments raises LeParseError.
            if (actionStruct.outerArgList.Count == 1)
            {
                string path = actionStruct.outerArgList[0];
                action.scriptPath = path;
                action.scriptIndex = indexer.AddOuterScript(path, needRaw);
            }
            else
            {
                throw new LeParseError("필요한 인자 수가 많거나 부족합니다.");
            }
            return action;
        }
    }

}
