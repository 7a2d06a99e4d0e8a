/*
 * A script action that makes drawables visible and then raises the engine handler's focus-change
 * event. The nested maker builds it in one of two ways: MakeFromFile reads it from a binary
 * stream, and _MakeFromRawFile builds it from parsed script text. _Save writes the same layout
 * MakeFromFile reads: a presence flag, then a count and each name value. If no outer arguments
 * were given, the target list stays null, and OnAction then shows every name in the scene helper's
 * showing list. AddMaker registers the maker under the action keyword.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

public class LeActionTargetOn : LeAction
{
    /// <summary>
    /// Names of the drawables to show. Null means no names were given, and OnAction treats that as
    /// every name in the showing list, not as an empty list.
    /// </summary>
    private LeValue[] targetList;

    public LeActionTargetOn()
        : base()
    {
    }

    #region 파서에서 지시한 정보

    private static string actionName = "온";
    protected override string ActionName { get { return LeActionTargetOn.actionName; } }
    #endregion

    protected override void _OnEntry()
    {
    }

    public override ActionState OnAction()
    {
        // The branch is chosen by a null check, not a length check. _MakeFromRawFile builds the
        // array only when there is at least one outer argument.
        if (targetList == null)
        {
            // 지정되지 않은 객체들은 모두 켠다.

            string[] names = LeSceneSaveHelper.Instance.GetShowingList();

            foreach (string name in names)
            {
                // The name is looked up exactly as listed, with no pass through the
                // conversion-string helper.
                LeDrawable targetDrawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);
                targetDrawable.Visibility = LeVisibility.VISIBLE;
            }

        }
        else
        {
            // 지정된 이름 리스트만 출력.
            foreach (LeValue targetValue in targetList)
            {
                string name = targetValue.String;

                // Names here are also used as stored, with no conversion, so they must match the
                // saved drawable names exactly.
                LeDrawable targetDrawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);
                targetDrawable.Visibility = LeVisibility.VISIBLE;
            }
        }

        // This runs after the updates in either branch, so the handler is notified once per action
        // rather than once per drawable.
        LEngine.Instance.HANDLER.OnFocusChangeEvent();

        // Returns End right after the updates, unlike actions here that return WaitEnd.
        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        // The leading bool lets MakeFromFile tell a null list from one with entries. The order of
        // flag, count, then values must match the reader exactly.
        bool hasTargetList = targetList != null;
        writer.Write(hasTargetList);
        if (hasTargetList)
        {
            int count = targetList.Length;
            writer.Write(count);

            foreach (LeValue value in targetList)
            {
                value.Save(writer);
            }
        }
    }

    public override string ToString(int depth)
    {
        string firstTab = GetDepthTab(depth);
        string secondTab = GetDepthTab(depth + 1);

        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append(firstTab);
        strBuilder.Append('/');
        strBuilder.Append(actionName);
        // Each target name is appended to the header line after the keyword, separated by spaces,
        // in the same form as the outer arguments the parser reads.
        if (targetList != null)
        {
            foreach (LeValue value in targetList)
            {
                strBuilder.Append(' ');
                strBuilder.Append(value.RawString);
            }
        }
        strBuilder.AppendLine();
        strBuilder.Append(firstTab + "{");
        strBuilder.AppendLine();
        strBuilder.Append(secondTab);
        strBuilder.Append("액션번호 ");
        strBuilder.Append(actionCode);
        strBuilder.AppendLine();

        // A deleted action also prints its jump codes and, if it has a recover script, that script
        // nested two levels deeper.
        if (IsDeletedAction)
        {
            strBuilder.Append(secondTab);
            strBuilder.Append("액션삭제 ");
            strBuilder.Append(JumpActionCode);
            if (JumpScriptCode != -1)
            {
                strBuilder.Append(' ');
                strBuilder.Append(JumpScriptCode);
            }
            strBuilder.AppendLine();

            //RecoverScriptCode
            if (RecoverScriptCode != -1)
            {
                strBuilder.Append(secondTab + "{");
                strBuilder.AppendLine();
                strBuilder.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                strBuilder.AppendLine();
                strBuilder.Append(secondTab + "}");
                strBuilder.AppendLine();
            }
        }

        strBuilder.Append(firstTab + "}");
        strBuilder.AppendLine();

        return strBuilder.ToString();
    }

    public static void AddMaker()
    {
        // Dictionary.Add throws on a duplicate key, so this registration can run only once per
        // process.
        LeAction.makerDict.Add(LeActionTargetOn.actionName, new ActionMaker());
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionTargetOn action = new LeActionTargetOn();

            bool hasTargetList = reader.ReadBoolean();
            if (hasTargetList)
            {
                int count = reader.ReadInt32();
                action.targetList = new LeValue[count];

                for (int i = 0 ; i < count ; ++ i)
                {
                    action.targetList[i] = new LeValue(reader);
                }
            }
            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionTargetOn action = new LeActionTargetOn();
            // Each outer argument becomes one target name. With none, targetList stays null and
            // the action applies to every showing name.
            if (actionStruct.outerArgList.Count > 0)
            {
                List<LeValue> targetList = new List<LeValue>();
                foreach (string name in actionStruct.outerArgList)
                {
                    targetList.Add(new LeValue(name));
                }
                action.targetList = targetList.ToArray();
            }
            return action;
        }
    }
}
