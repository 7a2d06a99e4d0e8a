/*
 * Switches the engine to a named inner script. OnAction hands the script at the stored index to
 * LEngine.SetScript and returns Next. Unlike the insert action, it neither resets nor steps the
 * script, and it doesn't override SaveState or LoadState. The index is found the same way, through
 * a callback passed to GetSimpleScriptIndex, and is saved before the name.
 */
using System.IO;

public class LeActionSimpleScriptLink : LeAction
{
	/// <summary>
	/// Stays at the default 0 until the callback or MakeFromFile sets it.
	/// </summary>
	private int scriptIndex;
	private string scriptName;
	
	public LeActionSimpleScriptLink()
	{
	}
	
	static private string actionName = "간편링크";
	protected override string ActionName => actionName;
	LeScript Script => LeScriptContainer.Instance[scriptIndex];
	
	protected override void _OnEntry()
	{
		; // nothing condition
	}
	
	public override ActionState OnAction()
	{
		// The script is fetched from the container when the action runs, using the index stored at
		// parse time.
		LEngine.Instance.SetScript(Script);
		return ActionState.Next;
	}
	
	protected override void _Save(BinaryWriter writer)
	{
		// Index then name, matching the read order in MakeFromFile.
		writer.Write(scriptIndex);
		writer.Write(scriptName);
	}
	
	public override string ToString(int depth)
	{
		string depthTab = GetDepthTab(depth);
		string depthInnerTab = GetDepthTab(depth + 1);
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(depthTab);
		sb.Append('/');
		sb.Append(actionName);
		sb.Append(' ');
		sb.Append(scriptName);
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
			LeActionSimpleScriptLink action = new LeActionSimpleScriptLink();
			action.scriptIndex = reader.ReadInt32();
			action.scriptName = reader.ReadString();
			return action;
		}
	
		protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
		{
			LeActionSimpleScriptLink action = new LeActionSimpleScriptLink();
			
			if (actionStruct.outerArgList.Count > 0)
			{
				string scriptName = actionStruct.outerArgList[0];
				action.scriptName = scriptName;
				// The index is written by the callback through the captured action, not returned
				// here.
				indexer.GetSimpleScriptIndex(scriptName, (index) => {action.scriptIndex = index; });
			}
			
			return action;
		}
	}
}
