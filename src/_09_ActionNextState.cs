/*
 * Follows a line break after an action name or outer argument. Blanks are skipped, '{' and '}' go
 * to the compiler, '/' goes to state 1, and any other character goes to state 8.
 */
using UnityEngine;

public class _09_ActionNextState : ScriptState {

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
		else 	if (ch == '{')
		{
            return compiler.GetLeftBrace();
        }
		else if (ch == '}') 
		{
            return compiler.GetRightBrace();
		}
		else 	if (ch == '/')
		{
			return GetScriptState (1);
		}	
		else 	
		{
			return GetScriptState (8);
		}
	}

	#endregion

}
