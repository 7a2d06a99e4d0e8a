/*
 * Runs a named inner script in place. On entry it resets that script with InitAction. Each
 * OnAction call returns whatever the script's own Action returns, so this action lasts as long as
 * the inner script does. Saving and loading of running state are passed to the inner script. The
 * raw maker stores the name and hands GetSimpleScriptIndex a callback that fills in the index;
 * until that callback runs, the index stays -1.
 */
using System;
using System.IO;

public class LeActionSimpleScriptInsert : LeAction
{
	private string scriptName;
	/// <summary>
	/// -1 until the callback sets it. MakeFromFile overwrites it from the saved index.
	/// </summary>
	private int scriptIndex = -1;
	
	public LeActionSimpleScriptInsert()
	{
	}
	
	static private string actionName = "간편삽입";
	/// <summary>
	/// Resolved from the container on every use, so it follows whichever script is at that index.
	/// </summary>
	LeScript Script => LeScriptContainer.Instance[scriptIndex];
	protected override string ActionName => actionName;
	
	protected override void _OnEntry()
	{
		// Resets the inner script each time this action is entered, so it starts over rather than
		// resuming.
		Script.InitAction();
	}
	
	public override ActionState OnAction()
	{
		return Script.Action();
	}
	
	protected override void _Save(BinaryWriter writer)
	{
		// Index before name, the order MakeFromFile reads them back.
		writer.Write(scriptIndex);
		writer.Write(scriptName);
	}
	
	/// <summary>
	/// Running state belongs to the inner script, so saving is passed straight to it.
	/// </summary>
	public override void SaveState(BinaryWriter writer)
	{
		Script.SaveState(writer);
	}
	
	public override void LoadState(BinaryReader reader, int version)
	{
		Script.LoadState(reader, version);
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
			LeActionSimpleScriptInsert action = new LeActionSimpleScriptInsert();
			action.scriptIndex = reader.ReadInt32();
			action.scriptName = reader.ReadString();
			return action;
		}
	
		protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
		{
			LeActionSimpleScriptInsert action = new LeActionSimpleScriptInsert();

			if (actionStruct.outerArgList.Count > 0)
			{
				string scriptName = actionStruct.outerArgList[0];
				action.scriptName = scriptName;
				// The lambda captures this action, so whenever the callback runs it writes the
				// index into this instance.
				indexer.GetSimpleScriptIndex(scriptName, (index) => {action.scriptIndex = index; });
			}
			
			return action;
		}
	}
}
