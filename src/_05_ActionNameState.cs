/*
 * Collects an action name, starting from the current character, until whitespace, a newline, a
 * brace or a comment ends it. OnExit hands the collected name to CreateNewAction on every exit.
 */
using UnityEngine;
using System.Text;

public class _05_ActionNameState : ScriptState {
	StringBuilder nameBuilder;

	public override void OnEntry (LeScriptCompiler compiler)
	{
		nameBuilder = new StringBuilder ();
        nameBuilder.Append (compiler.CurrentCharacter);

    }

    #region implement of abstract member

    protected override ScriptState _OnAction (LeScriptCompiler compiler)
	{
		char ch = compiler.NextCharacter;
		// '\r' counts as a blank here, so the '\n' after it is read and counted by state 6.
		if (ch == '\t' || 
			ch == ' '  || 
			ch == '\r')
		{
			return GetScriptState (6);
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
			// A '/' that does not start a comment is part of the name. After a comment, a line end
			// goes to state 9 and a closed comment to state 6; any other result returns null.
			int comment = SkipComment (compiler);
			if (comment == NOT_COMMENT) {

				nameBuilder.Append (ch);
				return this;

			} 
			else if (comment == NEW_LINE) 
			{
                return GetScriptState(9);

            }
			else if (comment == END_COMMENT) 
			{
                
                return GetScriptState (6);
			}
			else 
			{
                return null;
			}
		}
		else 
		{
			nameBuilder.Append (ch);
			return this;
		}
	}

	#endregion

	public override void OnExit (LeScriptCompiler compiler)
	{
		compiler.CreateNewAction (nameBuilder.ToString ());
	}

}
