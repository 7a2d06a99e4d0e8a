/*
 * Defines a setting action that carries a script's number and that script's last action number,
 * and does nothing when it runs. The two values are parsed from 스크립트번호 and 최종액션번호 lines by
 * _MakeFromRawFile, or set directly by CreateScriptSetting. _Save writes them as two Int32s and
 * MakeFromFile reads them back in the same order. GetScriptCode lets a caller read just the script
 * number from a parsed action without building the object, and ToString writes both values back as
 * script text.
 */
using System.IO;
using System.Text;

/**
 * 스크립트 설정 이벤트 : [스크립트]는 다음과 같은 속성 값을 가지고 있습니다.
 * 
 * 스크립트번호 : 해당 스크립트의 번호
 * 최종액션번호 : 해당 스크립트의 마지막 액션번호
 * 
 * action:스크립트설정
 * {
 *     스크립트번호 1
 *     최종액션번호 100
 * }
 */
public class LeActionScriptSetting : LeAction
{
    // 아래 2개는 저장됨.
	int scriptCode;
	int lastActionCode;
	
    static string actionName = "스크립트설정";
    protected override string ActionName { get { return actionName; } }

	/// <summary>
	/// Read-only views: the values are set only by parsing, by loading from a file, or by
	/// CreateScriptSetting.
	/// </summary>
	public int ScriptCode { get { return scriptCode; } }
	public int LastActionCode { get { return lastActionCode; } }

	/// <summary>
	/// The header has no outer argument; after the action code and the optional deleted-action
	/// block, the two settings follow as key-value lines.
	/// </summary>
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
		
		// A deleted action also prints its jump target, and a recover script when
		// RecoverScriptCode is not -1.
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
		
		stringBuilder.Append(indentActionArg);
        stringBuilder.Append("스크립트번호");
        stringBuilder.Append(' ');
        stringBuilder.Append(this.scriptCode);
        stringBuilder.AppendLine();
		
		stringBuilder.Append(indentActionArg);
        stringBuilder.Append("최종액션번호");
        stringBuilder.Append(' ');
		stringBuilder.Append(this.lastActionCode);
		stringBuilder.AppendLine();

        stringBuilder.Append(indent + "}"); // end action
        stringBuilder.AppendLine();
		
		return stringBuilder.ToString();
	}
	
	/// <summary>
	/// Builds a setting without parsing; for example, CreateScriptSetting(1, 100) yields the same
	/// values that the 스크립트번호 1 / 최종액션번호 100 example in the header comment parses to.
	/// </summary>
	public static LeActionScriptSetting CreateScriptSetting(int scriptCode, int lastActionCode)
	{
		LeActionScriptSetting scriptSetting = new LeActionScriptSetting();

		scriptSetting.scriptCode = scriptCode;
		scriptSetting.lastActionCode = lastActionCode;

		return scriptSetting;
	}
	
	/// <summary>
	/// Holds data only, so running it ends immediately.
	/// </summary>
	public override ActionState OnAction() 
	{
		return ActionState.End;
	}
	
	/// <summary>
	/// Returns the number from the first 스크립트번호 line, or -1 when no such line exists. A line with
	/// no second token throws from the indexing, and a non-numeric value throws from int.Parse.
	/// </summary>
	public static int GetScriptCode(ActionStruct actionStruct)
	{
		foreach (ArgumentStruct argStruct in actionStruct.innerArgList)
		{
			// Lines with no tokens carry no key and are skipped.
			if(argStruct.tokens == null || argStruct.tokens.Count <= 0) continue;
			
			string key = argStruct.tokens[0];
			
			if(key == "스크립트번호")
			{
				return int.Parse(argStruct.tokens[1]);
			}
		}
		
		return -1;
	}
    
    // 액션 생성기를 맵에 등록.
    public static void AddMaker()
    {
        makerDict.Add(actionName, new ActionMaker());
    }

    /// <summary>
    /// The order must match MakeFromFile: script number first, then last action number.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(this.scriptCode);
        writer.Write(this.lastActionCode);
    }

	class ActionMaker : LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            return new LeActionScriptSetting
            {
                // 이 2개의 인자는 액션의 뼈대.
                scriptCode = reader.ReadInt32(), // 스크립트 번호(스크립트 레이블)
                lastActionCode = reader.ReadInt32() // 최후 액션 번호.
            };
        }

        /// <summary>
        /// Fields not given in the text keep the int default of 0. When a key repeats, the last
        /// line wins, whereas GetScriptCode stops at the first match.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionScriptSetting scriptSetting = new LeActionScriptSetting();

            foreach (ArgumentStruct argStruct in actionStruct.innerArgList)
            {
                if(argStruct.tokens == null || argStruct.tokens.Count <= 0) continue;

                string key = argStruct.tokens[0];

                if (key == "스크립트번호")
                {
                    scriptSetting.scriptCode = int.Parse(argStruct.tokens[1]);
                }
                else if(key == "최종액션번호")
                {
                    scriptSetting.lastActionCode = int.Parse(argStruct.tokens[1]);
                }
            }

            return scriptSetting;
        }
    }
}
