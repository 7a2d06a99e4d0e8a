/*
 * Emits a single space. OnAction sends " " to the handler's line event and returns End. The action
 * has no fields, so saving writes nothing, and both makers build a bare action that ignores the
 * reader and any raw arguments. Its printed form is only the name block with the action code and
 * any deletion data.
 */
using System.IO;

public class LeActionSpaceBar : LeAction
{
	public LeActionSpaceBar()
	{
	}
	
	static private string actionName = "습";
	protected override string ActionName => actionName;
	
	public override ActionState OnAction()
	{
		// The text passed is exactly one space character.
		LEngine.Instance.HANDLER.OnLineEvent(" ");
		return ActionState.End;
	}
	
	public override string ToString(int depth)
	{
		string depthTab = GetDepthTab(depth);
		string depthInnerTab = GetDepthTab(depth + 1);

		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(depthTab);
		sb.Append('/');
		sb.Append(actionName);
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
	
	/// <summary>
	/// Writes nothing, so MakeFromFile reads nothing back and the stream stays in step for the next
	/// action.
	/// </summary>
	protected override void _Save(BinaryWriter writer)
	{
		; // nothing condition
	}
	
	class ActionMaker : LeActionMaker
	{
		public override LeAction MakeFromFile(BinaryReader reader)
		{
			LeActionSpaceBar action = new LeActionSpaceBar();
			return action;
		}
	
		protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
		{
			// Any outer or inner arguments given in the script are ignored.
			LeActionSpaceBar action = new LeActionSpaceBar();
			return action;
		}
	}
}
