/*
 * Defines the "변수연산" action. It combines two operands with an LeNumberOperator.Calc delegate and
 * stores the integer result as a variable named by valueName. Each operand is first looked up as a
 * variable name and replaced by that variable's string value when one exists, so literals and
 * variable names are written the same way. The operator is saved as an index from
 * LeNumberOperator.GetCalculatorIndex and restored with GetCalculator, followed by the three
 * LeValues in the same order.
 */
using System;
using System.IO;
using System.Text;

public class LeActionCalculate : LeAction {
    private static string actionName = "변수연산";
    private LeNumberOperator.Calc calc;
    private LeValue value1;
    private LeValue value2;
    private LeValue valueName;
    protected override string ActionName {
	get {
	    return actionName;
	}
    }
    /// <summary>
    /// Each operand falls back to its own text when no variable has that name. For example, if
    /// variable a holds "5" and the other operand's text is "3", Invoke receives "5" and "3".
    /// </summary>
    private int RESULT {
	get {
	    string value1 = this.value1.String;
	    string value2 = this.value2.String;
	    LeVariable v1 = LeSaveManager.Instance.VariableSaveHelper
		.GetValue (value1);
	    LeVariable v2 = LeSaveManager.Instance.VariableSaveHelper
		.GetValue (value2);
	    if (v1 != null)
		value1 = v1.StringValue;
	    if (v2 != null)
		value2 = v2.StringValue;
	    int result = calc.Invoke (value1, value2);
	    return result;
	}
    }
    public override ActionState OnAction () {
	// The int result is converted with ToString, so the stored variable holds its decimal text
	// under the name given by valueName.String.
	LeSaveManager.Instance.VariableSaveHelper.AddValue (
		valueName.String,
		RESULT.ToString ());
	return ActionState.End;
    }
    protected override void _Save (BinaryWriter writer) {
	int calcIndex = LeNumberOperator.GetCalculatorIndex (calc);
	writer.Write (calcIndex);
	value1.Save (writer);
	value2.Save (writer);
	valueName.Save (writer);
    }
    public override string ToString (int depth) {
	string tab = GetDepthTab (depth);
	string childTab = GetDepthTab (depth + 1);
	StringBuilder builder = new StringBuilder ();
	builder.Append (tab);
	builder.Append ('/');
	builder.Append (actionName);
	builder.AppendLine ();
	builder.Append (tab + "{");
	builder.AppendLine ();

	builder.Append (childTab);
	builder.Append ("액션번호 ");
	builder.Append (actionCode);
	builder.AppendLine ();
	if (IsDeletedAction) {
	    builder.Append (childTab);
	    builder.Append ("액션삭제 ");
	    builder.Append (JumpActionCode);
	    if (JumpScriptCode != -1) {
		builder.Append (' ');
		builder.Append (JumpScriptCode);
	    }
	    builder.AppendLine ();
	    if (RecoverScriptCode != -1) {
		builder.Append (childTab + "{");
		builder.AppendLine ();
		builder.Append (
			LeScriptContainer.Instance[RecoverScriptCode]
			.ToString (depth + 2));
		builder.AppendLine ();
		builder.Append (childTab + "}");
		builder.AppendLine ();
	    }
	}

	builder.Append (childTab);
	builder.Append ("대상 ");
	builder.Append (valueName.RawString);
	builder.AppendLine ();
	builder.Append (childTab);
	builder.Append ("연산 ");
	builder.Append (value1.RawString);
	builder.Append (' ');
	builder.Append (LeNumberOperator.GetCalcName (calc));
	builder.Append (' ');
	builder.Append (value2.RawString);
	builder.AppendLine ();
	builder.Append (tab + "}");
	builder.AppendLine ();
	return builder.ToString ();
    }
    public static void AddMaker () {
	LeAction.makerDict.Add (
		LeActionCalculate.actionName,
		new LeActionCalculate.ActionMaker ());
    }
    private class ActionMaker : LeAction.LeActionMaker {
	public override LeAction MakeFromFile (BinaryReader reader) {
	    LeActionCalculate action = new LeActionCalculate ();
	    int calcIndex = reader.ReadInt32 ();
	    action.calc = LeNumberOperator.GetCalculator (calcIndex);
	    action.value1 = new LeValue (reader);
	    action.value2 = new LeValue (reader);
	    action.valueName = new LeValue (reader);
	    return action;
	}

	protected override LeAction _MakeFromRawFile (
		ActionStruct actionStruct,
		LeScriptCompressor indexer,
		bool needRaw) {
	    // Fields whose line is missing stay null, and only lines whose first token is recognised
	    // are used.
	    LeActionCalculate action = new LeActionCalculate ();
	    foreach (var argStruct in actionStruct.innerArgList) {
		if (argStruct.tokens != null && argStruct.tokens.Count > 0) {
		    string firstToken = argStruct.tokens[0];
		    // The "연산" line is read by position as left operand, operator name, right operand. For
		    // example, tokens "연산 x op y" give value1 x, calc from op and value2 y. Fewer than
		    // four tokens throws from the list indexer.
		    if (firstToken == "연산") {
			action.value1 = new LeValue (argStruct.tokens[1]);
			action.value2 = new LeValue (argStruct.tokens[3]);
			action.calc = LeNumberOperator.GetCalculator (
				argStruct.tokens[2]);
		    }
		    else if (firstToken == "대상") {
			action.valueName = new LeValue (argStruct.tokens[1]);
		    }
		}
	    }
	    return action;
	}
    }
}
