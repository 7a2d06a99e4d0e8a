/*
 * Defines a script action that does not run its body: at run time it only registers a precompiled
 * inner script with LeSimpleScriptSaveHelper under a name. The name comes from the first outer
 * argument, and the body comes from the inner argument keyed by
 * LeScriptCompiler.KEY_GROUP_ACTION_ARG. _MakeFromRawFile compiles the body through the indexer.
 * _Save and MakeFromFile round-trip the name and the script index in a fixed order, and ToString
 * turns the action back into script text.
 */
using System.Text;
using System.IO;

// Raw 간편문서 이벤트 : 일종의 이름표가 붙어 있는 서브 스크립트를 작성하고 사용할 수 있습니다.
public class LeActionRawSimpleScript : LeAction
{
    // 이하의 2개는 세이브 됨.
	LeValue scriptID;
	int scriptIndex;

    static string actionName = "RAW간편문서";
    /// <summary>
    /// The body is resolved from the shared LeScriptContainer on each access, so the action stores
    /// only the index, which is also what gets saved.
    /// </summary>
    LeScript Script { get { return LeScriptContainer.Instance[this.scriptIndex]; } }
    protected override string ActionName{ get { return actionName; } }

	protected override void _OnEntry()
	{
	}

    /// <summary>
    /// Runs and finishes in one step: the body is not executed here, only recorded under
    /// scriptID.String, and End is returned at once.
    /// </summary>
    public override ActionState OnAction() 
    {
        LeSimpleScriptSaveHelper.Instance.SetScript(this.scriptID.String, this.Script);
        return ActionState.End;
    }

    /// <summary>
    /// The name is written first and the index second; MakeFromFile reads them back in that order,
    /// so the two methods must change together.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        this.scriptID.Save(writer);
        writer.Write(this.scriptIndex);
    }

    /// <summary>
    /// Writes a header line with the raw name, the action code, an 액션삭제 block when the action is
    /// marked deleted, and then the body two levels deeper inside a KEY_GROUP_ACTION_ARG block.
    /// </summary>
    public override string ToString(int depth)
    {
        string indent = GetDepthTab(depth);
        string argIndent = GetDepthTab(depth + 1);

        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(indent);
        stringBuilder.Append('/');
        stringBuilder.Append(actionName); // 액션명.
        stringBuilder.Append(' ');
		stringBuilder.Append(this.scriptID.RawString);
        stringBuilder.AppendLine();

        stringBuilder.Append(indent + "{"); // begin action
        stringBuilder.AppendLine();

		stringBuilder.Append(argIndent);
		stringBuilder.Append("액션번호 ");
		stringBuilder.Append(this.actionCode);
		stringBuilder.AppendLine();
		
		if(this.IsDeletedAction)
		{
			stringBuilder.Append(argIndent);
			stringBuilder.Append("액션삭제 ");
			stringBuilder.Append(this.JumpActionCode);
			// -1 marks that there is no jump script, so only the jump action code is written.
			if(this.JumpScriptCode != -1)
			{
				stringBuilder.Append(' ');
				stringBuilder.Append(this.JumpScriptCode);
			}
			stringBuilder.AppendLine();
			
			// -1 marks that there is no recover script; otherwise that script's text is nested
			// inside its own pair of braces.
			if(this.RecoverScriptCode != -1)
			{
				stringBuilder.Append(argIndent + "{"); // begin recover
				stringBuilder.AppendLine();
                stringBuilder.Append(LeScriptContainer.Instance[this.RecoverScriptCode].ToString(depth + 2));
                stringBuilder.AppendLine();
                stringBuilder.Append(argIndent + "}"); // end recover
                stringBuilder.AppendLine();
			}
		}
		
        stringBuilder.Append(argIndent);
        stringBuilder.Append(LeScriptCompiler.KEY_GROUP_ACTION_ARG);
        stringBuilder.AppendLine();

        stringBuilder.Append(argIndent + "{"); // begin Arg_Content
        stringBuilder.AppendLine();
        
        stringBuilder.AppendLine(LeScriptContainer.Instance[this.scriptIndex].ToString(depth + 2));

        stringBuilder.Append(argIndent + "}"); // end Arg_Content
        stringBuilder.AppendLine();

        stringBuilder.Append(indent + "}"); // end action
        stringBuilder.AppendLine();

        return stringBuilder.ToString();
    }

    // 액션 생성기를 맵에 등록.
    public static void AddMaker()
    {
        makerDict.Add(actionName, new ActionMaker());
    }

    class ActionMaker : LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            return new LeActionRawSimpleScript
            {
                scriptID = new LeValue(reader),
                scriptIndex = reader.ReadInt32()
            };
        }

        /// <summary>
        /// Parses the text form. The outer argument gives the name, and the group-key argument's
        /// action list is compiled into a new inner script whose container index is kept.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
			LeActionRawSimpleScript toSimpleAction = new LeActionRawSimpleScript();
            string scriptID = null;
            int scriptIndex = -1;
			
			// With no outer argument, the scriptID field stays null and the local name stays null.
			if(actionStruct.outerArgList.Count > 0)
			{
				scriptID = actionStruct.outerArgList[0];
				toSimpleAction.scriptID = new LeValue(scriptID);
			}

			// 어차피 인자는 하나밖에 없게 하였으므로 foreach를 돌아도 문제 될것은 없다.
            foreach (ArgumentStruct argStruct in actionStruct.innerArgList)
			{
				if(argStruct.tokens == null || argStruct.tokens.Count <= 0) continue;
				string key = argStruct.tokens[0];

                // Only the group key is read and other inner arguments are ignored; if a second
                // group entry appeared, its index would replace the first.
                if (key == LeScriptCompiler.KEY_GROUP_ACTION_ARG)
				{
					scriptIndex = indexer.AddInnerScript(argStruct.actionList, needRaw);
					toSimpleAction.scriptIndex = scriptIndex;
				}
			}

            // The pair is registered with the indexer only when both a name and a body were found;
            // the action object is returned either way.
            if(scriptID != null && scriptIndex != -1)
            {
                indexer.AddSimpleScript(scriptID, scriptIndex);
            }

            return toSimpleAction;
        }
    }	
}
