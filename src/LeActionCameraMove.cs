/*
 * Defines the "카메라이동" action. It asks the engine handler to move the camera to x, y over duration,
 * optionally with an easing curve built by InterpolatorCreator, and returns WaitEnd. Easing is
 * optional throughout: interpolatorName stays null unless a "가속도" line was parsed or the saved
 * flag was true, and OnAction, _Save, ToString and MakeFromFile each branch on that. Script
 * parsing fills the fields from the "시간", "위치" and "가속도" inner lines, and a missing duration
 * defaults to zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Interpolator;

public class LeActionCameraMove : LeAction {
    private static string actionName = "카메라이동";
    private LeValue duration;
    private LeValue x;
    private LeValue y;
    private LeValue interpolatorName;
    private LeValue[] interpolatorValue;
    protected override string ActionName {
	get {
	    return actionName;
	}
    }
    public override ActionState OnAction () {
	// Null is passed to the handler when no easing was given. Otherwise each extra LeValue is
	// converted to float in order, so "가속도 name 0.2 0.8" yields the array {0.2, 0.8}.
	TimeInterpolator interpolator = null;
	if (interpolatorName != null) {
	    List<float> easingValues = new List<float> ();
	    foreach (var value in interpolatorValue)
		easingValues.Add (value.Float);
	    interpolator = InterpolatorCreator.Create (
		    interpolatorName.String,
		    easingValues.ToArray ());
	}
	LEngine.Instance.HANDLER.OnCameraMoveEvent (
		x.Float,
		y.Float,
		duration.Int,
		interpolator);
	return ActionState.WaitEnd;
    }
    /// <summary>
    /// Binary layout: x, y, duration, then the easing flag and, when set, the easing name and its
    /// values. MakeFromFile reads them in the same order.
    /// </summary>
    protected override void _Save (BinaryWriter writer) {
	x.Save (writer);
	y.Save (writer);
	duration.Save (writer);
	writer.Write (interpolatorName != null);
	if (interpolatorName != null) {
	    interpolatorName.Save (writer);
	    // The length prefix lets MakeFromFile size the array before it reads the values. A zero
	    // length is valid when the easing line had no numbers.
	    writer.Write (interpolatorValue.Length);
	    foreach (var value in interpolatorValue)
		value.Save (writer);
	}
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
	builder.Append (this.duration.RawString);
	builder.AppendLine ();
	builder.Append (childTab);
	builder.Append ("위치 ");
	builder.Append (x.RawString);
	builder.Append (' ');
	builder.Append (y.RawString);
	builder.AppendLine ();
	if (interpolatorName != null) {
	    builder.Append (childTab);
	    builder.Append ("가속도 ");
	    builder.Append (interpolatorName.RawString);
	    foreach (var value in interpolatorValue) {
		builder.Append (' ');
		builder.Append (value.RawString);
	    }
	    builder.AppendLine ();
	}
	builder.Append (tab + "}");
	builder.AppendLine ();
	return builder.ToString ();
    }
    public static void AddMaker () {
	LeAction.makerDict.Add (
		LeActionCameraMove.actionName,
		new LeActionCameraMove.ActionMaker ());
    }
    private class ActionMaker : LeAction.LeActionMaker {
	public override LeAction MakeFromFile (BinaryReader reader) {
	    LeActionCameraMove action = new LeActionCameraMove () {
	    x = new LeValue (reader),
		y = new LeValue (reader),
		    duration = new LeValue (reader)
		};
	    if (reader.ReadBoolean ()) {
		action.interpolatorName = new LeValue (reader);
		// The array is sized from the saved count first, so the loop reads exactly that many
		// values.
		action.interpolatorValue = new LeValue[reader.ReadInt32 ()];
		for (int i = 0; i < action.interpolatorValue.Length; i++)
		    action.interpolatorValue[i] = new LeValue (reader);
	    }
	    return action;
	}

	protected override LeAction _MakeFromRawFile (
		ActionStruct actionStruct,
		LeScriptCompressor indexer,
		bool needRaw) {
	    LeActionCameraMove action = new LeActionCameraMove ();
	    foreach (ArgumentStruct argStruct in actionStruct.innerArgList) {
		if (argStruct.tokens != null && argStruct.tokens.Count > 0) {
		    string firstToken = argStruct.tokens[0];
		    if (firstToken == "시간") {
			action.duration = new LeValue (
				argStruct.tokens[1]);
		    }
		    else if (firstToken == "위치") {
			action.x = new LeValue (argStruct.tokens[1]);
			action.y = new LeValue (argStruct.tokens[2]);
		    }
		    else if (firstToken == "가속도") {
			action.interpolatorName = new LeValue (
				argStruct.tokens[1]);
			List<LeValue> args = new List<LeValue> ();
			// Tokens from index 2 onward become easing values. With only a name, the array is
			// empty rather than null, which OnAction and _Save iterate without a null check.
			if (argStruct.tokens.Count > 2) {
			    for (int i = 2; i < argStruct.tokens.Count; i++)
				args.Add (
					new LeValue (
						argStruct.tokens[i]));
			}
			action.interpolatorValue = args.ToArray ();
		    }
		}
	    }
	    // A missing "시간" line defaults to "0". The x and y fields have no default and stay null if
	    // "위치" is absent.
	    if (action.duration == null)
		action.duration = new LeValue ("0");
	    return action;
	}
    }
}
