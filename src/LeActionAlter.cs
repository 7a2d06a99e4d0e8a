/*
 * Writes a named script variable through the save manager's variable helper when the command runs.
 * The maker builds the action from parsed script text, _Save and MakeFromFile keep one binary
 * layout, and ToString writes the command back as script text. OnAction calls SetValue, which
 * picks a case from the first value token. The cases are an integer that sets or adds, the 난수
 * token for a random number, the ending-count macro token, and plain tokens stored as text.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class LeActionAlter : LeAction
{
    /// <summary>
    /// Variable key. SetValue reads its String, while ToString writes its RawString.
    /// </summary>
    private LeValue valueName;
    /// <summary>
    /// Tokens of the 값 line in script order. The first one selects the case in SetValue.
    /// </summary>
    private LeValue[] values;



	/// <summary>
	/// Command keyword. AddMaker uses it as the registration key, and ToString writes it at the
	/// head of the command text.
	/// </summary>
	private static string actionName = "변수"; 

    protected override string ActionName { get { return actionName; } }

    /// <summary>
    /// The cases are tried in order, so a token that parses as an integer never reaches the 난수 or
    /// macro checks.
    /// </summary>
    private void SetValue()
    {
        var valueString = values[0].String;
        int v;
        if (Int32.TryParse(valueString, out v))
        {
            // 만약 뒤에 수치를 더해주는 거라면
            var action = valueString[0];
            // Int32.TryParse accepts a leading sign, so a signed token is added to the stored
            // value: 10 with "+3" becomes 13, and 10 with "-3" becomes 7. A variable that does not
            // exist yet counts as 0. An unsigned "5" simply stores 5.
            if (action == '+' || action == '-')
            {
                var prevVariable = LeSaveManager.Instance.VariableSaveHelper.GetValue(valueName.String);
                int prev = 0;
                if (prevVariable != null)
                {
                    prev = prevVariable.IntValue;
                }

                v += prev;
            }
            LeSaveManager.Instance.VariableSaveHelper.AddValue(valueName.String, v.ToString());
        }
        else if (valueString == "난수")
        {
            var rangeMax = values[1].Int;
            // The int overload of Random.Range excludes its maximum, so this gives 0 to
            // rangeMax-1, and the increment shifts it to 1 to rangeMax. With rangeMax 6 the stored
            // value is one of 1 to 6.
            var value = UnityEngine.Random.Range(0, rangeMax);
            ++value;
            LeSaveManager.Instance.VariableSaveHelper.AddValue(valueName.String, value.ToString());
        }
        else // 그냥 스트링이라면
        {
            // The name argument is the key. With several values, the stored value is all value
            // tokens joined by spaces.
            if (values.Length == 1)
			{
				var val = valueName.String;

                // The macro token is replaced by a count before storing, so the variable receives
                // a number. This check exists only in the single-value branch.
                if (valueString == "엔딩_수집_숫자_메크로")
                {
                    var openEndingCount = 0;

                    var chapterIndexList = LeEnvironment.Instance.GetChapterIndexList();
                    // Only chapter 3 endings numbered 8 and chapter 4 endings numbered 11 are
                    // counted, each adding one when it is open. Every other chapter adds nothing.
                    foreach (var chapterIndex in chapterIndexList)
                    {
                        if (chapterIndex == 3)
                        {
                            var chInfo = LeEnvironment.Instance.GetChapterInfo(chapterIndex);
                            var endingNumList = chInfo.GetEndingNumberList();
                            foreach (var endingNum in endingNumList)
                            {
                                var endingInfo = chInfo.GetEndingInfo(endingNum);
                                if (endingInfo.isOpen && endingInfo.EndingNumber == 8)
                                {
                                    openEndingCount += 1;
                                }
                            }
                        }
                        else if (chapterIndex == 4)
                        {
                            var chInfo = LeEnvironment.Instance.GetChapterInfo(chapterIndex);
                            var endingNumList = chInfo.GetEndingNumberList();
                            foreach (var endingNum in endingNumList)
                            {
                                var endingInfo = chInfo.GetEndingInfo(endingNum);
                                if (endingInfo.isOpen && endingInfo.EndingNumber == 11)
                                {
                                    openEndingCount += 1;
                                }
                            }
                        }
                    }

                    valueString = openEndingCount.ToString();


                }
				
				LeSaveManager.Instance.VariableSaveHelper.AddValue(val, valueString);
			}
            else
            {
				var sb = new StringBuilder();
				foreach (var value in values)
				{
					sb.Append(value.String);
					sb.Append(' ');
				}
                // Trim removes only the trailing space added after the last token. Example:
                // "a","b" becomes the value "a b".
                var joined = sb.ToString().Trim();

				LeSaveManager.Instance.VariableSaveHelper.AddValue(valueName.String, joined);
			}
        }
    }

    /// <summary>
    /// Rebuilds the script text: the keyword and raw name, then a braced block. The block holds the
    /// raw value tokens after 값 and the action code. For a deleted action it also holds the 액션삭제
    /// line with its jump codes and the recover script nested at depth+2. A code of -1 means none
    /// and is left out.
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
        sb.Append(valueName.RawString);
        sb.AppendLine();

        sb.Append(head + "{"); sb.AppendLine();
        
        
        sb.Append(innerHead);
        sb.Append("값 ");
        sb.Append(values[0].RawString);
        for(var i = 1; i < values.Length; ++i) 
        {
            sb.Append(' ');
            sb.Append(values[i].RawString);
        }
        sb.AppendLine();
        
        sb.Append(innerHead);
        sb.Append("액션번호 ");
        sb.Append(actionCode);
        sb.AppendLine();
     
		if (IsDeletedAction)
		{
			sb.Append(innerHead);
			sb.Append("액션삭제 ");
			sb.Append(JumpActionCode);
            if(JumpScriptCode != -1)
            {
                sb.Append(' ');
                sb.Append(JumpScriptCode);
            }
			sb.AppendLine();

			if(RecoverScriptCode != -1)
			{
				sb.Append(innerHead + "{"); sb.AppendLine();
				sb.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
				sb.AppendLine();
				sb.Append(innerHead + "}"); sb.AppendLine();
			}
		}
        

        sb.Append(head + "}");// 탭을 고려한 다음 아웃블럭 닫기
		sb.AppendLine();
        
        return sb.ToString();
    }

    /// <summary>
    /// A variable write completes at once, so End is returned right after SetValue.
    /// </summary>
    public override ActionState OnAction()
    {
        SetValue();
        return ActionState.End;
    }

    /// <summary>
    /// Registers ActionMaker under the command keyword, so scripts using that keyword are built by
    /// this class.
    /// </summary>
    public static void AddMaker()
    {
		LeAction.makerDict.Add(actionName, new ActionMaker());
    }

    /// <summary>
    /// Layout is the name, an Int32 value count, then each value. MakeFromFile reads them in the
    /// same order, so the two must change together.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        valueName.Save(writer);

        int valueLen = values.Length;
        writer.Write(valueLen);
        foreach(var value in values)
        {
            value.Save(writer);
        }
    }
    
    


    class ActionMaker : LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            var action = new LeActionAlter();
            action.valueName = new LeValue(reader);

            var valLen = reader.ReadInt32();
            action.values = new LeValue[valLen];
            for (int i = 0; i < valLen; ++i)
            {
                action.values[i] = new LeValue(reader);
            }

            return action;
        }

        /// <summary>
        /// The first outer argument names the variable, and an inner 이름 line replaces it. Every
        /// token after 값 becomes a value.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            var action = new LeActionAlter();
            if (actionStruct.outerArgList.Count > 0)
            {
                action.valueName = new LeValue(actionStruct.outerArgList[0]);
            }

            foreach (var arg in actionStruct.innerArgList)
            {
                if (arg.tokens != null && arg.tokens.Count > 0)
                {
                    var saveToken = arg.tokens[0];

                    if (saveToken == "이름")
                    {
                        action.valueName = new LeValue(arg.tokens[1]);
                    }
                    else if (saveToken == "값")
                    {
                        int valueCount = arg.tokens.Count;
                        // Each 값 line allocates a new array, so when several 값 lines are given the
                        // last one wins.
                        action.values = new LeValue[valueCount - 1];
                        for (int i = 1; i < valueCount; ++i)
                        {
                            action.values[i - 1] = new LeValue(arg.tokens[i]);
                        }
                    }
                }
            }

            // Parsing fails when no 값 line was seen, so a built action always carries a values
            // array.
            if (action.values == null)
                throw new LeParseError("값이 없습니다.");         

            return action;
        }
    }
}
