/*
 * Follows a newline after an inner token. Blanks and comments are skipped and braces go to the
 * compiler. Any other character, including a '/' that is not a comment, first calls
 * CreateNewInnerArgument and then starts a token in state 11, so each new line of tokens begins
 * with a new argument.
 */
using UnityEngine;

public class _12_ActionInnerArgNextState : ScriptState {

	#region implement of abstract member
	public override void OnEntry (LeScriptCompiler compiler)
	{

    }

    protected override ScriptState _OnAction (LeScriptCompiler compiler)
	{
        char ch = compiler.NextCharacter;

        if (ch == '\t' ||
            ch == ' ' ||
            ch == '\n' ||
            ch == '\r')
        {
            if (ch == '\n')
            {
                LeScriptCompiler.LINE_NUMBER++;

            }

            return this;
        }
        else if (ch == '{')
        {
            return compiler.GetLeftBrace();
        }
        else if (ch == '}')
        {
            return compiler.GetRightBrace();
        }
        else if (ch == '/')
        {
            int comment = SkipComment(compiler);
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

            compiler.CreateNewInnerArgument();
            return GetScriptState(11);
        }
    }
	#endregion
}
