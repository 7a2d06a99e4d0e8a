/*
 * Reads one outer argument token, copying characters to both the token and the compiler's full
 * outer argument text. Only the first blank after a token is added to the full text, because state
 * 6 adds none: "a   b" gives tokens a and b and the full text "a b". OnExit trims the token and
 * passes it to AddOuterArgument.
 */
using UnityEngine;
using System.Text;

public class _07_ActionOuterArgState : ScriptState {

	StringBuilder tokenBuilder;


	#region implement of abstract member
	public override void OnEntry (LeScriptCompiler compiler)
	{
		tokenBuilder = new StringBuilder ();
		tokenBuilder.Append (compiler.CurrentCharacter);
		compiler.AddOuterFullArgument (compiler.CurrentCharacter);
	}

	protected override ScriptState _OnAction (LeScriptCompiler compiler)
	{
		char ch = compiler.NextCharacter;
		if (ch == '\t' || 
			ch == ' '  || 
			ch == '\r')
		{
			compiler.AddOuterFullArgument (ch);
			return GetScriptState (6);
		}
		else 	if (ch == '\n')
		{
			// The newline is counted but added to neither the token nor the full text.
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

				tokenBuilder.Append (ch);
				compiler.AddOuterFullArgument (ch);
				return this;

			} 
			else if (comment == NEW_LINE) 
			{
                return GetScriptState(9);

            }
			else if (comment == END_COMMENT) 
			{
				return GetScriptState(6);
			}
			else 
			{
				return null;
			}
		}
		else 
		{
			tokenBuilder.Append (ch);
			compiler.AddOuterFullArgument (ch);
			return this;
		}
	}
	#endregion


	public override void OnExit (LeScriptCompiler compiler)
	{

		compiler.AddOuterArgument (tokenBuilder.ToString ().Trim ());

	}
}
