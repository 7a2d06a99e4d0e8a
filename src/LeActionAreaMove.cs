/*
 * Defines the "지역이동" action. When run, it stores its area value in the dictionary save data under
 * LeActionAreaSetting.AREA_NAME and finishes at once. AddMaker registers a nested maker in
 * LeAction.makerDict, so the action can be rebuilt in two ways: from binary data, where _Save and
 * MakeFromFile agree on a single LeValue, or from parsed script text, which must supply exactly
 * one outer argument. ToString writes the action back in script form with its action code and any
 * deletion jump data.
 */
using System;
using System.IO;
using System.Text;

public class LeActionAreaMove : LeAction {
    private static string actionName = "지역이동";
    private LeValue AreaID;
    protected override string ActionName {
	get {
	    return actionName;
	}
    }
    public override ActionState OnAction () {
	// Stores AreaID.String, while ToString prints AreaID.RawString. Returning ActionState.End lets
	// the script go on without waiting.
	LeSaveManager.Instance.DictionarySaveHelper.SetValue (
		LeActionAreaSetting.AREA_NAME,
		AreaID.String);
	return ActionState.End;
    }
    protected override void _Save (BinaryWriter writer) {
	AreaID.Save (writer);
    }
    public override string ToString (int depth) {
	string tab = GetDepthTab (depth);
	string childTab = GetDepthTab (depth + 1);
	StringBuilder builder = new StringBuilder ();
	builder.Append (tab);
	builder.Append ('/');
	builder.Append (actionName);
	builder.Append (' ');
	builder.Append (AreaID.RawString);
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

	builder.Append (tab + "}");
	builder.AppendLine ();
	return builder.ToString ();
    }
    public static void AddMaker () {
	LeAction.makerDict.Add (
		LeActionAreaMove.actionName,
		new ActionMaker ());
    }
    private class ActionMaker : LeAction.LeActionMaker {
	public override LeAction MakeFromFile (BinaryReader reader) {
	    LeActionAreaMove action = new LeActionAreaMove ();
	    action.AreaID = new LeValue (reader);
	    return action;
	}

	protected override LeAction _MakeFromRawFile (
		ActionStruct actionStruct,
		LeScriptCompressor indexer,
		bool needRaw) {
	    LeActionAreaMove action = new LeActionAreaMove ();
	    // Any count other than one, including zero, throws LeParseError, so a parsed action always
	    // has AreaID set.
	    if (actionStruct.outerArgList.Count == 1)
		action.AreaID = new LeValue (actionStruct.outerArgList[0]);
	    else
		throw new LeParseError ("필요한 인자 수가 많거나 부족합니다.");
	    return action;
	}
    }
}
