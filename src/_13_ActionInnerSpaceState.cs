/*
 * Sits between inner tokens on one line. Each blank is added to the full inner argument text,
 * unlike outer state 6, so runs of spaces are kept. The next character, or a '/' that is not a
 * comment, resumes state 11 without a new argument; a newline goes to state 12.
 */
using UnityEngine;

public class _13_ActionInnerSpaceState : ScriptState {

	#region implement of abstract member

	protected override ScriptState _OnAction (LeScriptCompiler compiler)
	{
		char ch = compiler.NextCharacter;
		if (ch == '\t' || 
			ch == ' '  || 
			ch == '\r')
		{
			compiler.AddInnerFullArgument (ch);
			return this;
		}
		else 	if (ch == '\n')
		{
			LeScriptCompiler.LINE_NUMBER++;

            return GetScriptState(12);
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

                return GetScriptState (11);

			} 
			else if (comment == NEW_LINE) 
			{
				return GetScriptState(12);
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
			return GetScriptState (11);
		}
	}

	#endregion

}
