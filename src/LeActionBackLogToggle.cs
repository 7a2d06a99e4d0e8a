/*
 * Defines the "백로그" action. It sets the scene save helper's backlog mode flag, tells the engine
 * handler the new value, and ends immediately. The single bool toggle is the whole binary payload:
 * _Save writes it and MakeFromFile reads it back with ReadBoolean. From script text, the first
 * outer argument is parsed with LeActionUtility.ParseBoolString, and ToString prints the value
 * back as "ㅇㅇ" or "ㄴㄴ".
 */
using System;
using System.IO;
using System.Text;

public class LeActionBackLogToggle : LeAction {
    private static string actionName = "백로그";
    private bool toggle = false;
    protected override string ActionName {
	get {
	    return actionName;
	}
    }
    public override ActionState OnAction () {
	// The saved flag is set before the event fires, so a handler that reads IsBackLogMode sees the
	// new value.
	LeSceneSaveHelper.Instance.IsBackLogMode = toggle;
	LEngine.Instance.HANDLER.OnBackLogOptionEvent (toggle);
	return ActionState.End;
    }
    protected override void _Save (BinaryWriter writer) {
	writer.Write (toggle);
    }
    public override string ToString (int depth) {
	string tab = GetDepthTab (depth);
	string childTab = GetDepthTab (depth + 1);
	StringBuilder builder = new StringBuilder ();
	builder.Append (tab);
	builder.Append ('/');
	builder.Append (actionName);
	builder.Append (' ');
	if (toggle)
	    builder.Append ("ㅇㅇ");
	else
	    builder.Append ("ㄴㄴ");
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
		LeActionBackLogToggle.actionName,
		new ActionMaker ());
    }
    private class ActionMaker : LeAction.LeActionMaker {
	public override LeAction MakeFromFile (BinaryReader reader) {
	    return new LeActionBackLogToggle(){	toggle = reader.ReadBoolean()
		};
	}

	protected override LeAction _MakeFromRawFile (
		ActionStruct actionStruct,
		LeScriptCompressor indexer,
		bool needRaw) {
	    LeActionBackLogToggle action = new LeActionBackLogToggle ();
	    if (actionStruct.outerArgList.Count > 0) {
		string str = actionStruct.outerArgList[0];
		LeBool result = LeActionUtility.ParseBoolString (str);
		// Only True and False set the field. Other throws with the offending text, and a missing
		// argument throws below, so unparseable input does not fall back to the default false.
		switch(result) {
		    case LeBool.True:
			action.toggle = true;
			break;
		    case LeBool.False:
			action.toggle = false;
			break;
		    case LeBool.Other:
			throw new LeParseError (
				"파싱이 불가능한 문자입니다. 필요 값 : Boolean, 들어온 값 : " + str);
		}
	    }
	    else
		throw new LeParseError ("인자가 아무 것도 들어오지 않았습니다.");
	    return action;
	}
    }
}
