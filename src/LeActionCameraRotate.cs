/*
 * Defines the "카메라회전" action. It asks the engine handler to rotate the camera to the rotate value,
 * as a float, over duration, as an int, and returns WaitEnd. The binary form is rotate then
 * duration, in that order in both _Save and MakeFromFile, while the script form uses the "시간" and
 * "각도" inner lines. ToString writes those two lines back after the shared header, action code and
 * deletion block.
 */
using System.IO;
using System.Text;

public class LeActionCameraRotate : LeAction {
    private static string actionName = "카메라회전";
    private LeValue duration;
    private LeValue rotate;
    protected override string ActionName {
	get {
	    return actionName;
	}
    }
    public override ActionState OnAction () {
	LEngine.Instance.HANDLER.OnCameraRotateEvent (
		rotate.Float,
		duration.Int);
	return ActionState.WaitEnd;
    }
    protected override void _Save (BinaryWriter writer) {
	rotate.Save (writer);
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
	    // The recovery script is looked up in LeScriptContainer by RecoverScriptCode and printed
	    // two levels deeper inside its own braces. This happens only when the code is not -1.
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
	builder.Append (this.duration.RawString);
	builder.AppendLine ();
	builder.Append (childTab);
	builder.Append ("각도 ");
	builder.Append (rotate.RawString);
	builder.AppendLine ();
	builder.Append (tab + "}");
	builder.AppendLine ();
	return builder.ToString ();
    }
    public static void AddMaker () {
	LeAction.makerDict.Add (
		LeActionCameraRotate.actionName,
		new LeActionCameraRotate.ActionMaker ());
    }
    private class ActionMaker : LeAction.LeActionMaker {
	public override LeAction MakeFromFile (BinaryReader reader) {
	    // Object initializer members are assigned in written order, so rotate is read before
	    // duration, matching _Save.
	    return new LeActionCameraRotate (){
	    rotate = new LeValue (reader),
		    duration = new LeValue (reader)
		};
	}

	protected override LeAction _MakeFromRawFile (
		ActionStruct actionStruct,
		LeScriptCompressor indexer,
		bool needRaw) {
	    LeActionCameraRotate action = new LeActionCameraRotate ();
	    foreach (ArgumentStruct argStruct in actionStruct.innerArgList) {
		if (argStruct.tokens != null && argStruct.tokens.Count > 0) {
		    string firstToken = argStruct.tokens[0];
		    if (firstToken == "시간") {
			action.duration = new LeValue (
				argStruct.tokens[1]);
		    }
		    else if (firstToken == "각도") {
			action.rotate = new LeValue (
				argStruct.tokens[1]);
		    }
		}
	    }
	    // Without a "시간" line the duration becomes "0". A missing "각도" line leaves rotate null.
	    if (action.duration == null)
		action.duration = new LeValue ("0");
	    return action;
	}
    }
}
