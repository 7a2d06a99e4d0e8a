/*
 * Collects a plain line of text up to '\n' or '\r' and, on exit, passes it to AddLineAction.
 */
using UnityEngine;
using System.Text;

public class _08_LineState : ScriptState {

	StringBuilder lineBuilder;
	public override void OnEntry (LeScriptCompiler compiler)
	{

		lineBuilder = new StringBuilder ();

			lineBuilder.Append (compiler.CurrentCharacter);

	}
	#region implement of abstract member

	protected override ScriptState _OnAction (LeScriptCompiler compiler)
	{
		char ch = compiler.NextCharacter;
		// A '\r' ends the line without counting it; in "\r\n" the '\n' is then read and counted by
		// state 0.
		if (ch == '\n' || 
			 ch == '\r' ) {

			if (ch == '\n') {
				LeScriptCompiler.LINE_NUMBER++;

			}

			return GetScriptState (0);
		} 
		else if (ch == '/') 
		{
			int comment = SkipComment (compiler);
			if (comment == NOT_COMMENT) {

				lineBuilder.Append (ch);
				return this;

			} 
			else if (comment == NEW_LINE) 
			{
				return GetScriptState(0);

            }
			else if (comment == END_COMMENT) 
			{
				// A closed block comment is dropped and the line continues.
				return this;
			}
			else 
			{
				return null;
			}
		} 
		else
		{
			lineBuilder.Append (ch);
			return this;
		} 

	}

	#endregion
	public override void OnExit (LeScriptCompiler compiler)
	{
		
		compiler.AddLineAction (lineBuilder.ToString ());
	}
}
