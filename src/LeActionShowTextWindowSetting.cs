/*
 * Applies drawable changes to a text window found by name and returns End. Unlike the
 * show-text-window action, it sets no visibility, stores no last text window and raises no event.
 * Apart from OnAction and the action name, its members match that action: the same saved layout of
 * name, change count and changes, the same printed form and the same raw keywords. The raw maker
 * takes the name from the first outer argument or a later "이름" inner argument, and adds changes in
 * the order the arguments appear.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class LeActionShowTextWindowSetting : LeAction
{
	/// <summary>
	/// An inner "이름" argument replaces the name set from the first outer argument.
	/// </summary>
	private LeValue savedName;
	List<DrawableChange> changeList = new List<DrawableChange>();
	
	public LeActionShowTextWindowSetting()
	{
	}
	
	static private string actionName = "대사창설정";
	protected override string ActionName => actionName;

	/// <summary>
	/// Returns the RawString form, the text ToString prints after the action name.
	/// </summary>
	public string GetSavedName => savedName.RawString;
	
	public override ActionState OnAction()
	{
		string name = savedName.String;
		// The drawable is looked up by the String form of the name each time the action runs.
		LeDrawable saved = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);
				
		// The changes run in list order on the drawable as it is, with no visibility change first.
		foreach (DrawableChange change in changeList)
			change.OnChange(saved);

		return ActionState.End;
	}

	protected override void _Save(BinaryWriter writer)
	{
		// Same order MakeFromFile reads: name, Int32 count, then each change.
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
		
		// Deletion data appears only for deleted actions. The script code and recover script are
		// each printed only when not -1.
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
			LeActionShowTextWindowSetting action = new LeActionShowTextWindowSetting();
			action.savedName = new LeValue(reader);
			// Count of saved changes. Zero gives an empty list.
			int changeCount = reader.ReadInt32();
			for(int i = 0; i < changeCount; ++i)
			{
				DrawableChange change = DrawableChange.CreateChage(reader);
				action.changeList.Add(change);
			}

			return action;
		}
	
		protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
		{
			LeActionShowTextWindowSetting action = new LeActionShowTextWindowSetting();
			if (actionStruct.outerArgList.Count > 0)
			{
				action.savedName = new LeValue(actionStruct.outerArgList[0]);
				if (actionStruct.outerArgList.Count > 1)
				{
					// A second outer argument becomes a fade-in change, placed before any change
					// from inner arguments.
					LeValue fadeIn = new LeValue(actionStruct.outerArgList[1]);
					DrawableFadeInChange change = new DrawableFadeInChange(fadeIn);
					action.changeList.Add(change);
				}
			}

			foreach(ArgumentStruct innerArg in actionStruct.innerArgList)
			{
				// Empty or missing token lists are skipped.
				if (innerArg.tokens == null || innerArg.tokens.Count == 0) continue;
				
				string token0 = innerArg.tokens[0];
				
				if (token0 == "대상")
				{
					string targetName = null;
					// Two tokens give the second token as the window name, and three give the
					// third. Any other count leaves the name null.
					if (innerArg.tokens.Count == 2)
					{
						targetName = innerArg.tokens[1];
					}
					else if (innerArg.tokens.Count == 3)
					{
						targetName = innerArg.tokens[2];
					}
					
					// Looked up while parsing. Only the window's key goes into the target change.
					LeTextWindow window = LeObjectManager.Instance.GetObject<LeTextWindow>(targetName);
					
					// Stand, face and choker are null values, so the change carries the key alone.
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
					// Later than the outer argument, so this name wins.
					action.savedName = new LeValue(innerArg.tokens[1]);
				}
				else if (token0 == "레이어")
				{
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
					// Colour takes four tokens in red, green, blue, alpha order.
					LeValue r = new LeValue(innerArg.tokens[1]);
					LeValue g = new LeValue(innerArg.tokens[2]);
					LeValue b = new LeValue(innerArg.tokens[3]);
					LeValue a = new LeValue(innerArg.tokens[4]);
					DrawableColorChange change = new DrawableColorChange(r, g, b, a);
					action.changeList.Add(change);
				}
			}

			// Runs after every inner argument is read. Without a name from either source, the
			// parse fails and the error carries the action text.
			if (action.savedName == null)
				throw new LeParseError("이름이 정해지지 않았습니다." + '\n' + actionStruct.ToString(0));
					
			return action;
		}
	}
}
