/*
 * Implements a person-setting action that edits a stored person's information through a list of
 * change objects and reports the result to the engine. The compiler reads an optional name from
 * the first outer argument, then walks the inner arguments and turns each recognised keyword into
 * one PersonChange, in source order; unknown keywords are skipped. At run time the person is
 * fetched by name and every change is applied. The visibility before and after is then compared to
 * decide whether the person was gained or lost. If anything changed, the handler receives a
 * renewal event, and the action waits when the system message toggle is on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

public class LeActionPersonSetting : LeAction
{
    private static string actionName = "인물설정";

    private List<PersonChange> changeList = new List<PersonChange>();
    /// <summary>
    /// PersonChangeCount and GetPersonChange let outside code read the parsed changes by index
    /// without exposing the list itself.
    /// </summary>
    public int PersonChangeCount
    {
        get
        {
            return changeList.Count;
        }
    }

    public PersonChange GetPersonChange(int index)
    {
        // The index is not range-checked here; an out-of-range index throws from the list indexer.
        return changeList[index];
    }


    public static void AddMaker()
    {
        LeActionPersonSetting.makerDict.Add(actionName, new ActionMaker());
    }



    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionPersonSetting action = new LeActionPersonSetting();
            action.personName = new LeValue(reader);

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                PersonChange change = PersonChange.CreateChage(reader);
                action.changeList.Add(change);
            }
            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionPersonSetting action = new LeActionPersonSetting();
            // The name can come from this outer argument or from an inner name argument; inner
            // arguments are parsed afterwards, so an inner name replaces this one.
            if (actionStruct.outerArgList.Count > 0)
            {
                string name = actionStruct.outerArgList[0];
                action.personName = new LeValue(name);
            }

            foreach (ArgumentStruct argument in actionStruct.innerArgList)
            {
                if (argument.tokens != null && argument.tokens.Count > 0)
                {
                    string key = argument.tokens[0];
                    if (key == "대상")
                    {
                        // A target entry needs at least three tokens: the keyword, a script name
                        // and an id. A fourth token gives the mode and a fifth the eyebrow state;
                        // either stays null when absent.
                        LeValue scriptName = new LeValue(argument.tokens[1]);
                        LeValue id = new LeValue(argument.tokens[2]);
                        LeValue mode = null;
                        LeValue eyeBrowState = null;
                        if (argument.tokens.Count >= 4)
                        {
                            mode = new LeValue(argument.tokens[3]);
                        }
                        if (argument.tokens.Count >= 5)
                        {
                            eyeBrowState = new LeValue(argument.tokens[4]);
                        }
                        // Script name and id form the key to the person's state; e.g. tokens
                        // [keyword, s, 3, m] give key (s, 3), mode m and a null eyebrow state.
                        LeObjectKey personStateKey = new LeObjectKey(scriptName, id);
                        action.changeList.Add(new PersonTargetChange(personStateKey, mode, eyeBrowState));
                    }
                    else if (key == "이름")
                    {
                        action.personName = new LeValue(argument.tokens[1]);
                    }
                    else if (key == "해금")
                    {
                        LeValue value = new LeValue(argument.tokens[1]);
                        PersonAccessibleChange change = new PersonAccessibleChange(value);
                        action.changeList.Add(change);
                    }
                    else if (key == "인물이름")
                    {
                        LeValue value = new LeValue(argument.tokens[1]);
                        PersonNameChange change = new PersonNameChange(value);
                        action.changeList.Add(change);
                    }
                    else if (key == "크기")
                    {
                        // A bound entry needs five tokens: the keyword, then four values in the
                        // order x, y, w, h.
                        LeValue xValue = new LeValue(argument.tokens[1]);
                        LeValue yValue = new LeValue(argument.tokens[2]);
                        LeValue wValue = new LeValue(argument.tokens[3]);
                        LeValue hValue = new LeValue(argument.tokens[4]);
                        PersonBoundChange change = new PersonBoundChange(xValue, yValue, wValue, hValue);
                        action.changeList.Add(change);
                    }
                    else if (key == "+")
                    {
                        LeValue desc = new LeValue(argument.tokens[1]);
                        PersonAddDescChange change = new PersonAddDescChange(desc);
                        action.changeList.Add(change);
                    }
                    else if (key == "-")
                    {
                        LeValue desc = new LeValue(argument.tokens[1]);
                        PersonRemoveDescChange change = new PersonRemoveDescChange(desc);
                        action.changeList.Add(change);
                    }
                    else if (key == "-+")
                    {
                        LeValue desc = new LeValue(argument.tokens[1]);
                        PersonClearSetDescChange change = new PersonClearSetDescChange(desc);
                        action.changeList.Add(change);
                    }
                    else if (key == "+증언")
                    {
                        LeValue desc = new LeValue(argument.tokens[1]);
                        PersonAddTestifyChange change = new PersonAddTestifyChange(desc);
                        action.changeList.Add(change);
                    }
                    else if (key == "-증언")
                    {
                        LeValue desc = new LeValue(argument.tokens[1]);
                        PersonRemoveTestifyChange change = new PersonRemoveTestifyChange(desc);
                        action.changeList.Add(change);
                    }
                    else if (key == "-+증언")
                    {
                        LeValue desc = new LeValue(argument.tokens[1]);
                        PersonClearSetTestifyChange change = new PersonClearSetTestifyChange(desc);
                        action.changeList.Add(change);
                    }
                    else if (key == "@")
                    {
                        LeValue desc = new LeValue(argument.tokens[1]);
                        PersonSummaryDescChange change = new PersonSummaryDescChange(desc);
                        action.changeList.Add(change);
                    }
                }
            }

            return action;
        }
    }


    private LeValue personName;
    public string PersonName
    {
        get
        {
            return personName.String;
        }
    }

    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }

    public override ActionState OnAction()
    {
        LePersonInfomation person = LePersonInfomationSaveHelper.Instance.GetPersonInfomation(personName.String);
        int newState = LeVisibility.NONE;
        bool isChanged = false;

        // Visibility is read once before and once after all the changes, so their combined effect
        // is judged as a whole rather than change by change.
        int departure = person.Visibility;

        foreach (PersonChange change in changeList)
        {
            // The |= keeps isChanged true once any change reports a change, and every change still
            // runs because the call sits on the right-hand side.
            isChanged |= change.OnChange(person);
        }

        int destination = person.Visibility;

        // Only transitions out of or into GONE produce a new state. For example, a move between
        // two non-GONE values leaves newState at NONE, and isChanged then comes only from the
        // changes.
        if (departure != destination)
        {
            if (departure == LeVisibility.GONE)
            {
                //사라졌었는데 보여짐
                newState = LeVisibility.GET;
                isChanged = true;
            }
            else if (destination == LeVisibility.GONE)
            {
                //없어짐
                newState = LeVisibility.LOST;
                isChanged = true;
            }
        }

        if (isChanged)
        {
            // A gained person ends up VISIBLE whatever visibility the changes set; a lost person
            // is set to GONE, which is already its value.
            if (newState == LeVisibility.GET)
            {
                person.Visibility = LeVisibility.VISIBLE;
            }
            else if (newState == LeVisibility.LOST)
            {
                person.Visibility = LeVisibility.GONE;
            }
            LEngine.Instance.HANDLER.OnPersonRenewalEvent(personName.String, newState);
            // The toggle is read from the dictionary save helper under the key owned by
            // LeActionSystemMsgToggle; when it is on, the action returns WaitEnd instead of End.
            bool showMsg = LeDictionarySaveHelper.Instance.GetBoolValue(LeActionSystemMsgToggle.DICTIONARY_KEY);

            if (showMsg)
            {
                return ActionState.WaitEnd;
            }
        }

        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        // Write order (name, count, each change) must match the read order in MakeFromFile.
        personName.Save(writer);

        int count = changeList.Count;
        writer.Write(count);
        foreach (PersonChange change in changeList)
        {
            change.Save(writer);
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
        builder.Append(personName.RawString);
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

        foreach (PersonChange change in changeList)
        {
            builder.Append(inTab);
            // Each change prints its own text at depth 0, and inTab supplies the indent.
            builder.Append(change.ToString(0));
            builder.AppendLine();
        }

        builder.Append(tab + "}");
        builder.AppendLine();
        return builder.ToString();
    }
}
