/*
 * Defines the "클릭대기" action, which pauses the script for a click. The first OnAction after entry
 * raises the click delay event and returns Wait, and the next call returns End. _OnEntry clears
 * onClick, so the action waits again each time it is entered. An instance whose enable is false
 * returns End at once, and ToString marks it with a bare "액션삭제" line. GetDirect and GetLast pass
 * one instance through the static lastAction slot.
 */
using System.IO;
using System.Text;

public class LeActionClickDelay : LeAction {
    private static string actionName = "클릭대기";
    private bool onClick = false;
    private static LeActionClickDelay lastAction = null;
    private bool enable = true;
    protected override string ActionName {
	get {
	    return actionName;
	}
    }
    public void SetEnable (bool b) {
	enable = b;
    }
    protected override void _OnEntry () {
	onClick = false;
    }
    public override ActionState OnAction () {
	if (enable && !onClick) {
	    onClick = true;
	    LEngine.Instance.HANDLER.OnClickDelayEvent ();
	    return ActionState.Wait;
	}
	return ActionState.End;
    }
    /// <summary>
    /// Only enable is saved. onClick is runtime state that _OnEntry resets.
    /// </summary>
    protected override void _Save (BinaryWriter writer) {
	writer.Write (enable);
    }
    public override string ToString (int depth) {
	string tab = GetDepthTab (depth);
	string childTab = GetDepthTab (depth + 1);
	StringBuilder builder = new StringBuilder ();
	builder.Append (tab);
	builder.Append ('/');
	builder.Append (actionName);
	builder.AppendLine ();
	builder.Append (tab);
	builder.Append ('{');
	builder.AppendLine ();
	builder.Append (childTab);
	builder.Append ("액션번호 ");
	builder.Append (actionCode);
	builder.AppendLine ();
	if (!enable) {
	    builder.Append (childTab);
	    builder.Append ("액션삭제");
	    builder.AppendLine ();
	}
	else if (IsDeletedAction) {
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
	builder.Append (tab);
	builder.Append ('}');
	builder.AppendLine ();
	return builder.ToString ();
    }
    public static void AddMaker () {
	LeAction.makerDict.Add (
		LeActionClickDelay.actionName,
		new LeActionClickDelay.ActionMaker ());
    }
    private class ActionMaker : LeAction.LeActionMaker {
	public override LeAction MakeFromFile (BinaryReader reader) {
	    return new LeActionClickDelay (){	enable = reader.ReadBoolean()
		};
	}

	protected override LeAction _MakeFromRawFile (
		ActionStruct actionStruct,
		LeScriptCompressor indexer,
		bool needRaw) {
	    // Script arguments are ignored, so a parsed action always starts enabled.
	    LeActionClickDelay action = new LeActionClickDelay ();
	    return action;
	}
    }
    public static LeActionClickDelay GetDirect () {
	lastAction = new LeActionClickDelay ();
	return lastAction;
    }
    public static LeActionClickDelay GetLast () {
	// Returns the instance from the latest GetDirect and clears the slot, so a second call returns
	// null until GetDirect runs again.
	LeActionClickDelay action = lastAction;
	lastAction = null;
	return action;
    }
}
