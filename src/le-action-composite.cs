/*
 * Defines three group actions. Each owns one inner script, referenced by its index in
 * LeScriptContainer, and runs that script in a single call to ActionBust. 순차그룹 and RAW순차그룹 wrap
 * the call in OnProgressActionEvent(true) and OnProgressActionEvent(false) and end in the same
 * step. RAW다중그룹 wraps it in OnMultiActionEvent and returns WaitEnd. All three parse the body from
 * the inner argument keyed by LeScriptCompiler.KEY_GROUP_ACTION_ARG, save only the script index as
 * one Int32, and print the body back inside that key's block in ToString.
 */
using System.IO;
using System.Text;

#region SCRIPT_LEVEL
// [순차]그룹 이벤트 : 같은 index에 그룹지어진 액션을 [순차]적으로 하나씩 실행합니다.
public class LeActionProgress : LeAction
{
	// 세이브 됨.
    int scriptIndex;

    static string actionName = "순차그룹";
    /// <summary>
    /// Resolved from the container on each access, so the index is the only state stored and saved.
    /// </summary>
    LeScript Script { get { return LeScriptContainer.Instance[this.scriptIndex]; } }
    protected override string ActionName{ get { return actionName; } }

	protected override void _OnEntry()
	{
	}

    /// <summary>
    /// The handler is told that a progress group starts before the body runs and that it has
    /// stopped afterwards; the action then ends in this same step.
    /// </summary>
    public override ActionState OnAction() 
    {
        LEngine.Instance.HANDLER.OnProgressActionEvent(true);
        this.Script.ActionBust();
        LEngine.Instance.HANDLER.OnProgressActionEvent(false);
        return ActionState.End;
    }

    /// <summary>
    /// The index is the only saved data; MakeFromFile reads it back as one Int32.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(this.scriptIndex);
    }

    /// <summary>
    /// Layout: header, action code, the optional deleted-action block, then the body at depth + 2
    /// inside the group key's braces.
    /// </summary>
    public override string ToString(int depth)
    {
        string indent = GetDepthTab(depth);
        string indentActionArg = GetDepthTab(depth + 1);

        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append(indent);
        stringBuilder.Append('/');
        stringBuilder.Append("RAW순차그룹"); // 액션명.
        stringBuilder.AppendLine();

        stringBuilder.Append(indent + "{"); // begin action
        stringBuilder.AppendLine();

		stringBuilder.Append(indentActionArg);
		stringBuilder.Append("액션번호 ");
		stringBuilder.Append(this.actionCode);
		stringBuilder.AppendLine();
		
        // A deleted action also records where to jump, plus a recover script when
        // RecoverScriptCode is not -1.
        if(this.IsDeletedAction)
		{
			stringBuilder.Append(indentActionArg);
			stringBuilder.Append("액션삭제 ");
			stringBuilder.Append(this.JumpActionCode);
			if(this.JumpScriptCode != -1)
			{
				stringBuilder.Append(' ');
				stringBuilder.Append(this.JumpScriptCode);
			}
			stringBuilder.AppendLine();
			
			if(this.RecoverScriptCode != -1)
			{
				stringBuilder.Append(indentActionArg + "{"); // begin recover
				stringBuilder.AppendLine();
                stringBuilder.Append(LeScriptContainer.Instance[this.RecoverScriptCode].ToString(depth + 2));
                stringBuilder.AppendLine();
                stringBuilder.Append(indentActionArg + "}"); // end recover
                stringBuilder.AppendLine();
			}
		}

        stringBuilder.Append(indentActionArg);
        stringBuilder.Append(LeScriptCompiler.KEY_GROUP_ACTION_ARG);
        stringBuilder.AppendLine();

        stringBuilder.Append(indentActionArg + "{"); // begin Arg_Content
        stringBuilder.AppendLine();

        stringBuilder.Append(Script.ToString(depth + 2));

        stringBuilder.Append(indentActionArg + "}"); // end Arg_Content
        stringBuilder.AppendLine();

        stringBuilder.Append(indent + "}"); // end action
        stringBuilder.AppendLine();

        return stringBuilder.ToString();
    }

    // 액션 생성기를 맵에 등록.
    public static void AddMaker()
    {
        // Registers this class's parser in the shared maker map under actionName.
        makerDict.Add(actionName, new ActionMaker());
    }
    
    class ActionMaker : LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            return new LeActionProgress { scriptIndex = reader.ReadInt32() };
        }

        /// <summary>
        /// Only arguments whose first token is the group key are used. With several, the index
        /// compiled last is kept; with none, scriptIndex stays at the int default of 0.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionProgress progressAction = new LeActionProgress();

            // 어차피 인자는 하나밖에 없게 하였으므로 foreach를 돌아도 문제 될것은 없다.
            foreach (ArgumentStruct argStruct in actionStruct.innerArgList)
			{
				// Lines with no tokens carry no key and are skipped.
				if(argStruct.tokens == null || argStruct.tokens.Count <= 0) continue;
				string key = argStruct.tokens[0];
				
                if(key == LeScriptCompiler.KEY_GROUP_ACTION_ARG)
				{
					progressAction.scriptIndex = indexer.AddInnerScript(argStruct.actionList, needRaw);
				}
			}
            return progressAction;
        }
    }
}
#endregion

// RAW 순차그룹 이벤트 : 같은 index에 그룹지어진 액션을 [순차]적으로 하나씩 실행합니다.
public class LeActionRawProgress : LeAction
{
	// 세이브 됨.
    int scriptIndex;

    /// <summary>
    /// Registered under its own name but runs the same way as 순차그룹.
    /// </summary>
    static string actionName = "RAW순차그룹";
    LeScript Script { get { return LeScriptContainer.Instance[this.scriptIndex]; } }
    protected override string ActionName{ get { return actionName; } }

    protected override void _OnEntry()
	{
	}

    /// <summary>
    /// Same bracketing as LeActionProgress: the progress flag is raised around ActionBust, and the
    /// action ends in this step.
    /// </summary>
    public override ActionState OnAction() 
    {
        LEngine.Instance.HANDLER.OnProgressActionEvent(true);
        this.Script.ActionBust();
        LEngine.Instance.HANDLER.OnProgressActionEvent(false);

        return ActionState.End;
    }

    /// <summary>
    /// The single Int32 written here is read back by this class's MakeFromFile.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(this.scriptIndex);
    }

    /// <summary>
    /// Same layout as the other groups, headed by this class's own actionName.
    /// </summary>
    public override string ToString(int depth)
    {
        string indent = GetDepthTab(depth);
        string indentActionArg = GetDepthTab(depth + 1);

        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append(indent);
        stringBuilder.Append('/');
        stringBuilder.Append(actionName); // 액션명.
        stringBuilder.AppendLine();

        stringBuilder.Append(indent + "{"); // begin action
        stringBuilder.AppendLine();

		stringBuilder.Append(indentActionArg);
		stringBuilder.Append("액션번호 ");
		stringBuilder.Append(this.actionCode);
		stringBuilder.AppendLine();
		
        if(this.IsDeletedAction)
		{
			stringBuilder.Append(indentActionArg);
			stringBuilder.Append("액션삭제 ");
			stringBuilder.Append(this.JumpActionCode);
			if(this.JumpScriptCode != -1)
			{
				stringBuilder.Append(' ');
				stringBuilder.Append(this.JumpScriptCode);
			}
			stringBuilder.AppendLine();
			
			if(this.RecoverScriptCode != -1)
			{
				stringBuilder.Append(indentActionArg + "{"); // begin recover
				stringBuilder.AppendLine();
                stringBuilder.Append(LeScriptContainer.Instance[this.RecoverScriptCode].ToString(depth + 2));
                stringBuilder.AppendLine();
                stringBuilder.Append(indentActionArg + "}"); // end recover
                stringBuilder.AppendLine();
			}
		}

        stringBuilder.Append(indentActionArg);
        stringBuilder.Append(LeScriptCompiler.KEY_GROUP_ACTION_ARG);
        stringBuilder.AppendLine();

        stringBuilder.Append(indentActionArg + "{"); // begin Arg_Content
        stringBuilder.AppendLine();
        
        stringBuilder.Append(Script.ToString(depth + 2));

        stringBuilder.Append(indentActionArg + "}"); // end Arg_Content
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
            return new LeActionRawProgress { scriptIndex = reader.ReadInt32() };
        }

        /// <summary>
        /// As with the other groups, the last group-key argument decides the index, and without one
        /// the index is 0.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionRawProgress progressAction = new LeActionRawProgress();

            // 어차피 인자는 하나밖에 없게 하였으므로 foreach를 돌아도 문제 될것은 없다.
            foreach (ArgumentStruct argStruct in actionStruct.innerArgList)
			{
				if(argStruct.tokens == null || argStruct.tokens.Count <= 0) continue;
				string key = argStruct.tokens[0];
				
                if(key == LeScriptCompiler.KEY_GROUP_ACTION_ARG)
				{
					progressAction.scriptIndex = indexer.AddInnerScript(argStruct.actionList, needRaw);
				}
			}
            return progressAction;
        }
    }
}

// RAW 다중그룹 이벤트 : 그룹지어진 액션을 한번에 실행합니다.
public class LeActionRawMulti : LeAction
{
	// 세이브 됨.
    int scriptIndex;

    /// <summary>
    /// The only group of the three that does not return End after running its body.
    /// </summary>
    static string actionName = "RAW다중그룹";
    LeScript Script { get { return LeScriptContainer.Instance[this.scriptIndex]; } }
    protected override string ActionName{ get { return actionName; } }

    protected override void _OnEntry()
	{
	}

    /// <summary>
    /// Uses OnMultiActionEvent instead of the progress event around the same ActionBust call, and
    /// returns WaitEnd rather than End.
    /// </summary>
    public override ActionState OnAction() 
    {
		LEngine.Instance.HANDLER.OnMultiActionEvent(true);
        this.Script.ActionBust();
        LEngine.Instance.HANDLER.OnMultiActionEvent(false);

        return ActionState.WaitEnd;
    }

    /// <summary>
    /// The script index is again the only saved field.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(this.scriptIndex);
    }

    /// <summary>
    /// Body text is nested two levels deeper than the header, inside the group key's braces.
    /// </summary>
    public override string ToString(int depth)
    {
        string indent = GetDepthTab(depth);
        string indentActionArg = GetDepthTab(depth + 1);

        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append(indent);
        stringBuilder.Append('/');
        stringBuilder.Append(actionName); // 액션명.
        stringBuilder.AppendLine();

        stringBuilder.Append(indent + "{"); // begin action
        stringBuilder.AppendLine();

		stringBuilder.Append(indentActionArg);
		stringBuilder.Append("액션번호 ");
		stringBuilder.Append(this.actionCode);
		stringBuilder.AppendLine();
		
		// Deleted-action details appear only when the action is flagged as deleted.
		if(this.IsDeletedAction)
		{
			stringBuilder.Append(indentActionArg);
			stringBuilder.Append("액션삭제 ");
			stringBuilder.Append(this.JumpActionCode);
			if(this.JumpScriptCode != -1)
			{
				stringBuilder.Append(' ');
				stringBuilder.Append(this.JumpScriptCode);
			}
			stringBuilder.AppendLine();
			
			if(this.RecoverScriptCode != -1)
			{
				stringBuilder.Append(indentActionArg + "{"); // begin recover
				stringBuilder.AppendLine();
                stringBuilder.Append(LeScriptContainer.Instance[this.RecoverScriptCode].ToString(depth + 2));
                stringBuilder.AppendLine();
                stringBuilder.Append(indentActionArg + "}"); // end recover
                stringBuilder.AppendLine();
			}
		}
		
        stringBuilder.Append(indentActionArg);
        stringBuilder.Append(LeScriptCompiler.KEY_GROUP_ACTION_ARG);
        stringBuilder.AppendLine();

        stringBuilder.Append(indentActionArg + "{"); // begin Arg_Content
        stringBuilder.AppendLine();

        stringBuilder.Append(Script.ToString(depth + 2));

        stringBuilder.Append(indentActionArg + "}"); // end Arg_Content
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
        /// <summary>
        /// Reads back the single Int32 written by _Save.
        /// </summary>
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            return new LeActionRawMulti { scriptIndex = reader.ReadInt32() };
        }

        /// <summary>
        /// The group-key argument's action list becomes a new inner script; any other argument is
        /// ignored.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionRawMulti multiAction = new LeActionRawMulti();

            // 어차피 인자는 하나밖에 없게 하였으므로 foreach를 돌아도 문제 될것은 없다.
            foreach (ArgumentStruct argStruct in actionStruct.innerArgList)
			{
				if(argStruct.tokens == null || argStruct.tokens.Count <= 0) continue;
				string key = argStruct.tokens[0];
				
                if(key == LeScriptCompiler.KEY_GROUP_ACTION_ARG)
				{
					multiAction.scriptIndex = indexer.AddInnerScript(argStruct.actionList, needRaw);
				}
			}
            return multiAction;
        }
    }
}
