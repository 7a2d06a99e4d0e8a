/*
 * Shows a named text window. On run it looks up the saved drawable by name and makes it visible.
 * It then applies each recorded change in list order, stores the name as the scene's last text
 * window, raises the handler's show-text-window event and returns WaitEnd. Saving and MakeFromFile
 * share one layout: the name value, the change count, then each change. The raw maker takes the
 * name from the first outer argument or an "이름" inner argument. It turns every other recognised
 * inner keyword into a change, in the order written.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class LeActionShowTextWindow : LeAction
{
	/// <summary>
	/// A later "이름" inner argument replaces whatever the outer argument set.
	/// </summary>
	private LeValue savedName;
	/// <summary>
	/// Applied in this order on every run, so a later change of the same kind acts after an earlier
	/// one.
	/// </summary>
	List<DrawableChange> changeList = new List<DrawableChange>();
	
	public LeActionShowTextWindow()
	{
	}
	
	static private string actionName = "대사창보이기";
	protected override string ActionName => actionName;

	/// <summary>
	/// Returns the RawString form, the same text ToString prints after the action name.
	/// </summary>
	public string GetSavedName => savedName.RawString;
	
	public override ActionState OnAction()
	{
		string name = savedName.String;
		LeDrawable saved = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);
		// Visibility is set before the changes run, so every change in the list acts on an already
		// visible drawable.
		saved.Visibility = LeVisibility.VISIBLE;
				
		foreach (DrawableChange change in changeList)
			change.OnChange(saved);

		// Stored before the event is raised, so a handler that reads LastTextWindow sees this
		// name.
		LeSceneSaveHelper.Instance.LastTextWindow = name;
		LEngine.Instance.HANDLER.OnShowTextWindowEvent(name);
		
		return ActionState.WaitEnd;
	}

	protected override void _Save(BinaryWriter writer)
	{
		// Field order must match MakeFromFile: name first, then the Int32 count, then each change.
		savedName.Save(writer);
		
		int count = changeList.Count;
		writer.Write(count);
		foreach (DrawableChange change in changeList)
			change.Save(writer);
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
		sb.Append(savedName.RawString);
		sb.AppendLine();
		sb.Append(depthTab + "{");
		sb.AppendLine();
		
		// --------- generic code ----------
		sb.Append(depthInnerTab);
		sb.Append("액션번호 ");
		sb.Append(actionCode);
		sb.AppendLine();
		
		// A deleted action also prints its jump action code. The jump script code follows only
		// when it isn't -1. The recover script is nested two levels deeper only when
		// RecoverScriptCode isn't -1.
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
		
		foreach (DrawableChange change in changeList)
		{
			sb.Append(depthInnerTab);
			sb.Append(change.ToString(depth + 2));
			sb.AppendLine();
		}
		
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
			LeActionShowTextWindow action = new LeActionShowTextWindow();
			action.savedName = new LeValue(reader);
			// Read as Int32, as _Save wrote it. A count of zero leaves the change list empty.
			int changeCount = reader.ReadInt32();
			for(int i = 0; i < changeCount; ++i)
			{
				// Each change is rebuilt from the reader in saved order.
				DrawableChange change = DrawableChange.CreateChage(reader);
				action.changeList.Add(change);
			}

			return action;
		}
	
		protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
		{
			LeActionShowTextWindow action = new LeActionShowTextWindow();
			// The second outer argument is wrapped as a fade-in change.
			if (actionStruct.outerArgList.Count > 0)
			{
				action.savedName = new LeValue(actionStruct.outerArgList[0]);
				if (actionStruct.outerArgList.Count > 1)
				{
					LeValue fadeIn = new LeValue(actionStruct.outerArgList[1]);
					DrawableFadeInChange change = new DrawableFadeInChange(fadeIn);
					action.changeList.Add(change);
				}
			}

			foreach(ArgumentStruct innerArg in actionStruct.innerArgList)
			{
				// Arguments with no tokens are skipped before any keyword match.
				if (innerArg.tokens == null || innerArg.tokens.Count == 0) continue;
				
				string token0 = innerArg.tokens[0];
				
				if (token0 == "대상")
				{
					string targetName = null;
					// With two tokens the name is the second token. With three tokens it is the
					// third, so the middle token is passed over. For example, "대상 x A" gives A.
					// Any other count leaves the name null.
					if (innerArg.tokens.Count == 2)
					{
						targetName = innerArg.tokens[1];
					}
					else if (innerArg.tokens.Count == 3)
					{
						targetName = innerArg.tokens[2];
					}
					
					// The window is looked up while parsing, and only its key is kept in the
					// change.
					LeTextWindow window = LeObjectManager.Instance.GetObject<LeTextWindow>(targetName);
					
					// Stand, face and choker are all null values, so the target change
					// carries only the window's key.
					LeValue stand = new LeValue((string)null);
					LeValue face = new LeValue((string)null);
					LeValue choker = new LeValue((string)null);
					
					LeObjectKey key = window.GetKey();
					LeDrawable.ImageInfo info = new LeDrawable.ImageInfo(key, stand, face, choker);
					DrawableTargetChange change = new DrawableTargetChange(info);
					action.changeList.Add(change);
				}
				else if (token0 == "이름")
				{
					// Inner arguments are handled after the outer one, so an inner "이름" overrides
					// a name from the first outer argument.
					action.savedName = new LeValue(innerArg.tokens[1]);
				}
				else if (token0 == "레이어")
				{
					// Two tokens follow the keyword: the layer, then the order value.
					LeValue layer = new LeValue(innerArg.tokens[1]);
					LeValue layerOrder = new LeValue(innerArg.tokens[2]);
					DrawableLayerChange change = new DrawableLayerChange(layer, layerOrder);
					action.changeList.Add(change);
				}
				else if (token0 == "위치")
				{
					LeValue posX = new LeValue(innerArg.tokens[1]);
					LeValue posY = new LeValue(innerArg.tokens[2]);
					DrawablePositionChange change = new DrawablePositionChange(posX, posY);
					action.changeList.Add(change);
				}
				else if (token0 == "스케일")
				{
					LeValue scaleWidth = new LeValue(innerArg.tokens[1]);
					LeValue scaleHeight = new LeValue(innerArg.tokens[2]);
					DrawableScaleChange change = new DrawableScaleChange(scaleWidth, scaleHeight);
					action.changeList.Add(change);
				}
				else if (token0 == "회전")
				{
					LeValue rotation = new LeValue(innerArg.tokens[1]);
					DrawableRotationChange change = new DrawableRotationChange(rotation);
					action.changeList.Add(change);
				}
				else if (token0 == "페이드인")
				{
					LeValue fadeIn = new LeValue(innerArg.tokens[1]);
					DrawableFadeInChange change = new DrawableFadeInChange(fadeIn);
					action.changeList.Add(change);
				}
				else if (token0 == "페이드아웃")
				{
					LeValue fadeOut = new LeValue(innerArg.tokens[1]);
					DrawableFadeOutChange change = new DrawableFadeOutChange(fadeOut);
					action.changeList.Add(change);
				}
				else if (token0 == "색상")
				{
					LeValue r = new LeValue(innerArg.tokens[1]);
					LeValue g = new LeValue(innerArg.tokens[2]);
					LeValue b = new LeValue(innerArg.tokens[3]);
					LeValue a = new LeValue(innerArg.tokens[4]);
					DrawableColorChange change = new DrawableColorChange(r, g, b, a);
					action.changeList.Add(change);
				}
			}

			// Checked only after all inner arguments, so a name from either the outer or the inner
			// arguments passes. If there is none, the parse fails with the action's text appended.
			if (action.savedName == null)
				throw new LeParseError("이름이 정해지지 않았습니다." + '\n' + actionStruct.ToString(0));
					
			return action;
		}
	}
}
