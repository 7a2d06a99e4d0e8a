/*
 * Implements a point-out action: the engine handler asks the player to pick a person, and the pick
 * decides which inner script runs next. Parsing maps each person keyword to an inner script index
 * and collects a catch-all script. It also records which script indices re-ask the question after
 * finishing, and which persons to leave out of the choice. On entry the handler receives the
 * PointOut callback. OnAction waits until that callback sets a current script and then steps it,
 * either ending or re-entering when the finished script was marked for return. SaveState and
 * LoadState keep the in-progress branch so a save resumes inside it, or re-issues the question if
 * no branch had started.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;


public class LeActionPointOut : LeAction
{
    private static string actionName = "지목";

    /// <summary>
    /// Maps each person name to an inner script index; Dictionary.Add throws on a duplicate name,
    /// so each person may appear only once per action.
    /// </summary>
    private Dictionary<string, int> pointOutScriptList = new Dictionary<string, int>();
    /// <summary>
    /// Return marks are stored as script indices, so they are tested with Contains against
    /// whichever index was chosen.
    /// </summary>
    private List<int> needReturnScriptIndexList = new List<int>();
    /// <summary>
    /// -1 means there is no catch-all script; EtcScript then returns null.
    /// </summary>
    private int etcScriptIndex = -1;
    private string[] ignorePersonList;

    public static void AddMaker()
    {
        LeActionPointOut.makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionPointOut action = new LeActionPointOut();
            action.pointOutQuestion = reader.ReadString();

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string personName = reader.ReadString();
                int scriptIndex = reader.ReadInt32();
                action.pointOutScriptList.Add(personName, scriptIndex);
            }
            int returnCount = reader.ReadInt32();
            for (int i = 0; i < returnCount; i++)
            {
                int index = reader.ReadInt32();
                action.needReturnScriptIndexList.Add(index);
            }
            action.etcScriptIndex = reader.ReadInt32();

            int ignoreCount = reader.ReadInt32();
            action.ignorePersonList = new string[ignoreCount];
            for (int i = 0; i < ignoreCount; i++)
            {
                action.ignorePersonList[i] = reader.ReadString();
            }
            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionPointOut action = new LeActionPointOut();

            // Tracks the most recent person script so a following return line can refer to it; a
            // return line that comes before any person adds -1.
            int lastScriptIndex = -1;
            // Underscores in the question become spaces, e.g. a_b_c becomes "a b c".
            action.pointOutQuestion = actionStruct.fullOuterArgument.ToString().Replace('_', ' ');
            List<string> ignoreList = new List<string>();
            foreach (ArgumentStruct argument in actionStruct.innerArgList)
            {
                if (argument.tokens != null && argument.tokens.Count > 0)
                {
                    string key = argument.tokens[0];
                    if (key.Equals("기타"))
                    {
                        action.etcScriptIndex = indexer.AddInnerScript(argument.actionList, needRaw);
                        // A second token on the catch-all line is read as a bool: true marks the
                        // catch-all for return, while false or an unparsable value leaves it
                        // unmarked.
                        if (argument.tokens.Count > 1)
                        {
                            string boolString = argument.tokens[1];
                            LeBool lb = LeActionUtility.ParseBoolString(boolString);
                            switch (lb)
                            {
                                case LeBool.True:
                                    action.needReturnScriptIndexList.Add(action.etcScriptIndex);
                                    break;
                                case LeBool.False:
                                    break;
                                case LeBool.Other:
                                    break;
                            }
                        }
                    }
                    else if (argument.tokens != null && argument.tokens.Count == 1 && argument.tokens[0] == "리턴")
                    {
                        //마지막에 들어온 인자에게 리턴 설정을 함.
                        action.needReturnScriptIndexList.Add(lastScriptIndex);
                    }
                    else if (key.Equals("인물제거"))
                    {
                        // Every token after the keyword is a person to leave out, and several such
                        // lines accumulate.
                        for (int i = 1; i < argument.tokens.Count; i++)
                        {
                            ignoreList.Add(argument.tokens[i]);
                        }
                    }
                    else
                    {
                        string personName = argument.tokens[0];
                        lastScriptIndex = indexer.AddInnerScript(argument.actionList, needRaw);
                        action.pointOutScriptList.Add(personName, lastScriptIndex);
                    }
                }
            }
            action.ignorePersonList = ignoreList.ToArray();
            return action;
        }
    }



    private LeScript EtcScript
    {
        get
        {
            if (etcScriptIndex != -1)
            {
                return LeScriptContainer.Instance[etcScriptIndex];
            }
            return null;
        }
    }

    private LeScript currentScript;
    /// <summary>
    /// Setting a script resets it through InitAction, so each selection starts from its first
    /// action; assigning null skips that reset.
    /// </summary>
    private LeScript CurrentScript
    {
        get
        {
            return currentScript;
        }
        set
        {
            currentScript = value;
            if (currentScript != null)
            {
                currentScript.InitAction();
            }
        }
    }


    public delegate void PointOutHandler(string personName);

    private string pointOutQuestion;
    private bool needReturn;

    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }


    protected override void _OnEntry()
    {
        // Clears any previous branch and return flag before asking. Re-entry after a returning
        // script also goes through here, so the question is asked again from a fresh state.
        CurrentScript = null;
        needReturn = false;
        LEngine.Instance.HANDLER.OnPointOutEvent(PointOut, pointOutQuestion, ignorePersonList);
    }

    public override ActionState OnAction()
    {
        // With no script chosen this returns Wait; once a script is chosen, its own state is
        // passed through until it reports End.
        if (CurrentScript != null)
        {
            ActionState currentState = CurrentScript.Action();
            if (currentState == ActionState.End)
            {
                //끝
                if (needReturn)
                {
                    // On re-entry the question is asked again and control falls through to return
                    // Wait, so the action stays active.
                    _OnEntry();
                }
                else
                {
                    CurrentScript = null;
                    return ActionState.End;
                }
            }
            else
            {
                return currentState;
            }
        }
        return ActionState.Wait;
    }

    private void PointOut(string personName)
    {
        // Names not in the map fall to the catch-all; if there is no catch-all, CurrentScript
        // becomes null and OnAction keeps returning Wait.
        if (personName == null)
        {
            throw new LeRunTimeError("null값이 들어올 수 없습니다.");
        }
        if (pointOutScriptList.ContainsKey(personName))
        {
            int scriptIndex = pointOutScriptList[personName];
            CurrentScript = LeScriptContainer.Instance[scriptIndex];

            // needReturn is computed from the chosen index, so a person line followed by a return
            // line gives true here.
            needReturn = needReturnScriptIndexList.Contains(scriptIndex);

        }
        else
        {
            needReturn = needReturnScriptIndexList.Contains(etcScriptIndex);

            CurrentScript = EtcScript;
        }
        // The branch starts on the panel's own step (WeldeniaSuggest.Suggest), as a presented
        // clue's does; firing the engine here as well took a second step that skipped its typing.
    }

    public override void SaveState(BinaryWriter writer)
    {
        // Layout: the return flag, then the script code or -1, then that script's own state;
        // LoadState reads these in the same order.
        writer.Write(needReturn);
        if (CurrentScript == null)
        {
            writer.Write(-1);
        }
        else
        {
            writer.Write(CurrentScript.ScriptCode);
            CurrentScript.SaveState(writer);
        }
    }

    public override void LoadState(BinaryReader reader, int version)
    {
        needReturn = reader.ReadBoolean();
        int index = reader.ReadInt32();
        if (index != -1)
        {
            // The backing field is set directly so InitAction does not run on the resumed script
            // before its saved state is loaded.
            this.currentScript = LeScriptContainer.Instance[index];
            this.currentScript.LoadState(reader, version);
        }
        else
        {
            // With no branch in progress, the question event is handed to KeepEvent rather than
            // raised directly during loading.
            LeSceneSaveHelper.Instance.KeepEvent(() =>
            {
                LEngine.Instance.HANDLER.OnPointOutEvent(PointOut, pointOutQuestion, ignorePersonList);
            });
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(pointOutQuestion);

        int count = pointOutScriptList.Count;
        writer.Write(count);
        // Pairs are written in dictionary enumeration order, and MakeFromFile re-adds them in that
        // same order.
        foreach (string key in pointOutScriptList.Keys)
        {
            writer.Write(key);
            writer.Write(pointOutScriptList[key]);
        }
        int returnCount = needReturnScriptIndexList.Count;
        writer.Write(returnCount);
        foreach (int index in needReturnScriptIndexList)
        {
            writer.Write(index);
        }
        writer.Write(etcScriptIndex);

        // Both makers set ignorePersonList, possibly to an empty array, before this count is
        // written.
        int ignoreCount = ignorePersonList.Length;
        writer.Write(ignoreCount);
        foreach (string ignorePerson in ignorePersonList)
        {
            writer.Write(ignorePerson);
        }

    }

    public override string ToString(int depth)
    {
        string tab = GetDepthTab(depth);
        string inTab = GetDepthTab(depth + 1);
        StringBuilder builder = new StringBuilder();
        builder.Append(tab);
        builder.Append('/');
        builder.Append(actionName);
        builder.Append(' ');
        builder.Append(pointOutQuestion);
        builder.AppendLine();
        builder.Append(tab + "{");
        builder.AppendLine();
        builder.Append(inTab);
        builder.Append("액션번호 ");
        builder.Append(actionCode);
        builder.AppendLine();
        if (IsDeletedAction)
        {
            builder.Append(inTab);
            builder.Append("액션삭제 ");
            builder.Append(JumpActionCode);
            if (this.JumpScriptCode != -1)
            {
                builder.Append(' ');
                builder.Append(this.JumpScriptCode);
            }
            builder.AppendLine();
            if (this.RecoverScriptCode != -1)
            {
                builder.Append(inTab + "{");
                builder.AppendLine();
                builder.Append(LeScriptContainer.Instance[this.RecoverScriptCode].ToString(depth + 2));
                builder.AppendLine();
                builder.Append(inTab + "}");
                builder.AppendLine();
            }
        }
        foreach (string personName in pointOutScriptList.Keys)
        {
            int scriptCode = pointOutScriptList[personName];
            builder.Append(inTab);
            builder.Append(personName);
            builder.AppendLine();
            builder.Append(inTab + "{");
            builder.AppendLine();
            // Person scripts print at depth + 1, while the catch-all and recover scripts use depth
            // + 2.
            builder.AppendLine(LeScriptContainer.Instance[scriptCode].ToString(depth + 1));
            builder.Append(inTab + "}");
            builder.AppendLine();
            if (needReturnScriptIndexList.Contains(scriptCode))
            {
                // The return keyword is written right after the person's block, which is where the
                // parser looks for it: on the argument that follows a person.
                builder.Append("리턴");
                builder.AppendLine();
                builder.AppendLine();
            }
        }
        if (etcScriptIndex != -1)
        {
            builder.Append(inTab);
            builder.Append("기타");
            if (needReturnScriptIndexList.Contains(etcScriptIndex))
            {
                builder.Append(' ');
                // A catch-all return is printed as a second token on the catch-all line, the
                // position where the parser reads its bool.
                builder.Append("ㅇㅇ");
            }
            builder.AppendLine();
            builder.Append(inTab + "{");
            builder.AppendLine();
            builder.Append(this.EtcScript.ToString(depth + 2));
            builder.AppendLine();
            builder.Append(inTab + "}");
            builder.AppendLine();
            builder.AppendLine();
        }
        if (ignorePersonList != null && ignorePersonList.Length > 0)
        {
            builder.Append(inTab);
            builder.Append("인물제거");
            foreach (string ignorePerson in ignorePersonList)
            {
                builder.Append(' ');
                builder.Append(ignorePerson);
            }
            builder.AppendLine();
        }
        builder.Append(tab + "}");
        builder.AppendLine();
        return builder.ToString();
    }
}
