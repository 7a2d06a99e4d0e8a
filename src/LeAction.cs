/*
 * Base for every script action, with the registry that turns parsed script text or saved binary
 * data into actions. Each concrete action registers a maker under its command name through
 * MakerDictionaryInit, which must have run before MakeAction, RawCreateScript or CreateScript look
 * names up. The raw path strips the shared body arguments for action number and deletion out of
 * the parsed structure before the subclass maker sees the rest, then stores them on the action;
 * the binary path reads the same shared fields in the order Save writes them. Play uses OnEntry,
 * OnAction and OnExit, and ToString renders an action back into script text.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Subclasses supply OnAction, their own save data in _Save, their text form, and the command name
/// that keys both the maker registry and the first field of Save.
/// </summary>
public abstract class LeAction
{
    public abstract ActionState OnAction();

    protected abstract void _Save(BinaryWriter writer);
    public abstract string ToString(int depth);

    protected abstract String ActionName
    {
        get;
    }

    /// <summary>
    /// -1 unless the raw body had an action number argument or a save supplied one.
    /// </summary>
    public int actionCode = -1;

    /// <summary>
    /// Set only by the makers: true when the raw body had a deletion argument with a jump target,
    /// or when a save recorded it.
    /// </summary>
    private bool isDeletedAction = false;
    public bool IsDeletedAction
    {
        get
        {
            return this.isDeletedAction;
        }
    }
    /// <summary>
    /// Code of the inner script built from the deletion argument's nested actions; -1 when that
    /// block was empty or there was no deletion.
    /// </summary>
    private int recoveryScriptCode = -1;
    public int RecoverScriptCode
    {
        get
        {
            return recoveryScriptCode;
        }
    }

    private int jumpActionCode = -1;
    public int JumpActionCode
    {
        get
        {
            return jumpActionCode;
        }
    }
    private int jumpScriptCode = -1;
    public int JumpScriptCode
    {
        get
        {
            return jumpScriptCode;
        }
    }

    public void OnEntry()
    {
        // _OnEntry : virtual로 정의되어 있는 가상 함수 원형이며, 
        // 각 자식(Child) Action에서 오버라이드 되어 구체화 되어 있다
        
        // 즉, OnEntry할 때 해당 Child Action의 _OnEntry() 를 호출함
        _OnEntry();
    }

    protected virtual void _OnEntry(){}

    /// <summary>
    /// Command name to maker; null until MakerDictionaryInit runs, after which each AddMaker adds
    /// one entry, and a name added twice would make Dictionary.Add throw.
    /// </summary>
    protected static Dictionary<string, LeActionMaker> makerDict;

    protected abstract class LeActionMaker
	{
        /// <summary>
        /// Example: a body argument with tokens 액션삭제 5 20 and a nested block gives a deleted action
        /// with jump action 5, jump script 20 and a recovery script code from the compressor; 액션삭제
        /// alone only switches a click delay off and stays in the argument list.
        /// </summary>
        public LeAction MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor compressor)
        {
            int actionId = -1;
            int jumpAction = -1; int jumpScriptCode = -1; int recoveryScriptCode = -1;
            bool isDeletedAction = false;
            bool clickDelayEnabled = true;

            List<ArgumentStruct> removeArgList = new List<ArgumentStruct>();
            foreach(var val in  actionStruct.innerArgList)
            {
                if(val.tokens == null) continue;
                if(val.tokens.Count <= 0) continue;

                string keyword = val.tokens[0];
                if(keyword == "액션번호")
                {
                    // int.Parse throws on a missing or non-numeric second token, so an action
                    // number must be given as a plain integer.
                    actionId = int.Parse(val.tokens[1]);
                    removeArgList.Add(val);
                }
                else if(keyword == "액션삭제")
                {
                    // Fewer than two tokens means a bare deletion keyword, which only clears the
                    // click delay flag and is not treated as a deletion.
                    if(2 > val.tokens.Count)
                    {
                        clickDelayEnabled = false;
                        continue;
                    }

                    isDeletedAction = true;
                    jumpAction = int.Parse(val.tokens[1]);
                    if(2 < val.tokens.Count)
                        jumpScriptCode = int.Parse(val.tokens[2]);

                    // The nested actions become a separate inner script in the compressor, and
                    // only its code is kept on this action.
                    if(0 != val.actionList.Count)
                        recoveryScriptCode = compressor.AddInnerScript(val.actionList, true);

                    removeArgList.Add(val);
                }
            }
            // Removal waits until after the loop because removing from innerArgList while
            // enumerating it would throw; the subclass maker then sees only its own arguments.
            for(int i = 0; i < removeArgList.Count; ++i)
            {
                actionStruct.innerArgList.Remove(removeArgList[i]);
            }

            // true marks the raw parse path for the subclass maker; MakeFromStruct passes false
            // for the same call.
            LeAction _action = _MakeFromRawFile(actionStruct, compressor, true);
            _action.actionCode = actionId;
            _action.isDeletedAction = isDeletedAction;
		    _action.jumpActionCode = jumpAction;
            _action.jumpScriptCode = jumpScriptCode;
            _action.recoveryScriptCode = recoveryScriptCode;

            // Only a click delay action reads the flag; every other action type ignores a bare
            // 액션삭제.
            if(_action is LeActionClickDelay)
            {
                LeActionClickDelay clickDelay = (LeActionClickDelay)_action;
                clickDelay.SetEnable(clickDelayEnabled);
            }

            return _action;
        }

        /// <summary>
        /// Unlike MakeFromRawFile this path leaves the shared body arguments in place and the
        /// action number and deletion fields at their defaults, and a null result is dropped rather
        /// than added; an override may add more than one action or none.
        /// </summary>
        public virtual void MakeFromStruct(ActionStruct actionStruct, List<LeAction> allActionList, LeScriptCompressor indexer)
        {
            LeAction _action = _MakeFromRawFile(actionStruct, indexer, false);
            if (_action != null)
                allActionList.Add(_action);
        }

        protected abstract LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw);
        public abstract LeAction MakeFromFile(BinaryReader reader);
	}

    public static void MakerDictionaryInit()
    {
        // Returns at once after the first build, so repeated calls keep one registry and never add
        // a name twice.
        if (makerDict != null) return;
        
        makerDict = new Dictionary<string, LeActionMaker>();

        LeActionAddDescription.AddMaker();

        LeActionAllClear.AddMaker();

        LeActionAlter.AddMaker();

        LeActionApprearance.AddMaker();

        LeActionApprearanceSetting.AddMaker();

        LeActionAreaSetting.AddMaker();

        LeActionAreaMove.AddMaker();

        LeActionBackLogToggle.AddMaker();

        LeActionCalculate.AddMaker();

        LeActionCameraMove.AddMaker();

        LeActionCameraRotate.AddMaker();

        LeActionCameraScale.AddMaker();

        LeActionCaseSetting.AddMaker();

        LeActionClueSetting.AddMaker();

        LeActionClickDelay.AddMaker();

        LeActionCommunication.AddMaker();

        LeActionComposeSetting.AddMaker();

        LeActionContainerSetting.AddMaker();

        LeActionConversion.AddMaker();

        LeActionDelay.AddMaker();

        LeActionDetectivePointChange.AddMaker();

        LeActionDetectivePointSetting.AddMaker();

        LeActionDetectivePointShow.AddMaker();

        LeActionDetectiveToggle.AddMaker();
        LeActionEnding.AddMaker();
        LeActionExit.AddMaker();

        LeActionFont.AddMaker();

        LeActionFontBold.AddMaker();

        LeActionFontColor.AddMaker();

        LeActionFontShadow.AddMaker();

        LeActionFontSize.AddMaker();

        LeActionHideTextWindow.AddMaker();

        LeActionIf.AddMaker();

        LeActionImageChange.AddMaker();

        LeActionInputString.AddMaker();

        LeActionInsert.AddMaker();

        LeActionInterrupt.AddMaker();

        LeActionLayerTranslate.AddMaker();

        LeActionLine.AddMaker();

        LeActionLink.AddMaker();

        LeActionMoveLevel.AddMaker();

        LeActionMulti.AddMaker();

        LeActionNewLine.AddMaker();

        LeActionPauseMusic.AddMaker();

        LeActionPersonSetting.AddMaker();

        LeActionPlayMusic.AddMaker();

        LeActionPointOut.AddMaker();

        LeActionProgress.AddMaker();

        LeActionRawMulti.AddMaker();

        LeActionRawProgress.AddMaker();

        LeActionRawSimpleScript.AddMaker();

        LeActionRotation.AddMaker();

        LeActionScale.AddMaker();

        LeActionScriptSetting.AddMaker();

        LeActionSelect.AddMaker();

        LeActionSendMessage.AddMaker();

        LeActionShowTextWindow.AddMaker();

        LeActionShowTextWindowSetting.AddMaker();

        LeActionSimpleScript.AddMaker();

        LeActionSimpleScriptInsert.AddMaker();

        LeActionSimpleScriptLink.AddMaker();

        LeActionSpaceBar.AddMaker();

        LeActionSpeechTarget.AddMaker();

        LeActionStageMove.AddMaker();

        LeActionStageSetting.AddMaker();

        LeActionStopMusic.AddMaker();

        LeActionSuggest.AddMaker();

        LeActionSystemMsgToggle.AddMaker();

        LeActionTargetOff.AddMaker();

        LeActionTargetOn.AddMaker();

        LeActionTestifySetting.AddMaker();

        LeActionTimer.AddMaker();

        LeActionTimerRemove.AddMaker();

        LeActionToggleTextWindow.AddMaker();

        LeActionTranslate.AddMaker();

        LeActionTriggerAdd.AddMaker();

        LeActionTriggerRemove.AddMaker();

        LeActionWindowClear.AddMaker();

        LeActionWrite.AddMaker();
	}

    /// <summary>
    /// Field order must match Save: name, action number, deletion flag, jump action, jump script,
    /// recovery script, then the subclass data read by MakeFromFile. A name with no maker returns
    /// null after the header fields have already been read.
    /// </summary>
    public static LeAction MakeAction(BinaryReader reader)
    {
        string actionName = reader.ReadString();
        int actionId = reader.ReadInt32();
        bool isDeletedAction = reader.ReadBoolean();
        int jumpActionCode = reader.ReadInt32();
        int jumpScriptCode = reader.ReadInt32();
        int recoveryScriptCode = reader.ReadInt32();

        if (makerDict.ContainsKey(actionName))
        {
            LeAction _action = makerDict[actionName].MakeFromFile(reader);
            if(_action == null)
                UnityEngine.Debug.Log("null Action. name : " + actionName);

            // Action에 index값을 할당한다.
            _action.actionCode = actionId;
            _action.isDeletedAction = isDeletedAction;
            _action.jumpActionCode = jumpActionCode;
            _action.jumpScriptCode = jumpScriptCode;
            _action.recoveryScriptCode = recoveryScriptCode;
            return _action;
        }

        return null;
    }

    /// <summary>
    /// Uses MakeFromRawFile, so shared body arguments are applied; actions whose name has no maker
    /// are skipped, and the extra actions are appended after the parsed ones.
    /// </summary>
    public static LeScript RawCreateScript(IEnumerable<ActionStruct> actionList, LeScriptCompressor compressor, params LeAction[] addListActionList)
    {
        List<LeAction> rtn = new List<LeAction>();
        foreach (ActionStruct val in actionList)
		{
            string actionName = val.name;
            if (makerDict.ContainsKey(actionName))
            {
                LeAction _action = makerDict[actionName].MakeFromRawFile(val, compressor);
                rtn.Add(_action);
            }
        }
        if (addListActionList != null)
        {
            foreach (LeAction val in addListActionList)
                rtn.Add(val);
        }

        return new LeScript(rtn.ToArray());
    }

    /// <summary>
    /// Uses MakeFromStruct, which adds to the list itself, so the result can hold more or fewer
    /// actions than the input; unknown names are skipped.
    /// </summary>
    public static LeScript CreateScript(IEnumerable<ActionStruct> actionList, LeScriptCompressor compressor, params LeAction[] addListActionList)
    {
        List<LeAction> rtn = new List<LeAction>();
        foreach (ActionStruct val in actionList)
		{
            string actionName = val.name;
            if (makerDict.ContainsKey(actionName))
            {
                makerDict[actionName].MakeFromStruct(val, rtn, compressor);
            }

        }
        if (addListActionList != null)
        {
            foreach (LeAction _action in addListActionList)
                rtn.Add(_action);
        }

        return new LeScript(rtn.ToArray());
    }

    protected LeAction()
    { }

    // Save the current action.
    // The Save must record an action id at first.
    // Next, you need to write an action specific members.
    public void Save(BinaryWriter writer)
    {
        // The command name goes first because MakeAction reads it to pick the maker before any
        // other field.
        writer.Write(ActionName);
        writer.Write(actionCode);
        writer.Write(isDeletedAction);
        writer.Write(jumpActionCode);
        writer.Write(jumpScriptCode);
        writer.Write(recoveryScriptCode);
        _Save(writer);
    }

    // Load the action state.
    // Basically the load is been executed on the action construction.
    // In case of a little difficult state constitution, the action use the LoadState.
    public virtual void LoadState(BinaryReader reader, int version){}

    // Save the action state.
    // Basically the save is been executed on the action Save().
    // In case of a little difficult state constitution, the action use the SaveState.
    public virtual void SaveState(BinaryWriter writer){}

    public virtual void OnExit() { }

    public override String ToString()
    {
        return ToString(0);
    }

    /// <summary>
    /// Example: depth 2 gives two tab characters, depth 0 an empty string.
    /// </summary>
    protected string GetDepthTab(int depth)
    {
        var stb = new System.Text.StringBuilder();
        for (int i = 0; i < depth; ++i)
            stb.Append('\t');
        return stb.ToString();
    }

    /// <summary>
    /// The body lines every action's text carries: its number and, for a deleted action, where it
    /// jumps and the script that recovers it.
    /// </summary>
    protected string GenericBodyString(int depth)
    {
        // Entries sit one tab deeper than the command line, and the recovery script two deeper, so
        // each nesting level of braces adds one tab.
        string tab = GetDepthTab(depth + 1);
        var stb = new System.Text.StringBuilder();
        stb.Append(tab).Append("액션번호 ").Append(actionCode).AppendLine();
        if (IsDeletedAction)
        {
            stb.Append(tab).Append("액션삭제 ").Append(JumpActionCode);
            if (JumpScriptCode != -1)
                stb.Append(' ').Append(JumpScriptCode);
            stb.AppendLine();
            if (RecoverScriptCode != -1)
                stb.Append(tab).Append('{').AppendLine()
                    .Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2)).AppendLine()
                    .Append(tab).Append('}').AppendLine();
        }
        return stb.ToString();
    }




}
