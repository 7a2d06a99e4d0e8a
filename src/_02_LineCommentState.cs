/*
 * Discards characters up to the next '\n', counts that line and returns to state 0.
 */
using UnityEngine;

public class _02_LineCommentState : ScriptState {

	#region implement of abstract member

	protected override ScriptState _OnAction (LeScriptCompiler compiler)
	{
		char ch = compiler.NextCharacter;
		if (ch == '\n') 
		{
			LeScriptCompiler.LINE_NUMBER++;
			return GetScriptState (0);
		}
			
		return this;
	}

	#endregion

}
