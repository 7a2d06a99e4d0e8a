/*
 * Action that stores a system-message toggle in the saved dictionary under DICTIONARY_KEY when it
 * runs, and ends in the same step. When parsed, an argument recognised as a boolean becomes the
 * text of true or false, and any other argument is kept as written. Only the toggle value is
 * serialized.
 */
using System.Text;

public class LeActionSystemMsgToggle : LeAction {

    private static string actionName = "시스템메세지";

    private LeValue toggle;

    /// <summary>
    /// Key of the dictionary entry that OnAction writes.
    /// </summary>
    public static readonly string DICTIONARY_KEY = "시스템메세지";

    protected override string ActionName {
        get { return actionName; }
    }

    public override ActionState OnAction() {

        // Stores the toggle's String value, not its raw text.
        LeDictionarySaveHelper.Instance.SetValue(DICTIONARY_KEY, toggle.String);

        return ActionState.End;
    }

    protected override void _Save(System.IO.BinaryWriter writer) {

        toggle.Save(writer);
    }

    public override string ToString(int depth) {

        string tab = GetDepthTab(depth);
        string tab2 = GetDepthTab(depth + 1);

        StringBuilder sb = new StringBuilder();
        sb.Append(tab);
        sb.Append('/');
        sb.Append(actionName);
        sb.Append(' ');

        // Prints ㅇㅇ or ㄴㄴ from the toggle's Boolean value, so a toggle kept as other text still
        // prints as one of these two.
        if (toggle.Boolean) {
            sb.Append("ㅇㅇ");
        } else {
            sb.Append("ㄴㄴ");
        }

        sb.AppendLine();

        sb.Append(tab + "{");
        sb.AppendLine();

        sb.Append(tab2);
        sb.Append("액션번호 ");
        sb.Append(actionCode);
        sb.AppendLine();

        if (IsDeletedAction) {
            sb.Append(tab2);

            sb.Append("액션삭제 ");
            sb.Append(JumpActionCode);

            if (JumpScriptCode != -1) {
                sb.Append(' ');
                sb.Append(JumpScriptCode);
            }

            sb.AppendLine();

            if (RecoverScriptCode != -1) {

                sb.Append(tab2 + "{");
                sb.AppendLine();

                sb.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                sb.AppendLine();

                sb.Append(tab2 + "}");
                sb.AppendLine();
            }
        }

        sb.Append(tab + "}");
        sb.AppendLine();

        return sb.ToString();
    }

    public static void AddMaker() {

        makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeActionMaker {

        public override LeAction MakeFromFile(System.IO.BinaryReader reader) {

            return new LeActionSystemMsgToggle {
                toggle = new LeValue(reader)
            };
        }
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw) {

            LeActionSystemMsgToggle action = new LeActionSystemMsgToggle();

            string state = actionStruct.outerArgList[0];
            LeBool bools = LeActionUtility.ParseBoolString(state);

            // Example: an argument that parses as LeBool.True stores true.ToString(), which is
            // "True"; an Other result keeps the original argument text.
            switch (bools) {
                case LeBool.True:
                    action.toggle = new LeValue(true.ToString());
                    break;
                case LeBool.False:
                    action.toggle = new LeValue(false.ToString());
                    break;
                case LeBool.Other:
                    action.toggle = new LeValue(state);
                    break;
            }

            return action;
        }
    }
}
