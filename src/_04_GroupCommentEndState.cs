using UnityEngine;

/// <summary>
/// After a '*' inside a block comment. Repeated '*' stay here, '/' ends the comment, and anything
/// else goes back to the comment body.
/// </summary>
public class _04_GroupCommentEndState : ScriptState {


	#region implement of abstract member

	protected override ScriptState _OnAction (LeScriptCompiler compiler)
	{
		char ch = compiler.NextCharacter;
		if (ch == '*') 
		{
			
			return this;
		}
		else if (ch == '/')
		{
			return GetScriptState (0);
		}
		else 
		{
			if (ch == '\n') {
				LeScriptCompiler.LINE_NUMBER++;

			}

			return GetScriptState (3);
		}
	}

	#endregion

}
