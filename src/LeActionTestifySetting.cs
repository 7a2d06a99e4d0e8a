/*
 * A script action that looks up one testimony record by name, applies an ordered list of changes
 * to it, and then raises the handler's testimony renewal event for that name. The parser path
 * reads inner arguments keyed by their first token and appends change objects. The binary path
 * writes the name value, a count and each change, and MakeFromFile reads them back through
 * TestifyChange.CreateChage. Changes run in list order, so a later change acts on the record after
 * an earlier one has.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class LeActionTestifySetting : LeAction
{
    // 이름으로 정체를 파악하고 있는다.
    private LeValue testifyName;
    /// <summary>
    /// Starts empty, so an action with no change arguments saves a count of zero and OnAction
    /// applies nothing.
    /// </summary>
    private List<TestifyChange> changeList = new List<TestifyChange>();

    public LeActionTestifySetting()
        : base() { }

    private static string actionName = "증언설정";
    protected override string ActionName { get { return actionName; } }

    public override ActionState OnAction()
    {
        // The record is looked up by the stored name at run time, and every change receives that
        // same instance.
        string targetName = testifyName.String;
        LeTestifyInfomation info = LeTestifyInfomationSaveHelper.Instance.GetTestifyInfomation(targetName);

        foreach (TestifyChange change in this.changeList)
        {
            change.OnChange(info);
        }

        // 이를 OS에서는 처리해야 한다
        LEngine.Instance.HANDLER.OnTestifyRenewalEvent(targetName);

        return ActionState.End;
    }

    protected override void _Save(System.IO.BinaryWriter writer)
    {
        // The write order is name, count, then each change. MakeFromFile reads in exactly this
        // order.
        this.testifyName.Save(writer);
        int count = this.changeList.Count;
        writer.Write(count);

        foreach (TestifyChange change in this.changeList)
        {
            change.Save(writer);
        }
    }

    public override string ToString(int depth)
    {
        string tab = GetDepthTab(depth);
        string inTab = GetDepthTab(depth + 1);
        StringBuilder builder = new StringBuilder();
        builder.Append(tab).Append('/').Append(actionName).AppendLine();
        builder.Append(tab).Append('{').AppendLine();
        // The shared body text from the base class comes before the name and change lines.
        builder.Append(GenericBodyString(depth));
        // The name is given only by 이름, outer arguments being ignored.
        builder.Append(inTab).Append("이름 ").Append(testifyName.RawString).AppendLine();
        foreach (TestifyChange change in changeList)
        {
            // Each change is formatted at depth 0 and indented here. A change that returns an
            // empty string is skipped, so no blank line is written.
            string line = change.ToString(0);
            if (line.Length > 0)
                builder.Append(inTab).Append(line).AppendLine();
        }
        builder.Append(tab).Append('}').AppendLine();
        return builder.ToString();
    }

    public static void AddMaker()
    {
        LeAction.makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(System.IO.BinaryReader reader)
        {
            LeActionTestifySetting action = new LeActionTestifySetting();
            action.testifyName = new LeValue(reader);

            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                // 이거 난해해서 메서드로 넣음
                TestifyChange change = TestifyChange.CreateChage(reader);
                action.changeList.Add(change);
            }

            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer
            , bool needRaw)
        {
            LeActionTestifySetting action = new LeActionTestifySetting();

            // Only the five keys handled below add state. Any other first token is passed over.
            foreach (ArgumentStruct arg in actionStruct.innerArgList)
            {
                if(arg.tokens == null || arg.tokens.Count == 0)
                {
                    continue;
                }

                string key = arg.tokens[0];

                // Index 1 is the object's tag and 2 its id; 3 and 4, the stand and face, are
                // optional and stay null when absent. Two changes are added, target first and then image.
                if(key == "대상")
                {
                    LeValue tag = new LeValue(arg.tokens[1]);
                    LeValue id = new LeValue(arg.tokens[2]);

                    LeValue standName = null;
                    LeValue faceName = null;

                    // Example: for the tokens 대상, tag, id, stand, Count is 4, so standName is set
                    // and faceName stays null.
                    if(arg.tokens.Count >= 4)
                    {
                        standName = new LeValue(arg.tokens[3]);
                    }
                    if(arg.tokens.Count >= 5)
                    {
                        faceName = new LeValue(arg.tokens[4]);
                    }

                    LeObjectKey objectKey = new LeObjectKey(tag, id);

                    action.changeList.Add(new TestifyTargetChange(objectKey));
                    action.changeList.Add(new TestifyImageChange(standName, faceName));
                }
                else if(key == "이름")
                {
                    // If 이름 appears more than once, the last one wins.
                    action.testifyName = new LeValue(arg.tokens[1]);
                }
                else if (key == "해금")
                {
                    // The token is wrapped as a value here; whether it reads as a boolean is left
                    // to the change object.
                    LeValue bool_value = new LeValue(arg.tokens[1]);
                    TestifyAccessibleChange accessibleChange = new TestifyAccessibleChange(bool_value);
                    action.changeList.Add(accessibleChange);
                }
                else if (key == "증언이름")
                {
                    LeValue testifyName = new LeValue(arg.tokens[1]);
                    // This sets a name inside the record through a change. It is separate from
                    // testifyName, which only selects the record.
                    TestifyNameChange nameChange = new TestifyNameChange(testifyName);
                    action.changeList.Add(nameChange);
                }
                else if (key == "크기")
                {
                    // 크기 reads tokens 1 to 4 as x, y, width and height, in that order.
                    LeValue x = new LeValue(arg.tokens[1]);
                    LeValue y = new LeValue(arg.tokens[2]);
                    LeValue width = new LeValue(arg.tokens[3]);
                    LeValue height = new LeValue(arg.tokens[4]);

                    TestifyBoundChange boundChange = new TestifyBoundChange(x, y, width, height);
                    action.changeList.Add(boundChange);
                }
            }

            return action;
        }
    }
}
