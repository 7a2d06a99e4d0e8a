using UnityEngine;

/// <summary>
/// Base of the character-driven parser. Each state reads one character per step and returns the
/// next state. The compiler is expected to call OnExit and OnEntry when the returned state differs
/// from the current one.
/// </summary>
public abstract class ScriptState
{
    /// <summary>
    /// Return codes of SkipComment. It also returns -1 when input runs out.
    /// </summary>
    public const int NOT_COMMENT = 0;
    public const int END_COMMENT = 1;
    public const int NEW_LINE = 2;

    /// <summary>
    /// Shared singletons, so per-parse data kept in a state (such as builders) is reset in OnEntry,
    /// not in a constructor.
    /// </summary>
    static ScriptState[] scriptStateList;
    public static void Init() {
        // The array order is the numbering used by every GetScriptState call. Inserting or
        // reordering entries changes every transition.
        scriptStateList = new ScriptState[] {
            new _00_ScriptStartState (),
            new _01_ActionState (),
            new _02_LineCommentState (),
            new _03_GroupCommentState (),
            new _04_GroupCommentEndState (),
            new _05_ActionNameState (),
            new _06_ActionSpaceState (),
            new _07_ActionOuterArgState(),
            new _08_LineState(),
            new _09_ActionNextState(),
            new _10_ActionStartState(),
            new _11_ActionInnerArgState(),
            new _12_ActionInnerArgNextState(),
            new _13_ActionInnerSpaceState()
        };
    }

    /// <summary>
    /// Builds the table on first use, so callers need not call Init first.
    /// </summary>
    public static ScriptState GetScriptState(int index) {
        if (scriptStateList == null) {
            Init ();

        }

        return scriptStateList [index];
    }

    public static ScriptState ScriptStartState {
        get {
            if (scriptStateList == null) {
                Init ();

            }

            return scriptStateList[0];
        }
    }

    public static ScriptState ActionStartState {
        get {
            if (scriptStateList == null) {
                Init ();

            }

            // Index 10 must stay the _10_ActionStartState entry in the table above.
            return scriptStateList[10];
        }
    }


    public virtual void OnEntry(LeScriptCompiler compiler) 
    {

    }

    public virtual void OnExit(LeScriptCompiler compiler)
    {

    }

    /// <summary>
    /// A null return means input is exhausted, and parsing stops before _OnAction reads past the
    /// end.
    /// </summary>
    public ScriptState OnAction(LeScriptCompiler compiler)
    {
        if (compiler.Next == false)
        {
            return null;
        }
            
        return _OnAction(compiler);
    }

    protected abstract ScriptState _OnAction(LeScriptCompiler compiler);

    /// <summary>
    /// 주석이 있다면, 주석임
    /// </summary>
    /// <returns></returns>
    protected int SkipComment(LeScriptCompiler compiler)
    {
        if (compiler.Next == true)
        {
            char ch = compiler.PeekCharacter;

            if (ch == '/')
            {

                // Consumes the second '/'. The line comment then runs up to and including the
                // '\n', so it always reports NEW_LINE unless input ends first.
                ch = compiler.NextCharacter;
                while (true)
                {
                    if (compiler.Next == true)
                    {
                        ch = compiler.NextCharacter;
                        if (ch == '\n')
                        {
                            return NEW_LINE;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }

            }
            else if (ch =='*')
            {
                // Consumes the '*'. A block comment reports NEW_LINE if it spanned at least one
                // '\n', otherwise END_COMMENT. The caller uses this to decide whether the action
                // ended.
                ch = compiler.NextCharacter;
                bool end = false;
                int newLine = END_COMMENT;
                while (true)
                {
                    if(compiler.Next == true)
                    {
                        ch = compiler.NextCharacter;
                        if (end == true)
                        {
                            if (ch == '/')
                            {
                                
                                return newLine;
                            }
                        }
                        else
                        {
                            if (ch == '*')
                            {
                                end = true;
                            }
                            else if (ch == '\n' && newLine == END_COMMENT)
                            {
                                newLine = NEW_LINE;
                            }
                        }
                    }
                    else
                    {

                        return -1;
                    }
                }
            }
            else {

                return NOT_COMMENT;
            }
        }
        else
        {
            return -1;
        }
    }


}
