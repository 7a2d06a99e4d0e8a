/*
 * Defines the "사건설정" action. It fetches the case information for caseID, applies a list of
 * CaseChange objects to it in order, and reports the case to the engine handler with a visibility
 * transition code. Script inner lines map to change types: "대상" adds a target change and an image
 * change, "해금" adds an accessibility change, and "사건이름", "사건번호", "크기", "+", "-" and "-+" add name,
 * number, bound and description changes. Binary data stores the id, a count and each change.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class LeActionCaseSetting : LeAction {
    private static string actionName = "사건설정";
    private LeValue caseID;
    private List<CaseChange> changeList = new List<CaseChange> ();
    protected override string ActionName {
	get {
	    return actionName;
	}
    }
    public override ActionState OnAction () {

	LeCaseInfomation caseInfo =
	    LeCaseInfomationSaveHelper.Instance.GetCaseInfomation (
		    caseID.String);
	// visibility stays NONE unless an accessible change actually alters the case's visibility.
	// Moving to VISIBLE reports GET, moving to GONE reports LOST, and a later such change
	// overwrites an earlier one.
	int visibility = LeVisibility.NONE;
	foreach (var change in changeList) {
	    if (change is CaseAccessibleChange) {
		CaseAccessibleChange accessChange =
		    change as CaseAccessibleChange;
		int newVisibility = accessChange.Visibility;
		// The old value is read before change.OnChange below runs, so the comparison sees the
		// state from before this change is applied.
		int oldVisibility = caseInfo.Visibility;
		if (oldVisibility != newVisibility) {
		    if (newVisibility == LeVisibility.VISIBLE)
			visibility = LeVisibility.GET;
		    else if (newVisibility == LeVisibility.GONE)
			visibility = LeVisibility.LOST;
		}
	    }
	    change.OnChange (caseInfo);
	}
	LEngine.Instance.HANDLER.OnCaseRenewalEvent (
		caseID.String,
		visibility);
	// When the dictionary's system message toggle key is true, the action returns WaitEnd instead
	// of End.
	bool isToggleMode = LeDictionarySaveHelper.Instance.GetBoolValue (
		LeActionSystemMsgToggle.DICTIONARY_KEY);
	if (isToggleMode == true) {
	    return ActionState.WaitEnd;
	}
	return ActionState.End;
    }
    protected override void _Save (BinaryWriter writer) {
	caseID.Save (writer);
	int count = changeList.Count;
	writer.Write (count);
	foreach (var child in changeList) {
	    child.Save (writer);
	}
    }
    public override string ToString (int depth) {
	string tab = GetDepthTab (depth);
	string inTab = GetDepthTab (depth + 1);
	StringBuilder builder = new StringBuilder ();
	builder.Append (tab).Append ('/').Append (actionName).AppendLine ();
	builder.Append (tab).Append ('{').AppendLine ();
	builder.Append (GenericBodyString (depth));
	// The id is given only by 이름, outer arguments being ignored.
	builder.Append (inTab).Append ("이름 ").Append (caseID.RawString).AppendLine ();
	foreach (CaseChange change in changeList) {
	    // Each change renders itself at depth 0 and is indented here. A change that returns an
	    // empty string produces no line.
	    string line = change.ToString (0);
	    if (line.Length > 0)
		builder.Append (inTab).Append (line).AppendLine ();
	}
	builder.Append (tab).Append ('}').AppendLine ();
	return builder.ToString ();
    }
    public static void AddMaker () {
	LeAction.makerDict.Add (
		LeActionCaseSetting.actionName,
		new ActionMaker ());
    }
    private class ActionMaker : LeAction.LeActionMaker {
	public override LeAction MakeFromFile (BinaryReader reader) {
	    LeActionCaseSetting action = new LeActionCaseSetting ();
	    action.caseID = new LeValue (reader);
	    int count = reader.ReadInt32 ();
	    for (int i = 0; i < count; i++) {
		CaseChange change = CaseChange.CreateChage (reader);
		action.changeList.Add (change);
	    }
	    return action;
	}

	protected override LeAction _MakeFromRawFile (
		ActionStruct actionStruct,
		LeScriptCompressor indexer,
		bool needRaw) {
	    LeActionCaseSetting action = new LeActionCaseSetting ();
	    foreach (ArgumentStruct argStruct in actionStruct.innerArgList) {
		if (argStruct.tokens != null && argStruct.tokens.Count > 0) {
		    string firstToken = argStruct.tokens[0];
		    if (firstToken == "대상")
		    {
			// "대상" reads scope and name at positions 1 and 2, plus up to two optional images at 3
			// and 4. For example, "대상 s n a" gives img1 a and img2 null. Both changes are added
			// even when there are no images.
			LeValue scope = new LeValue (argStruct.tokens[1]);
			LeValue name = new LeValue (argStruct.tokens[2]);
			LeValue img1 = null;
			LeValue img2 = null;
			if (argStruct.tokens.Count >= 4)
			    img1 = new LeValue (argStruct.tokens[3]);
			if (argStruct.tokens.Count >= 5)
			    img2 = new LeValue (argStruct.tokens[4]);
			LeObjectKey key = new LeObjectKey (scope, name);
			action.changeList.Add (
				new CaseTargetChange (key));
			action.changeList.Add (
				new CaseImageChange (img1, img2));
		    }
		    else if (firstToken == "이름") {
			action.caseID = new LeValue (argStruct.tokens[1]);
		    }
		    else if (firstToken == "해금") {
			LeValue value =
			    new LeValue (argStruct.tokens[1]);
			CaseChange change =
			    new CaseAccessibleChange (value);
			action.changeList.Add (change);
		    }
		    else if (firstToken == "사건이름") {
			LeValue value =
			    new LeValue (argStruct.tokens[1]);
			CaseNameChange change =
			    new CaseNameChange (value);
			action.changeList.Add (change);
		    }
		    else if (firstToken == "사건번호") {
			LeValue value =
			    new LeValue (argStruct.tokens[1]);
			CaseNumberChange change =
			    new CaseNumberChange (value);
			action.changeList.Add (change);
		    }
		    else if (firstToken == "크기") {
			// "크기" needs four values after the keyword, which are passed to CaseBoundChange in
			// token order.
			LeValue value =
			    new LeValue (argStruct.tokens[1]);
			LeValue value2 =
			    new LeValue (argStruct.tokens[2]);
			LeValue value3 =
			    new LeValue (argStruct.tokens[3]);
			LeValue value4 =
			    new LeValue (argStruct.tokens[4]);
			CaseBoundChange change =
			    new CaseBoundChange (value, value2, value3,
				    value4);
			action.changeList.Add (change);
		    }
		    else if (firstToken == "+") {
			LeValue value =
			    new LeValue (argStruct.tokens[1]);
			CaseAddDescChange change =
			    new CaseAddDescChange (value);
			action.changeList.Add (change);
		    }
		    else if (firstToken == "-") {
			LeValue value =
			    new LeValue (argStruct.tokens[1]);
			CaseRemoveDescChange change =
			    new CaseRemoveDescChange (value);
			action.changeList.Add (change);
		    }
		    else if (firstToken == "-+") {
			LeValue value =
			    new LeValue (argStruct.tokens[1]);
			CaseClearSetDescChange change =
			    new CaseClearSetDescChange (value);
			action.changeList.Add (change);
		    }
		}
	    }
	    return action;
	}
    }
}
