/*
 * Applies a list of changes to a named drawable without making it appear. Parsing, binary saving
 * and loading, and text output have the same shape as the appearance command, and the parser reads
 * the same inner keywords apart from CG. OnAction only fetches the drawable through the save
 * manager, applies each change in list order and returns End. It does not set visibility, check
 * the layer, register the drawable as showing or raise the draw-start event.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class LeActionApprearanceSetting : LeAction
{
	/// <summary>
	/// Name under which the drawable is fetched. OnAction evaluates its String, while GetSavedName
	/// and ToString return its RawString.
	/// </summary>
	private LeValue savedName;
	/// <summary>
	/// Changes in application order. They are appended in script order, with the combined 대상 target
	/// change always last.
	/// </summary>
	private List<DrawableChange> changeList = new List<DrawableChange>();
	
	private static string actionName = "등장설정"; 

    protected override string ActionName { get { return actionName; } }
    /// <summary>
    /// The accessors expose the change list for reading. GetDrawableChange uses the List indexer,
    /// so an index outside 0 to count-1 throws.
    /// </summary>
    public int DrawableChangeCount { get { return changeList.Count; } }
    public string GetSavedName { get { return savedName.RawString; } }
    
    public DrawableChange GetDrawableChange(int index)
    {
        return changeList[index];
    }
    
    #region ILeActionWithBase implementation

    /// <summary>
    /// Unlike the appearance command, nothing here touches visibility or the scene. The changes are
    /// applied to the drawable in list order and nothing else happens.
    /// </summary>
    public override ActionState OnAction()
    {
        var savingName = savedName.String;
        var drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(savingName);

        // 변환을 한다
        foreach (var change in changeList)
        {
            change.OnChange(drawable);
        }
        
        // End is returned at once, so no waiting state follows this command.
        return ActionState.End;
    }

    #endregion
    
    /// <summary>
    /// Layout is the name, an Int32 change count, then each change. MakeFromFile reads this exact
    /// order back through DrawableChange.CreateChage.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        savedName.Save(writer);

        var len = changeList.Count;
        writer.Write(len);
        foreach (var change in changeList)
        {
            change.Save(writer);
        }
    }
    
    #region ILeActionWithBase implementation

    /// <summary>
    /// Writes the keyword and raw name, then a braced block with the action code, the deletion
    /// details when the action is deleted, and one line per change. Each change line gets the inner
    /// indent and is rendered with depth+2, where the appearance command passes depth+1.
    /// </summary>
    public override string ToString(int depth)
    {
        string head = GetDepthTab(depth);
        string innerHead = GetDepthTab(depth + 1);
        
        StringBuilder sb = new StringBuilder();
        sb.Append(head);
        sb.Append('/');
        sb.Append(actionName);
        
        sb.Append(' ');
        sb.Append(savedName.RawString);
        sb.AppendLine();

        sb.Append(head + "{"); sb.AppendLine();
        
        sb.Append(innerHead);
        sb.Append("액션번호 ");
        sb.Append(actionCode);
        sb.AppendLine();

		if (IsDeletedAction)
		{
			sb.Append(innerHead);
			sb.Append("액션삭제 ");
			sb.Append(JumpActionCode);
            // A jump script code of -1 means none, so only the jump action code is written in that
            // case.
            if(JumpScriptCode != -1)
            {
                sb.Append(' ');
                sb.Append(JumpScriptCode);
            }
			sb.AppendLine();

			// When a recover script exists, it is looked up in LeScriptContainer and printed
			// inside its own braces two levels deeper than this command.
			if(RecoverScriptCode != -1)
			{
				sb.Append(innerHead + "{"); sb.AppendLine();
				sb.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
				sb.AppendLine();
				sb.Append(innerHead + "}"); sb.AppendLine();
			}
		}

        foreach (var change in changeList)
        {
            sb.Append(innerHead);
            sb.Append(change.ToString(depth + 2));
            sb.AppendLine();
        }

        sb.Append(head + "}");// 탭을 고려한 다음 아웃블럭 닫기
		sb.AppendLine();
        
        return sb.ToString();
    }
    
    #endregion
    /// <summary>
    /// Registers ActionMaker under the command keyword so that scripts using it build this class.
    /// </summary>
    public static void AddMaker()
    {
		LeAction.makerDict.Add(actionName, new ActionMaker());
    }

    class ActionMaker : LeActionMaker
    {
        /// <summary>
        /// Mirror of _Save: the name, the count, then that many changes, each rebuilt from the
        /// stream by CreateChage.
        /// </summary>
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            var action = new LeActionApprearanceSetting();
            action.savedName = new LeValue(reader);

            var len = reader.ReadInt32();
            for (var i = 0; i < len; ++i)
            {
                var change = DrawableChange.CreateChage(reader);
                action.changeList.Add(change);
            }

            return action;
        }

        /// <summary>
        /// Builds the action from parsed text in the same way as the appearance command: outer
        /// arguments first, then one change per recognised inner line, then the collected target
        /// entries. A name is required.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor compressor,
            bool needRaw)
        {
            var action = new LeActionApprearanceSetting();

            // Holds the entries of every 대상 line. They are merged into one target change after all
            // lines are read.
            var imageInfoList = new List<LeDrawable.ImageInfo>();

            // The outer arguments after the name (image, second image argument, choker) become the
            // first image change, as in the appearance command.
            if (actionStruct.outerArgList.Count > 0)
            {
                action.savedName = new LeValue(actionStruct.outerArgList[0]);

                if (actionStruct.outerArgList.Count > 1)
                {
                    var stand = new LeValue(actionStruct.outerArgList[1]);

                    string face = null;
                    string choker = null;
                    if (actionStruct.outerArgList.Count > 2)
                    {
                        face = actionStruct.outerArgList[2];
                    }
                    if (actionStruct.outerArgList.Count > 3)
                    {
                        choker = actionStruct.outerArgList[3];
                    }

                    var faceValue = new LeValue(face);
                    var chokerValue = new LeValue(choker);


                    var change = new DrawableImageChange(stand, faceValue, chokerValue);
                    action.changeList.Add(change);
                }
            }

            foreach (var arg in actionStruct.innerArgList)
            {
                if (arg.tokens != null && arg.tokens.Count > 0)
                {
                    // The first token picks the change. A first token matching no branch,
                    // including CG, is skipped without error.
                    var saveToken = arg.tokens[0];

                    // The inner image-change form takes up to three tokens after 교체, and each
                    // missing token becomes LeValue(null).
                    if (saveToken == "교체")
                    {
                        string stand = null;
                        string face = null;
                        string choker = null;

                        if (arg.tokens.Count > 1)
                        {
                            stand = arg.tokens[1];
                        }
                        else
                        {
                            stand = null;
                        }

                        if (arg.tokens.Count > 2)
                        {
                            face = arg.tokens[2];
                        }
                        else
                        {
                            face = null;
                        }

                        if (arg.tokens.Count > 3)
                        {
                            choker = arg.tokens[3];
                        }
                        else
                        {
                            choker = null;
                        }

                        var standValue = new LeValue(stand);
                        var faceValue = new LeValue(face);
                        var chokerValue = new LeValue(choker);

                        var change = new DrawableImageChange(standValue, faceValue, chokerValue);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "대상")
                    {
                        // A nested action named KEY_ARRAY_ARG switches to the array form, where
                        // each inner line is tag, id and up to three image arguments. Only the
                        // first such nested action is read. Otherwise the inline form takes tag
                        // and id from tokens 1 and 2.
                        bool isArray = false;
                        foreach (var innerAction in arg.actionList)
                        {
                            // Logs every nested action name under a 대상 line, whether or not it
                            // matches.
                            Debug.Log("innerAction.name : " + innerAction.name);

                            if (innerAction.name.Equals(LeScriptCompiler.KEY_ARRAY_ARG))
                            {
                                isArray = true;
                                
                                foreach (var innerArg in innerAction.innerArgList)
                                {
                                    var tag = new LeValue(innerArg.tokens[0]);
                                    var id = new LeValue(innerArg.tokens[1]);
                                    
                                    string stand = null;
                                    string face = null;
                                    string choker = null;
                                    
                                    
                                    // The >= tests mean 3 tokens set the first image argument
                                    // only, and 5 tokens set all three.
                                    if (innerArg.tokens.Count >= 3)
                                    {
                                        stand = innerArg.tokens[2];
                                    }
                                    else
                                    {
                                        stand = null;
                                    }
                                
                                    if (innerArg.tokens.Count >= 4)
                                    {
                                        face = innerArg.tokens[3];
                                    }
                                    else
                                    {
                                        face = null;
                                    }
                                    
                                    if (innerArg.tokens.Count >= 5)
                                    {
                                        choker = innerArg.tokens[4];
                                    }
                                    else
                                    {
                                        choker = null;
                                    }
                                    
                                    
                                    var standValue = new LeValue(stand);
                                    var faceValue = new LeValue(face);
                                    var chokerValue = new LeValue(choker);
                                    
                                    
                                    var key = new LeObjectKey(tag, id);
                                    var info = new LeDrawable.ImageInfo(key, standValue, faceValue, chokerValue);
                                    imageInfoList.Add(info);
                                }

                                break;
                            }
                        }

                        // Reached only when no nested action matched, so the inline and array
                        // forms never both add entries for one line.
                        if (!isArray)
                        {
                            var tag = new LeValue(arg.tokens[1]);
                            var id = new LeValue(arg.tokens[2]);

                            string stand = null;
                            string face = null;
                            string choker = null;


                            if (arg.tokens.Count >= 4)
                            {
                                stand = arg.tokens[3];
                            }
                            else
                            {
                                stand = null;
                            }

                            if (arg.tokens.Count >= 5)
                            {
                                face = arg.tokens[4];
                            }
                            else
                            {
                                face = null;
                            }

                            if (arg.tokens.Count >= 6)
                            {
                                choker = arg.tokens[5];
                            }
                            else
                            {
                                choker = null;
                            }


                            var standValue = new LeValue(stand);
                            var faceValue = new LeValue(face);
                            var chokerValue = new LeValue(choker);


                            var key = new LeObjectKey(tag, id);
                            var info = new LeDrawable.ImageInfo(key, standValue, faceValue, chokerValue);
                            imageInfoList.Add(info);
                        }
                    }
                    else if (saveToken == "이름")
                    {
                        // An inner 이름 line replaces the outer name, and the last such line wins.
                        action.savedName = new LeValue(arg.tokens[1]);
                    }
                    else if (saveToken == "레이어")
                    {
                        // Takes the layer ID and depth as the two tokens after the keyword.
                        var layerID = new LeValue(arg.tokens[1]);
                        var objectDepth = new LeValue(arg.tokens[2]);


                        var change = new DrawableLayerChange(layerID, objectDepth);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "위치")
                    {
                        var x = new LeValue(arg.tokens[1]);
                        var y = new LeValue(arg.tokens[2]);

                        var change = new DrawablePositionChange(x, y);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "스케일")
                    {
                        var w = new LeValue(arg.tokens[1]);
                        var h = new LeValue(arg.tokens[2]);

                        var change = new DrawableScaleChange(w, h);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "회전")
                    {
                        var p = new LeValue(arg.tokens[1]);
                        var change = new DrawableRotationChange(p);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "크기")
                    {
                        var w = new LeValue(arg.tokens[1]);
                        var h = new LeValue(arg.tokens[2]);

                        var change = new DrawableSizeChange(w, h);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "페이드인")
                    {
                        var ct = new LeValue(arg.tokens[1]);

                        var change = new DrawableFadeInChange(ct);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "페이드아웃")
                    {
                        var ct = new LeValue(arg.tokens[1]);

                        var change = new DrawableFadeOutChange(ct);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "색상")
                    {
                        var red = new LeValue(arg.tokens[1]);
                        var green = new LeValue(arg.tokens[2]);
                        var blue = new LeValue(arg.tokens[3]);
                        var alpha = new LeValue(arg.tokens[4]);

                        var change = new DrawableColorChange(red, green, blue, alpha);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "알파")
                    {
                        var alpha = new LeValue(arg.tokens[1]);

                        var change = new DrawableAlphaChange(alpha);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "클릭")
                    {
                        // With no nested actions the offset stays -1. Otherwise the compressor
                        // registers the nested actions as an inner script and the returned offset
                        // is stored in the change.
                        int scriptOffset = -1;
                        if (arg.actionList.Count == 0)
                        {
                            scriptOffset = -1;
                        }
                        else
                        {
                            scriptOffset = compressor.AddInnerScript(arg.actionList, needRaw);
                        }

                        var change = new DrawableClickScriptChange(scriptOffset);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "프레임속도")
                    {
                        var i = new LeValue(arg.tokens[1]);
                        var change = new DrawableFrameDelayChange(i);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "반복")
                    {
                        var i = new LeValue(arg.tokens[1]);
                        var change = new DrawableRepeatChange(i);
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "포인트이름")
                    {
                        // The point name is optional. When only the keyword is given, the change
                        // receives LeValue(null).
                        string i = null;
                        if (arg.tokens.Count > 1)
                        {
                            i = arg.tokens[1];
                        }

                        var change = new DrawablePointNameChange(new LeValue(i));
                        action.changeList.Add(change);
                    }
                    else if (saveToken == "나인패치")
                    {
                        DrawableNinePatchChange change = null;
                        // Seven or more tokens select the six-argument nine-patch form. Anything
                        // shorter falls back to the parameterless change and drops the given
                        // tokens.
                        if (arg.tokens.Count > 6)
                        {
                            var tx = new LeValue(arg.tokens[1]);
                            var ty = new LeValue(arg.tokens[2]);
                            var tw = new LeValue(arg.tokens[3]);
                            var th = new LeValue(arg.tokens[4]);
                            var w = new LeValue(arg.tokens[5]);
                            var h = new LeValue(arg.tokens[6]);
                            change = new DrawableNinePatchChange(tx, ty, tw, th, w, h);
                        }
                        else
                        {
                            change = new DrawableNinePatchChange();
                        }

                        action.changeList.Add(change);
                    }
                }
            }

            // Checked after every line is read, so either an outer argument or an inner 이름 line
            // can provide the name.
            if (action.savedName == null)
                throw new LeParseError("이름이 정해지지 않았습니다.\n" + actionStruct.ToString(0));

            // Appended after all other changes, so target entries are applied last regardless of
            // where the 대상 lines stand in the script.
            if (imageInfoList.Count > 0)
            {
                var change = new DrawableTargetChange(imageInfoList.ToArray());
                action.changeList.Add(change);
            }

            return action;
        }
    }
}
