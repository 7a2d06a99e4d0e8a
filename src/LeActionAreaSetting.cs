/*
 * Defines the "지역설정" action. It fetches the area information for areaID, applies each queued
 * AreaChange to it in list order, and then raises an area renewal event on the engine handler. The
 * change list is filled in one of two ways: from binary data, as a count followed by each change,
 * or from script inner arguments, where each "해금" line becomes an AreaAccessibleChange. AREA_NAME
 * is the shared dictionary key that LeActionAreaMove writes the current area into. ToString emits
 * the header, the action code, the deletion info and each change one level deeper.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class LeActionAreaSetting : LeAction {
    private static string actionName = "지역설정";
    public static readonly string AREA_NAME = "현재_지역";
    private LeValue areaID;
    private List<AreaChange> changeList = new List<AreaChange> ();
    protected override string ActionName {
	get {
	    return actionName;
	}
    }
    public override ActionState OnAction () {
	LeAreaInfomation areaInfo =
	    LeAreaInfomationSaveHelper.Instance.GetAreaInfomation (
		    areaID.String);
	int visibility = LeVisibility.NONE;
	foreach (var change in changeList) {
	    change.OnChange (areaInfo);
	}
	LEngine.Instance.HANDLER.OnAreaRenewalEvent (areaID.String,
		visibility);
	return ActionState.End;
    }
    protected override void _Save (BinaryWriter writer) {
	areaID.Save (writer);
	// The count is written before the entries so that MakeFromFile knows how many
	// AreaChange.CreateChage calls to make. Any field added here needs the matching read in
	// MakeFromFile.
	int count = changeList.Count;
	writer.Write (count);
	foreach (var changedObject in changeList) {
	    changedObject.Save (writer);
	}
    }
    public override string ToString (int depth) {
	string tab = GetDepthTab (depth);
	string childTab = GetDepthTab (depth + 1);
	StringBuilder builder = new StringBuilder ();
	builder.Append (tab);
	builder.Append ('/');
	builder.Append (actionName);
	builder.Append (' ');
	builder.Append (areaID.RawString);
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

	foreach (var childNode in changeList) {
	    builder.Append (childTab);
	    builder.Append (childNode.ToString (depth + 2));
	    builder.AppendLine ();
	}
	builder.Append (tab + "}");
	builder.AppendLine ();
	return builder.ToString ();
    }
    public static void AddMaker () {
	LeAction.makerDict.Add (
		LeActionAreaSetting.actionName,
		new ActionMaker ());
    }
    private class ActionMaker : LeAction.LeActionMaker {
	public override LeAction MakeFromFile (BinaryReader reader) {
	    LeActionAreaSetting action = new LeActionAreaSetting ();
	    action.areaID = new LeValue (reader);
	    int count = reader.ReadInt32 ();
	    for (int i = 0; i < count; i++) {
		AreaChange change = AreaChange.CreateChage (reader);
		action.changeList.Add (change);
	    }
	    return action;
	}

	protected override LeAction _MakeFromRawFile (
		ActionStruct actionStruct,
		LeScriptCompressor compressor,
		bool needRaw) {
	    LeActionAreaSetting action = new LeActionAreaSetting ();
	    // The outer argument sets areaID first. A later "이름" inner argument overrides it, because
	    // inner arguments are processed afterwards.
	    if (actionStruct.outerArgList.Count > 0)
		action.areaID = new LeValue (
			actionStruct.outerArgList[0]);
	    foreach (ArgumentStruct argStruct in actionStruct.innerArgList) {
		// Lines with no tokens are skipped, and lines whose first token is not recognised are
		// ignored without error.
		if (argStruct.tokens != null && argStruct.tokens.Count > 0) {
		    string firstToken = argStruct.tokens[0];
		    if (firstToken == "이름") {
			action.areaID = new LeValue (argStruct.tokens[1]);
		    }
		    else if (firstToken == "해금") {
			LeValue value = new LeValue (argStruct.tokens[1]);
			// With no nested actions the success index stays -1. Otherwise the nested actions are
			// handed to the compressor as an inner script, and the index that AddInnerScript
			// returns is stored in the change.
			int successIndex = -1;
			if (argStruct.actionList.Count == 0)
			    successIndex = -1;
			else
			    successIndex =
				    compressor.AddInnerScript (
					    argStruct.actionList,
					    needRaw,
					    new LeAction[] { });
			AreaAccessibleChange change =
			    new AreaAccessibleChange (value,
				    successIndex);
			action.changeList.Add (change);
		    }
		}
	    }
	    return action;
	}
    }
}
