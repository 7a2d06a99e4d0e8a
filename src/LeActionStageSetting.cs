/*
 * Action that applies a list of change objects to one stage's record, then reports the stage to
 * the engine's handler together with whether its accessibility was gained or lost. Inner argument
 * lines are parsed by their first token into typed changes and kept in their source order. When
 * saved, the changes are written after the stage ID as a count-prefixed list and read back in the
 * same order through StageChange.CreateChage. A click change holds only the code of an inner
 * script that the indexer compiles from the line's body.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
public class LeActionStageSetting : LeAction {

    private static string actionName = "장소설정";

    private LeValue stageID;

    /// <summary>
    /// Applied in list order in OnAction, so a later change of the same kind acts after an earlier
    /// one on the same record.
    /// </summary>
    private List<StageChange> changeList = new List<StageChange>();

    protected override string ActionName {
        get { return actionName; }
    }

    public override ActionState OnAction() {

        LeStageInfomation stageInfo = LeStageInfomationSaveHelper.Instance.GetStageInfomation(stageID.String);
        // Stays NONE unless an accessibility change actually alters the stage's visibility; this
        // value is what the handler receives.
        int setVisibility = LeVisibility.NONE;

        foreach (var change in changeList) {

            if (change is StageAccessibleChange) {

                StageAccessibleChange c = change as StageAccessibleChange;

                // The old value is read before this change's OnChange runs, so it reflects earlier
                // changes in the list. Example: old GONE, new VISIBLE gives GET; old VISIBLE, new
                // VISIBLE leaves NONE; a new value other than VISIBLE or GONE leaves setVisibility
                // as it was. With several accessibility changes, the last one that alters the
                // value decides.
                int newVisibility = c.Visibility;
                int oldVisibility = stageInfo.Visibility;

                if (oldVisibility != newVisibility) {

                    if (newVisibility == LeVisibility.VISIBLE) {

                        setVisibility = LeVisibility.GET;

                    } else if (newVisibility == LeVisibility.GONE) {

                        setVisibility = LeVisibility.LOST;
                    }
                }
            }

            change.OnChange(stageInfo);
        }

        // Raised once after every change has been applied, not once per change.
        LEngine.Instance.HANDLER.OnStageRenewalEvent(stageID.String, setVisibility);

        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer) {
        stageID.Save(writer);

        // The count prefix lets MakeFromFile size its read loop, and entries keep their list
        // order.
        int size = changeList.Count;
        writer.Write(size);
        foreach (var change in changeList) {

            change.Save(writer);
        }
    }

    public override string ToString(int depth) {

        string tab = GetDepthTab(depth);
        string tab2 = GetDepthTab(depth + 1);

        StringBuilder sb = new StringBuilder();
        sb.Append(tab);
        sb.Append('/');
        sb.Append(actionName);
        sb.Append(' ');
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

        // Changes are printed after the action-number and deletion lines, one per line, in list
        // order.
        foreach (var change in changeList) {

            sb.Append(tab2);
            sb.Append(change.ToString(depth + 1));
            sb.AppendLine();
        }
        sb.Append(tab + "}");
        sb.AppendLine();

        return sb.ToString();
    }

    public static void AddMaker() {

        makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeActionMaker {

        public override LeAction MakeFromFile(BinaryReader reader) {

            LeActionStageSetting action = new LeActionStageSetting();

            action.stageID = new LeValue(reader);

            int size = reader.ReadInt32();
            for (int i = 0; i < size; i++) {

                StageChange change = StageChange.CreateChage(reader);
                action.changeList.Add(change);
            }

            return action;
        }
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw) {
            LeActionStageSetting action = new LeActionStageSetting();

            // Unlike the stage-move action, a missing outer argument is allowed here; stageID then
            // stays null unless an 이름 line sets it, and a later 이름 line overrides the outer
            // argument.
            if (actionStruct.outerArgList.Count > 0) {

                action.stageID = new LeValue(actionStruct.outerArgList[0]);
            }

            foreach (var argument in actionStruct.innerArgList) {

                // Lines with no tokens are skipped, and a first token matching none of the
                // branches below is ignored without error.
                if (argument.tokens != null && argument.tokens.Count > 0) {

                    string type = argument.tokens[0];

                    if (type == "대상") {

                        // Tokens 1 and 2 are required, while tokens 3 and 4 are optional and stay
                        // null when absent. Example: a line 대상 a b c gives standName c and
                        // faceName null.
                        LeValue tag = new LeValue(argument.tokens[1]);
                        LeValue id = new LeValue(argument.tokens[2]);
                        LeValue standName = null;
                        LeValue faceName = null;

                        if (argument.tokens.Count >= 4)
                            standName = new LeValue(argument.tokens[3]);
                        if (argument.tokens.Count >= 5)
                            faceName = new LeValue(argument.tokens[4]);

                        LeObjectKey target_key = new LeObjectKey(tag, id);
                        action.changeList.Add(new StageTargetChange(target_key, standName, faceName));

                    } else if (type == "이름") {

                        action.stageID = new LeValue(argument.tokens[1]);

                    } else if (type == "해금") {

                        LeValue visib = new LeValue(argument.tokens[1]);
                        StageAccessibleChange change = new StageAccessibleChange(visib);
                        action.changeList.Add(change);

                    } else if (type == "장소이름") {

                        LeValue idName = new LeValue(argument.tokens[1]);
                        StageNameChange change = new StageNameChange(idName);
                        action.changeList.Add(change);

                    } else if (type == "클릭") {

                        int scriptCode = -1;

                        // A click line with no body stores -1 as the script code rather than
                        // compiling an empty inner script.
                        if (argument.actionList.Count == 0) {

                            scriptCode = -1;

                        } else {

                            scriptCode = indexer.AddInnerScript(argument.actionList, needRaw, new LeAction[0]);
                        }

                        StageScriptChange change = new StageScriptChange(scriptCode);
                        action.changeList.Add(change);
                    } else if (type == "크기") {

                        // Both the 크기 and 장소위치 forms read four tokens after the keyword, in x, y,
                        // width, height order.
                        LeValue x = new LeValue(argument.tokens[1]);
                        LeValue y = new LeValue(argument.tokens[2]);
                        LeValue width = new LeValue(argument.tokens[3]);
                        LeValue height = new LeValue(argument.tokens[4]);

                        StageBoundChange change = new StageBoundChange(x, y, width, height);
                        action.changeList.Add(change);
                    } else if (type == "장소위치") {

                        LeValue x = new LeValue(argument.tokens[1]);
                        LeValue y = new LeValue(argument.tokens[2]);
                        LeValue width = new LeValue(argument.tokens[3]);
                        LeValue height = new LeValue(argument.tokens[4]);

                        StageLocationChange change = new StageLocationChange(x, y, width, height);
                        action.changeList.Add(change);
                    } else if (type == "층") {

                        LeValue level = new LeValue(argument.tokens[1]);
                        StageLevelChange change = new StageLevelChange(level);
                        action.changeList.Add(change);
                    } else if (type == "+") {

                        // The +, - and -+ lines each take one description name and map to
                        // StageAddDescChange, StageRemoveDescChange and StageClearSetDescChange
                        // respectively.
                        LeValue descName = new LeValue(argument.tokens[1]);
                        StageAddDescChange change = new StageAddDescChange(descName);
                        action.changeList.Add(change);
                    } else if (type == "-") {

                        LeValue descName = new LeValue(argument.tokens[1]);
                        StageRemoveDescChange change = new StageRemoveDescChange(descName);
                        action.changeList.Add(change);
                    } else if (type == "-+") {

                        LeValue descName = new LeValue(argument.tokens[1]);
                        StageClearSetDescChange change = new StageClearSetDescChange(descName);
                        action.changeList.Add(change);
                    }
                }
            }

            return action;


        }


    }
}
