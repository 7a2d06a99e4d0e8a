/*
 * Skips whitespace, counting each '\n' in the shared LINE_NUMBER, sends '/' to state 1 and a
 * closing brace to the compiler, and sends any other character to state 8.
 */
using UnityEngine;

public class _00_ScriptStartState : ScriptState {

	#region implement of abstract member

	protected override ScriptState _OnAction (LeScriptCompiler compiler)
	{
		char ch = compiler.NextCharacter;
		if (ch == '\t' || 
			ch == ' '  || 
			ch == '\n' || 
			ch == '\r' )
		{
			if (ch == '\n') {
				LeScriptCompiler.LINE_NUMBER++;

			}

			return this;
		}
		else 	if (ch == '/')
		{
			return GetScriptState (1);
		}	
		else if (ch == '}') 
		{
            return compiler.GetRightBrace();
		}
		else 	
		{
			return GetScriptState (8);
		}
	}

	#endregion
}
