/*
 * Reads one inner argument token, copying each character to both the token and the compiler's full
 * inner argument text. A blank is added to the full text and moves to state 13, where the next
 * token follows with no CreateNewInnerArgument call. A newline goes to state 12, where the next
 * token first calls it. Example: "move a  b" then "wait" adds move, a and b with no call between
 * them and keeps "move a  b" as full text, then calls it once before wait. OnExit trims the token
 * and passes it to AddInnerArgument.
 */
using UnityEngine;
using System.Text;

public class _11_ActionInnerArgState : ScriptState {


	StringBuilder tokenBuilder;

	#region implement of abstract member
	public override void OnEntry (LeScriptCompiler compiler)
	{
		tokenBuilder = new StringBuilder ();

		tokenBuilder.Append (compiler.CurrentCharacter);
        compiler.AddInnerFullArgument (compiler.CurrentCharacter);
    }

	protected override ScriptState _OnAction (LeScriptCompiler compiler)
	{
		char ch = compiler.NextCharacter;
		if (ch == '\t' || 
			ch == ' '  || 
			ch == '\r')
		{
            compiler.AddInnerFullArgument (ch);

            return GetScriptState (13);
		}
		else 	if (ch == '\n')
		{
			LeScriptCompiler.LINE_NUMBER++;

            return GetScriptState(12);
		}
		else 	if (ch == '{')
		{
            return compiler.GetLeftBrace(); ;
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
                compiler.AddInnerFullArgument (ch);

                return this;
			
			} 
			else if (comment == NEW_LINE) 
			{
				return GetScriptState(12);
			}
			else if (comment == END_COMMENT) 
			{
				return GetScriptState(13);
			}
			else 
			{
				return null;
			}
		}
		else 
		{
			
			tokenBuilder.Append (ch);
            compiler.AddInnerFullArgument(ch);
			return this;
		}
	}
	#endregion


	public override void OnExit (LeScriptCompiler compiler)
	{
        compiler.AddInnerArgument (tokenBuilder.ToString ().Trim ());

    }

}
