/*
 * Changes who is speaking. The target's name is replaced by the value of a saved variable with
 * that name when one exists, then stored as the scene's last speech target and sent to the
 * handler. Each drawable in the scene's showing list is then made visible or invisible. With an
 * empty name, only the one named "주인공" stays visible; otherwise only the one whose name equals the
 * target's String. A focus-change event follows, and the action returns End.
 */
using System;
using System.IO;
using System.Text;

public class LeActionSpeechTarget : LeAction
{
	private LeValue target;
	
	public LeActionSpeechTarget()
	{
	}
	
	static private string actionName = "대상";
	protected override string ActionName => actionName;
	
	protected override void _OnEntry()
	{
		; // nothing condition
	}
	
	public override ActionState OnAction()
	{
		string name = target.String;
		// If a variable with this name exists, its string value replaces the name. For example,
		// target X with variable X holding Y gives Y.
		LeVariable loaded = LeSaveManager.Instance.VariableSaveHelper.GetValue(name);
		if (loaded != null)
			name = loaded.StringValue;
		
		// The resolved name, not the target's own text, is what gets stored and sent to the
		// handler.
		LeSceneSaveHelper.Instance.LastSpeechTarget(name);
		LEngine.Instance.HANDLER.OnSpeechTargetChangeEvent(name);

		string[] showingList = LeSceneSaveHelper.Instance.GetShowingList();
		// Checked after the variable lookup, so a variable holding an empty string also takes this
		// branch.
		if (name == null || name.Length == 0)
		{
			string PROTAGONIST = "주인공";
			foreach(string drawableName in showingList)
			{
				LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(drawableName);
				// Exact string match: only a drawable named exactly "주인공" stays visible.
				if (drawableName == PROTAGONIST)
					drawable.Visibility = LeVisibility.VISIBLE;
				else
					drawable.Visibility = LeVisibility.INVISIBLE;
			}
		}
		else
		{
			foreach(string drawableName in showingList)
			{
				LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(drawableName);
				// Compared with target.String, not the resolved name. After a variable
				// substitution, the drawable kept visible is the one named by the target itself.
				if (drawableName == target.String)
					drawable.Visibility = LeVisibility.VISIBLE;
				else
					drawable.Visibility = LeVisibility.INVISIBLE;
			}
		}
		
		// Raised after every visibility change, so the handler sees the final state.
		LEngine.Instance.HANDLER.OnFocusChangeEvent();
		
		return ActionState.End;
	}
	
	protected override void _Save(BinaryWriter writer)
	{
		target.Save(writer);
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
		sb.Append(target.RawString);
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
			LeActionSpeechTarget action = new LeActionSpeechTarget();
			action.target = new LeValue(reader);
			return action;
		}
	
		protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
		{
			LeActionSpeechTarget action = new LeActionSpeechTarget();
			// Takes the full outer argument text as one value, rather than the first outer
			// argument.
			action.target = new LeValue(actionStruct.fullOuterArgument.ToString());
			return action;
		}
	}
}
