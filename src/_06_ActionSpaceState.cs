/*
 * Skips the blanks after an action name or outer argument. The first other character, including a
 * '/' that is not a comment, goes to state 7, a newline goes to state 9, and braces go to the
 * compiler.
 */
using UnityEngine;


public class _06_ActionSpaceState : ScriptState {
  
	#region implement of abstract member

	protected override ScriptState _OnAction (LeScriptCompiler compiler)
	{
		char ch = compiler.NextCharacter;
		if (ch == '\t' || 
			ch == ' '  || 
			ch == '\r')
		{
			return this;
		}
		else 	if (ch == '\n')
		{
			LeScriptCompiler.LINE_NUMBER++;

            return GetScriptState(9);
		}
		else 	if (ch == '{')
		{
            return compiler.GetLeftBrace();
		}
		else 	if (ch == '}')
		{

            return compiler.GetRightBrace();
		}
		else 	if (ch == '/')
		{
			int comment = SkipComment (compiler);
			if (comment == NOT_COMMENT) {

				return GetScriptState (7);

			} 
			else if (comment == NEW_LINE) 
			{
                return GetScriptState(9);

            }
			else if (comment == END_COMMENT) 
			{
				return this;
			}
			else 
			{
				return null;
			}
		}
		else 
		{
			return GetScriptState (7);
		}
	}

	#endregion
}
