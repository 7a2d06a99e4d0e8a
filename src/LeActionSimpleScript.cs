/*
 * Defines a named inner script. The raw maker adds the action list of the KEY_GROUP_ACTION_ARG
 * group to the compressor as an inner script and keeps its index. When both a name and an index
 * exist, it registers the name with that index through AddSimpleScript. OnAction does nothing and
 * returns End. The action saves the name value, then the index. It prints itself with a RAW prefix
 * and the inner script nested inside a group block.
 */
using System.IO;

public class LeActionSimpleScript : LeAction
{
	private LeValue scriptID;
	/// <summary>
	/// Index into LeScriptContainer. It stays 0 when no group argument is found.
	/// </summary>
	private int scriptIndex;
	
	public LeActionSimpleScript()
	{
	}
	
	static private string actionName = "간편문서";
	LeScript Script => LeScriptContainer.Instance[scriptIndex];
	protected override string ActionName => actionName;
	
	protected override void _OnEntry()
	{
		; // nothing condition
	}
	
	public override ActionState OnAction()
	{
		return ActionState.End;
	}
	
	protected override void _Save(BinaryWriter writer)
	{
		// Name value first, then the Int32 index, the order MakeFromFile reads them.
		scriptID.Save(writer);
		writer.Write(scriptIndex);
	}
	
	public override string ToString(int depth)
	{
		string depthTab = GetDepthTab(depth);
		string depthInnerTab = GetDepthTab(depth + 1);
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(depthTab);
		sb.Append('/');
		// The RAW prefix makes the printed name differ from actionName itself.
		sb.Append("RAW" + actionName);
		sb.Append(' ');
		sb.Append(scriptID.RawString);
		sb.AppendLine();
		sb.Append(depthTab + "{");
		sb.AppendLine();
		
		// --------- generic code ----------
		sb.Append(depthInnerTab);
		sb.Append("액션번호 ");
		sb.Append(actionCode);
		sb.AppendLine();
		
		if (IsDeletedAction)
		{
			sb.Append(depthInnerTab);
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
				sb.Append(depthInnerTab + "{");
				sb.AppendLine();
				sb.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
				sb.AppendLine();
				sb.Append(depthInnerTab + "}");
				sb.AppendLine();
			}
		}
	    // --------- generic code ----------
		
		sb.Append(depthInnerTab + LeScriptCompiler.KEY_GROUP_ACTION_ARG);
		sb.AppendLine();
		sb.Append(depthInnerTab + "{");
		sb.AppendLine();
		// The inner script is printed two levels deeper, inside the group block.
		sb.AppendLine(LeScriptContainer.Instance[scriptIndex].ToString(depth + 2));
		sb.Append(depthInnerTab + "}");
		sb.AppendLine();
		
		sb.Append(depthTab + "}");
		sb.AppendLine();
		
		return sb.ToString();
	}
	
	// --------------------
	//		Maker Setting
	//---------------------
	public static void AddMaker()
	{
		makerDict.Add(actionName, new ActionMaker());
	}	
	
	class ActionMaker : LeActionMaker
	{
		public override LeAction MakeFromFile(BinaryReader reader)
		{
			LeActionSimpleScript action = new LeActionSimpleScript();
			action.scriptID = new LeValue(reader);
			action.scriptIndex = reader.ReadInt32();
			return action;
		}
	
		protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
		{
			LeActionSimpleScript action = new LeActionSimpleScript();
			string scriptName = null;
			// -1 marks that no group argument was found, which stops the name registration below.
			int scriptIndex = -1;
			
			if (actionStruct.outerArgList.Count > 0)
			{
				action.scriptID = new LeValue(actionStruct.outerArgList[0]);
				scriptName = actionStruct.outerArgList[0];
			}
			
			foreach(ArgumentStruct innerArg in actionStruct.innerArgList)
			{
				if (innerArg.tokens == null || innerArg.tokens.Count == 0) continue;
				
				string token0 = innerArg.tokens[0];
				
				if (token0 == LeScriptCompiler.KEY_GROUP_ACTION_ARG)
				{
					// If several group arguments appear, each is added as an inner script and the
					// last index is kept.
					scriptIndex = indexer.AddInnerScript(innerArg.actionList, needRaw);
					action.scriptIndex = scriptIndex;
				}
			}
			
			// Registration needs both parts. A name with no group, or a group with no name,
			// registers nothing.
			if (scriptName != null && scriptIndex != -1)
				indexer.AddSimpleScript(scriptName, scriptIndex);
			
			return action;
		}
	}
}
