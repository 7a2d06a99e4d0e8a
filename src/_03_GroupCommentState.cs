/*
 * Discards characters, counting newlines, until a '*' moves to state 4; nothing read here is kept.
 */
using UnityEngine;

public class _03_GroupCommentState : ScriptState {


	#region implement of abstract member

	protected override ScriptState _OnAction (LeScriptCompiler compiler)
	{
		char ch = compiler.NextCharacter;
		if (ch == '*') 
		{
			return GetScriptState (4);
		}

		if (ch == '\n') {
			LeScriptCompiler.LINE_NUMBER++;

		}
			
		return this;
	}

	#endregion

}
