/*
 * Action that hides drawables by setting their visibility to INVISIBLE, then raises a focus-change
 * event and ends in the same step. With no arguments it hides every name in the scene's showing
 * list; with arguments it hides only the named targets. A null target list marks the no-argument
 * form. Save writes it as a leading flag, and load and text output branch on that same null.
 */
using System.Text;

public class LeActionTargetOff : LeAction {

    //타겟 지우기

    private static string actionName = "오프";

    private LeValue[] targetList;

    protected override string ActionName {
        get { return actionName; }
    }

    /// <summary>
    /// Empty override; this action does no setup on entry.
    /// </summary>
    protected override void _OnEntry() {

    }

    public override ActionState OnAction() {

        // Null means no targets were given, which is different from an empty list; the parser
        // leaves it null when there are no outer arguments.
        if (targetList == null) {

            string[] showingList = LeSceneSaveHelper.Instance.GetShowingList();

            foreach (var target in showingList) {

                LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(target);

                // Each shown name is looked up in the drawable save helper, and the result is used
                // without a null check.
                drawable.Visibility = LeVisibility.INVISIBLE;
            }
        } else {

            foreach (var value in targetList) {

                string target = value.String;

                LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(target);

                drawable.Visibility = LeVisibility.INVISIBLE;
            }

        }

        // Raised once after all targets change, in both branches.
        LEngine.Instance.HANDLER.OnFocusChangeEvent();
        return ActionState.End;
    }

    protected override void _Save(System.IO.BinaryWriter writer) {

        // The flag comes first so MakeFromFile knows whether a count and values follow; when it is
        // false nothing else is written.
        bool isArgument = targetList != null;

        writer.Write(isArgument);

        if (isArgument) {

            int size = targetList.Length;
            writer.Write(size);

            foreach (LeValue target in targetList) {

                target.Save(writer);
            }
        }
    }

    public override string ToString(int depth) {

        string tab = GetDepthTab(depth);
        string tab2 = GetDepthTab(depth + 1);

        StringBuilder sb = new StringBuilder();
        sb.Append(tab);
        sb.Append('/');
        sb.Append(actionName);

        // The no-argument form prints only the action name.
        if (targetList != null) {

            foreach (LeValue value in targetList) {

                sb.Append(' ');
                sb.Append(value.RawString);
            }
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

            LeActionTargetOff action = new LeActionTargetOff();

            bool isArgument = reader.ReadBoolean();

            // A false flag leaves targetList null, which restores the hide-all-shown behaviour.
            if (isArgument) {

                int size = reader.ReadInt32();
                action.targetList = new LeValue[size];

                for (int i = 0; i < size; i++) {

                    action.targetList[i] = new LeValue(reader);
                }
            }

            return action;
        }
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw) {

            LeActionTargetOff action = new LeActionTargetOff();

            // Every outer argument becomes a target name; with none, targetList stays null.
            if (actionStruct.outerArgList.Count > 0) {

                var list = new System.Collections.Generic.List<LeValue>();

                foreach (string arg in actionStruct.outerArgList) {

                    list.Add(new LeValue(arg));
                }

                action.targetList = list.ToArray();
            }

            return action;
        }
    }
}
