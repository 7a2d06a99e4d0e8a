/*
 * Builds a tree of ActionStruct from script text. Parse drives a loop of ScriptState objects,
 * which call back into the public methods here to read characters and to add actions and
 * arguments. Top-level actions collect in allActionList. Nested actions go into the last inner
 * argument of the action on top of actionStack. Braces switch between script mode, where the body
 * holds actions, and argument mode, where it holds arguments. modeStack and actionStack restore
 * the outer context on each closing brace.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class LeScriptCompiler {

    /// <summary>
    /// Marker token stored as an inner argument of a group action; nested actions are then appended
    /// to that argument.
    /// </summary>
    public static readonly string KEY_GROUP_ACTION_ARG = "그룹";
    /// <summary>
    /// Name of the action created to hold a bracketed array argument such as the 대상 list of 등장.
    /// </summary>
    public static readonly string KEY_ARRAY_ARG = "어레이";


    /// <summary>
    /// One shared instance, created lazily under syncObj with double-checked locking.
    /// </summary>
    private static volatile LeScriptCompiler instance;

    private TextReader reader;

    private List<ActionStruct> allActionList;
    private List<string> groupActionList;
    private char currentCharacter;

    private int indentLevel;
    /// <summary>
    /// Public and static, so other code can read it. Parse sets it to zero, and CreateNewAction
    /// copies its current value into each new action.
    /// </summary>
    static public int LINE_NUMBER = 0;

    /// <summary>
    /// Actions whose brace bodies are open; the top is where nested actions are attached.
    /// </summary>
    private Stack<ActionStruct> actionStack;
    /// <summary>
    /// The mode that was in force before each open brace, popped back on the matching close.
    /// </summary>
    private Stack<bool> modeStack;

    private ActionStruct currentAction;

    /// <summary>
    /// True while the current brace body holds actions, false while it holds arguments.
    /// </summary>
    private bool isScriptMode = true;

    private LeScriptCompiler() {
        allActionList = new List<ActionStruct>();
        groupActionList = new List<string>();
        // Actions whose braces enclose further actions instead of arguments; IsGroupName checks
        // against this list.
        groupActionList.Add("다중그룹");
        groupActionList.Add("순차그룹");
        groupActionList.Add("롱클릭");
        groupActionList.Add("간편문서");
    }

    private static object syncObj = new object();

    /// <summary>
    /// Every read calls Reset and clears the actions collected so far. Callers should read Instance
    /// once per parse and keep the reference.
    /// </summary>
    public static LeScriptCompiler Instance {
        get {
            if (instance == null) {
                lock (syncObj) {
                    if (instance == null) {
                        instance = new LeScriptCompiler();
                    }
                }
            }

            instance.Reset();
            return instance;
        }
    }

    /// <summary>
    /// Leaves the stacks and the reader alone; Parse replaces those itself.
    /// </summary>
    private void Reset() {
        allActionList.Clear();

        indentLevel = 0;
        currentAction = null;
        isScriptMode = true;
    }

    #region property

    /// <summary>
    /// False when no reader has been set or the reader's Peek returns -1 at the end of the text.
    /// </summary>
    public bool Next {
        get {
            return reader == null ? false : reader.Peek() != -1;
        }
    }

    public char PeekCharacter {
        get {
            char c = (char)reader.Peek();
            return c;
        }
    }

    public char NextCharacter {
        get {
            currentCharacter = (char)reader.Read();
            return currentCharacter;
        }
    }

    public char CurrentCharacter {
        get {
            return currentCharacter;
        }
    }

    public int IndentLevel {
        get {
            return indentLevel;
        }
        set {
            indentLevel = value;
        }
    }

    private string CurrentActionName {
        get {
            if (currentAction != null) return currentAction.name;
            return null;
        }
    }

    private bool IsGroupName {
        get {
            bool result = groupActionList.Contains(CurrentActionName);
            return result;
        }
    }

    /// <summary>
    /// For 등장, 교체 and 등장설정, true only when the last inner argument is exactly the single token 대상.
    /// For 오브젝트, true when the last inner argument starts with 포즈, whatever follows it. For
    /// example, 등장 with last argument [대상] gives true, while [대상, x] gives false.
    /// </summary>
    private bool IsArrayArgs {
        get {
            if (CurrentActionName.Equals("등장")
                || CurrentActionName.Equals("교체")
                || CurrentActionName.Equals("등장설정")
             ) {
                LinkedListNode<ArgumentStruct> last = currentAction.innerArgList.Last;

                if (last != null && last.Value.tokens.Count == 1) {
                    string name = last.Value.tokens[0];
                    if (name.Equals("대상")) {
                        return true;
                    }
                }
            } else if (CurrentActionName.Equals("오브젝트")) {
                LinkedListNode<ArgumentStruct> last = currentAction.innerArgList.Last;

                if (last != null && last.Value.tokens.Count != 0) {
                    string name = last.Value.tokens[0];
                    if (name.Equals("포즈")) {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    #endregion

    #region parse

    // 빈 액션을 만든다.
    public void CreateNewAction(string actionName) {
        ActionStruct act = new ActionStruct(actionName);

        if (IndentLevel == 0) {
            allActionList.Add(act);
        } else {
            actionStack.Peek().innerArgList.Last.Value.actionList.Add(act);
        }

        // Later Add* calls write into this action, so the newest action always receives the
        // following arguments.
        currentAction = act;
        currentAction.lineCount = LINE_NUMBER;
    }

    // 명령 뒤에 오는 전체 인자, 시스템 텍스트 신호 후보에 추가
    public void AddOuterFullArgument(char c) {
        currentAction.fullOuterArgument.Append(c);
    }

    // 명령 뒤에 오는 전체 인자, 시스템 텍스트 신호 후보에 추가
    public void AddOuterFullArgument(string str) {
        currentAction.fullOuterArgument.Append(str);
    }

    // 명령 뒤에 오는 인자 하나, 시스템 텍스트 신호 후보에 추가
    public void AddOuterArgument(string token) {
        currentAction.outerArgList.Add(token);
    }


    // 대사처리
    public void AddLineAction(string line) {
        // A plain line becomes a 대사 action holding the whole line as its full outer argument.
        CreateNewAction("대사");
        AddOuterFullArgument(line);
    }


    // 명령 몸체의 인자를 만든다.
    public void CreateNewInnerArgument() {
        ArgumentStruct argument = new ArgumentStruct();
        currentAction.innerArgList.AddLast(argument);
    }

    // 명령 몸체 뒤에 오는 전체 인자, 시스템 텍스트 신호 후보에 추가
    public void AddInnerFullArgument(char c) {
        currentAction.innerArgList.Last.Value.fullArgument.Append(c);
    }

    // 명령 몸체 뒤에 오는 인자 하나, 시스템 텍스트 신호 후보에 추가
    public void AddInnerArgument(string token) {
        currentAction.innerArgList.Last.Value.tokens.Add(token);
    }


    /// <summary>
    /// Increments the indent before branching. In script mode, a group action that lacks the 그룹
    /// marker gets a new inner argument holding it, and its body becomes script mode. Every other
    /// action's body becomes argument mode. In argument mode, an array argument that has no 어레이
    /// action yet pushes the owner and creates 어레이 inside that argument, and the body stays in
    /// argument mode. Any other brace in argument mode opens a script body.
    /// </summary>
    public ScriptState GetLeftBrace() {
        ++IndentLevel;
        if (isScriptMode) {
            if (IsGroupName && !currentAction.HasArg(KEY_GROUP_ACTION_ARG)) {
                CreateNewInnerArgument();
                AddInnerArgument(KEY_GROUP_ACTION_ARG);
                return SetScriptMode();
            } else {
                return SetArgumentMode();
            }
        } else {
            if (IsArrayArgs) {
                ArgumentStruct argu = currentAction.innerArgList.Last.Value;

                if (!argu.HasAction(KEY_ARRAY_ARG)) {
                    // Pushed here because SetArgumentMode pushes no action; GetRightBrace pops it
                    // when an argument-mode brace closes back into argument mode.
                    actionStack.Push(currentAction);
                    CreateNewAction(KEY_ARRAY_ARG);
                    return SetArgumentMode();
                }
            }
            return SetScriptMode();
        }
    }

    /// <summary>
    /// Pops one action for each push the matching open brace made. A script-mode body always pushed
    /// one through SetScriptMode. An argument-mode body closing back into argument mode is the 어레이
    /// case, which pushed its owner. An argument-mode body closing into script mode pushed nothing.
    /// A stray '}' with empty stacks throws InvalidOperationException from Stack.Pop, not
    /// LeParseError.
    /// </summary>
    public ScriptState GetRightBrace() {
        --IndentLevel;
        bool prevMode = isScriptMode;
        if (prevMode) {
            currentAction = actionStack.Pop();
        }
        isScriptMode = modeStack.Pop();

        if (isScriptMode) {
            return ScriptState.ScriptStartState;
        } else {
            if (!prevMode) {
                currentAction = actionStack.Pop();
            }
            return ScriptState.ActionStartState;
        }
    }

    /// <summary>
    /// Saves the outer mode and makes the current action the parent for the actions inside the new
    /// body.
    /// </summary>
    private ScriptState SetScriptMode() {
        modeStack.Push(isScriptMode);
        isScriptMode = true;
        actionStack.Push(currentAction);
        return ScriptState.ScriptStartState;
    }

    private ScriptState SetArgumentMode() {
        modeStack.Push(isScriptMode);
        isScriptMode = false;
        return ScriptState.ActionStartState;
    }



    /// <summary>
    /// Each call starts from fresh stacks, an indent of zero and script mode, with LINE_NUMBER back
    /// at zero.
    /// </summary>
    public ActionStruct[] Parse(TextReader reader) {
        this.reader = reader;

        allActionList.Clear();
        LINE_NUMBER = 0;

        IndentLevel = 0;

        actionStack = new Stack<ActionStruct>();
        modeStack = new Stack<bool>();
        isScriptMode = true;

        ScriptState state = ScriptState.ScriptStartState;
        // OnAction returning null ends the loop after the last OnExit. A different state gets
        // OnExit on the old state and OnEntry on the new one. Returning the same state loops again
        // without either call.
        while (true) {
            ScriptState next = state.OnAction(this);
            if (next == null) {
                state.OnExit(this);
                break;
            } else {
                if (next != state) {
                    state.OnExit(this);
                    state = next;
                    state.OnEntry(this);
                }
            }
        }

        // Catches unclosed '{'; a surplus '}' fails earlier, in GetRightBrace.
        if (IndentLevel != 0) {
            throw new LeParseError("중괄호과 짝이 안맞습니다. IndentLevel : " + IndentLevel);
        }

        return allActionList.ToArray();
    }

    #endregion

}
