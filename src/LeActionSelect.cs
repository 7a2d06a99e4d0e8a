/*
 * Implements a choice action. On entry it hands the option texts to the engine handler with
 * SelectItem as the callback and waits; once an option is picked, it runs that option's inner
 * script step by step until the script ends. Options marked 리턴 show the choices again after their
 * script ends, instead of finishing the action. Three collections hold the texts, each option's
 * script index and the indices of returnable scripts. _MakeFromRawFile fills them from script
 * text, _Save and MakeFromFile round-trip them, and SaveState/LoadState keep which option is
 * running and how far it has progressed.
 */
using System.IO;
using System.Collections.Generic;
using System.Text;
/*
 * 선택 이벤트 : 선택된 항목에 지정된 [스크립트]를 실행합니다.
 * 리턴이 붙은 항목은 실행이 끝나면 다시 선택지를 보여줍니다.
 * 
 * 선택지
 * 		옵션1
 * 		{
 * 			...my Scrip lines
 * 		}
 * 		옵션2
 * 		{
 * 			...my Scrip lines
 * 		}
 * 		리턴
		옵션3
 * 		{
 * 			...my Scrip lines
 * 		}
 * 		리턴
 */

public class LeActionSelect : LeAction
{
    public delegate void SelectHandler(int index);
	
    /// <summary>
    /// Parallel with selectScriptIndexList: selectTextList[i] is the label of option i, and
    /// selectScriptIndexList[i] is the container index of that option's script.
    /// </summary>
    string[] selectTextList;					// 저장됨.
    int[] selectScriptIndexList; 				// 저장됨.
	/// <summary>
	/// Holds script indices, not option positions; SelectItem and ToString test membership by the
	/// chosen script's index.
	/// </summary>
	List<int> returnableScriptIndexList;		// 저장됨.
    
	// 아래 2개는 저장 됨.
    LeScript selectedScript;
    /// <summary>
    /// True while the running option is one marked 리턴.
    /// </summary>
    bool returnable;
	
    static string actionName = "선택지";
    protected override string ActionName { get { return actionName; } }

    public LeActionSelect()
    {
		returnableScriptIndexList = new List<int>();
    }

    LeScript CurrentScript
    {
        get 
        {
            return this.selectedScript; 
        }
        // Setting a non-null script calls InitAction on it, so each pick runs the script from its
        // start; setting null only clears the current choice.
        set 
        {
            this.selectedScript = value;
			if(this.selectedScript != null)
			{
				this.selectedScript.InitAction();
			}
        }
    }

    /// <summary>
    /// Clears any running choice and the return flag, then asks the handler to show the options;
    /// the action then waits for the handler to call SelectItem.
    /// </summary>
    protected override void _OnEntry()
	{
		this.CurrentScript = null;
		this.returnable = false;
		LEngine.Instance.HANDLER.OnSelectEvent(this.selectTextList, this.SelectItem);
	}
	
    /// <summary>
    /// index is the position of the picked option in selectTextList. After the script and its
    /// returnable flag are stored, FireActionMethod asks the engine to step actions again so
    /// OnAction can begin running the script.
    /// </summary>
    void SelectItem(int index)
    {
        int selectedScriptIndex = selectScriptIndexList[index];
        this.CurrentScript = LeScriptContainer.Instance[selectedScriptIndex];
        this.returnable = returnableScriptIndexList.Contains(selectedScriptIndex);
        LEngine.Instance.FireActionMethod();
    }

    /// <summary>
    /// With no script chosen, this returns Wait. With one, any state other than End is passed
    /// through. On End, a returnable option re-enters, which clears the script and shows the
    /// options again, then falls through to Wait; any other option clears the script and ends the
    /// action.
    /// </summary>
    public override ActionState OnAction() 
    {
        if(this.CurrentScript != null)
        {
            ActionState state = this.CurrentScript.Action();
            if(state == ActionState.End)
            {
                if(this.returnable)
                {
                    this._OnEntry();
                }
                else
                {
                    this.CurrentScript = null;
                    return ActionState.End;
                }
            }
            else
            {
                return state;
            }
        }
        return ActionState.Wait;
    }

    // 상태 세이브
    public override void SaveState(BinaryWriter writer)
    {
        writer.Write(returnable);
        if (selectedScript == null)
        {
            writer.Write(-1);
        }
        else
        {
            writer.Write(selectedScript.ScriptCode);
            selectedScript.SaveState(writer);
        }
    }

    // 상태 로드
    public override void LoadState(BinaryReader reader, int version)
    {
        // The base state is read before this action's own fields.
        base.LoadState(reader, version);

        this.returnable = reader.ReadBoolean();
        int lastExcutedIndex = reader.ReadInt32();
        // -1 means the options were on screen with nothing picked, so showing them again is handed
        // to KeepEvent instead of being done here.
        if (lastExcutedIndex == -1)
        {
            LeSceneSaveHelper.Instance.KeepEvent(
                delegate { LEngine.Instance.HANDLER.OnSelectEvent(selectTextList, SelectItem); }
            );
        }
        else
        {
            // The field is set directly instead of through CurrentScript, so InitAction is not run
            // on the script whose saved state is loaded next.
            this.selectedScript = LeScriptContainer.Instance[lastExcutedIndex];
            this.selectedScript.LoadState(reader, version);
        }
    }

    /// <summary>
    /// Writes three length-prefixed blocks, in this order: texts, option script indices, returnable
    /// indices; MakeFromFile reads them in the same order.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        int length = selectTextList.Length;
        writer.Write(length);
        foreach (string text in selectTextList)
        {
            writer.Write(text);
        }

        length = selectScriptIndexList.Length;
        writer.Write(length);
        foreach (int scriptIndex in selectScriptIndexList)
        {
            writer.Write(scriptIndex);
        }

        length = returnableScriptIndexList.Count;
        writer.Write(length);
        foreach (int scriptIndex in returnableScriptIndexList)
        {
            writer.Write(scriptIndex);
        }
    }
	
    public override string ToString(int depth)
	{
		string indent = GetDepthTab(depth);
        string indentActionArg = GetDepthTab(depth + 1);
		
		StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append(indent);
        stringBuilder.Append('/');
        stringBuilder.Append(actionName);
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
		
        // Each option is written as its label, then its script in braces two levels deeper, then a
        // 리턴 line when its script index is returnable, then a blank line.
        for(int i = 0, count = this.selectTextList.Length; i < count; ++i)
		{
            string arg = this.selectTextList[i];
            int scriptIndex = this.selectScriptIndexList[i];
            bool needReturn = this.returnableScriptIndexList.Contains(scriptIndex);

            stringBuilder.Append(indentActionArg);
            stringBuilder.Append(arg);
            stringBuilder.AppendLine();

            stringBuilder.Append(indentActionArg + "{"); // begin action
            stringBuilder.AppendLine();
        
		    stringBuilder.AppendLine(LeScriptContainer.Instance[scriptIndex].ToString(depth + 2));
		
            stringBuilder.Append(indentActionArg + "}"); // end action
            stringBuilder.AppendLine();
            
            if(needReturn)
            {
                stringBuilder.Append("리턴");
                stringBuilder.AppendLine();
            }
            
            stringBuilder.AppendLine();
        }

        stringBuilder.Append(indent + "}"); // end action
        stringBuilder.AppendLine();
		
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
            LeActionSelect action = new LeActionSelect();
			
            int length = reader.ReadInt32();
            action.selectTextList = new string[length];
            for (int i = 0; i < length; ++i)
                action.selectTextList[i] = reader.ReadString();

            int indexCount = reader.ReadInt32();
            action.selectScriptIndexList = new int[length];
            for (int i = 0; i < indexCount; ++i)
                action.selectScriptIndexList[i] = reader.ReadInt32();

            length = reader.ReadInt32();
            for (int i = 0; i < length; ++i)
                action.returnableScriptIndexList.Add(reader.ReadInt32());
				
            return action;
        }

        /// <summary>
        /// Every argument other than 리턴 becomes one option: its full argument text is the label,
        /// and its action list is compiled into an inner script. A 리턴 line marks the script
        /// compiled just before it. For example, 옵션1, 옵션2, 리턴, 옵션3, 리턴 with scripts a, b and c
        /// makes b and c returnable. A 리턴 that comes before any option records -1.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionSelect selectAction = new LeActionSelect();
            List<string> argList = new List<string>();
            List<int> scriptIndexList = new List<int>();
            int scriptIndex = -1;

            foreach (ArgumentStruct argStruct in actionStruct.innerArgList)
            {
                // A 리턴 line must consist of that single token; it adds no option of its own.
                if (argStruct.tokens != null && argStruct.tokens.Count == 1 
                    && argStruct.tokens[0] == "리턴")
                {
                    selectAction.returnableScriptIndexList.Add(scriptIndex);
                    continue;
                }

                string arg = argStruct.fullArgument.ToString();
                scriptIndex = indexer.AddInnerScript(argStruct.actionList, needRaw);
                                
                argList.Add(arg);
                scriptIndexList.Add(scriptIndex);
            }
            
            selectAction.selectTextList = argList.ToArray();
            selectAction.selectScriptIndexList = scriptIndexList.ToArray();
            return selectAction;
        }
    }
}
