/*
 * Defines the "카메라스케일" action. It sends a camera scale request to the engine handler with float x
 * and y factors and an int duration, then returns WaitEnd. The binary layout is x, y, duration,
 * read back in that order by the object initializer in MakeFromFile. In script text the factors
 * come on a "값" line and the time on a "시간" line, and ToString writes them back under the same
 * keywords.
 */
using System;
using System.Text;
using System.IO;

public class LeActionCameraScale : LeAction {
    private static string actionName = "카메라스케일";
    private LeValue duration;
    private LeValue x;
    private LeValue y;
    protected override string ActionName {
	get {
	    return actionName;
	}
    }
    public override ActionState OnAction () {
	LEngine.Instance.HANDLER.OnCameraScaleEvent (
		x.Float,
		y.Float,
		duration.Int);
	return ActionState.WaitEnd;
    }
    protected override void _Save (BinaryWriter writer) {
	x.Save (writer);
	y.Save (writer);
	duration.Save (writer);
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
	builder.Append ("시간 ");
	// This method prints each value's String, not RawString as the other camera actions do.
	builder.Append (this.duration.String);
	builder.AppendLine ();
	builder.Append (childTab);
	builder.Append ("값 ");
	builder.Append (x.String);
	builder.Append (' ');
	builder.Append (y.String);
	builder.AppendLine ();
	builder.Append (tab + "}");
	builder.AppendLine ();
	return builder.ToString ();
    }
    public static void AddMaker () {
	LeAction.makerDict.Add (
		LeActionCameraScale.actionName,
		new LeActionCameraScale.ActionMaker ());
    }
    private class ActionMaker : LeAction.LeActionMaker {
	public override LeAction MakeFromFile (BinaryReader reader) {
	    return new LeActionCameraScale (){
	    x = new LeValue (reader),
		y = new LeValue (reader),
		    duration = new LeValue (reader)
		};
	}

	protected override LeAction _MakeFromRawFile (
		ActionStruct actionStruct,
		LeScriptCompressor indexer,
		bool needRaw) {
	    LeActionCameraScale action = new LeActionCameraScale ();
	    foreach (ArgumentStruct argStruct in actionStruct.innerArgList) {
		if (argStruct.tokens != null && argStruct.tokens.Count > 0) {
		    string firstToken = argStruct.tokens[0];
		    if (firstToken == "시간") {
			action.duration = new LeValue (
				argStruct.tokens[1]);
		    }
		    else if (firstToken == "값") {
			// Both factors come from one line: "값 2 1.5" sets x to 2 and y to 1.5. Fewer than
			// three tokens throws from the list indexer.
			action.x = new LeValue (argStruct.tokens[1]);
			action.y = new LeValue (argStruct.tokens[2]);
		    }
		}
	    }
	    // Duration defaults to "0" when no "시간" line is given.
	    if (action.duration == null)
		action.duration = new LeValue ("0");
	    return action;
	}
    }
}
