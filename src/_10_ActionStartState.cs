/*
 * Skips blanks and comments until content appears. It then calls CreateNewInnerArgument before
 * anything else: before handing '{' to the compiler, or before reading a token in state 11. A '}'
 * goes to the compiler without creating an argument.
 */
using UnityEngine;

public class _10_ActionStartState : ScriptState {


	public override void OnEntry (LeScriptCompiler compiler)
	{
	}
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
			compiler.CreateNewInnerArgument ();
			return compiler.GetLeftBrace();
		}
		else 	if (ch == '}')
		{
            return compiler.GetRightBrace();
        }
		else 	if (ch == '/')
		{
            int comment = SkipComment(compiler);
            // A '/' that is not a comment begins a token like any other character.
            if (comment == NOT_COMMENT)
            {
                compiler.CreateNewInnerArgument();
                return GetScriptState(11);
            }
            else if (comment == NEW_LINE)
            {
                return this;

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
			
			compiler.CreateNewInnerArgument ();
			return GetScriptState (11);
		}
	}
	#endregion

	public override void OnExit (LeScriptCompiler compiler)
	{

	}
}
