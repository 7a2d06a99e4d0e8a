/*
 * Reads the character after '/': a second '/' goes to state 2, '*' to state 3, and anything else
 * to state 5, counting a newline first.
 */
using UnityEngine;

public class _01_ActionState : ScriptState {

	#region implement of abstract member
	protected override ScriptState _OnAction (LeScriptCompiler compiler)
	{
		
		char ch = compiler.NextCharacter;
		if (ch == '/')
		{
			return GetScriptState (2);
		}
		else if (ch == '*')
		{
			return GetScriptState (3);
		}
		else
		{
			if (ch == '\n') {
				LeScriptCompiler.LINE_NUMBER++;

			}

			return GetScriptState (5);
		}
	}
	#endregion
}
