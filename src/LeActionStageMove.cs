/*
 * Action that looks up a stage's record by its ID value, fetches the script whose code that record
 * names, and hands that script to the engine as the current script, finishing in the same step.
 * Only the stage ID is serialized. It is rebuilt either from a binary stream or from a parsed
 * script line with exactly one outer argument. The maker is registered under the action name so
 * lookups by that keyword reach it.
 */
using System.Text;

public class LeActionStageMove : LeAction {

    private static string actionName = "장소이동";

    private LeValue stageID;

    protected override string ActionName {
        get { return actionName; }
    }

    /// <summary>
    /// Resolves stageID through the stage save helper and then the script container, and returns
    /// End in the same call that swaps the script, so this action never waits.
    /// </summary>
    public override ActionState OnAction() {

        LeStageInfomation stageInfo = LeStageInfomationSaveHelper.Instance.GetStageInfomation(stageID.String);

        LeScript script = LeScriptContainer.Instance[stageInfo.ScriptCode];

        LEngine.Instance.SetScript(script);

        return ActionState.End;
    }

    protected override void _Save(System.IO.BinaryWriter writer) {

        // Writes only the stage ID; MakeFromFile reads back exactly this one LeValue, so the two
        // must change together.
        stageID.Save(writer);
    }

    public override string ToString(int depth) {

        string tab = GetDepthTab(depth);
        string tab2 = GetDepthTab(depth + 1);

        StringBuilder sb = new StringBuilder();
        sb.Append(tab);
        sb.Append('/');
        sb.Append(actionName);
        sb.Append(' ');
        // Prints RawString rather than String, the same form the other actions use for their
        // arguments.
        sb.Append(stageID.RawString);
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

        // Keyed by actionName, so lines using this action's keyword are routed to ActionMaker.
        makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeActionMaker {

        public override LeAction MakeFromFile(System.IO.BinaryReader reader) {

            return new LeActionStageMove {
                stageID = new LeValue(reader)
            };
        }
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw) {

            LeActionStageMove action = new LeActionStageMove();

            // Any other count, including zero, raises a parse error instead of building an action
            // without a stage ID.
            if (actionStruct.outerArgList.Count == 1) {

                action.stageID = new LeValue(actionStruct.outerArgList[0]);

            } else {
                throw new LeParseError("필요한 인자 수가 많거나 부족합니다.");
            }

            return action;
        }
    }
}
