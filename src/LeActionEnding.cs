/*
 * Raises the engine's ending event for a stored ending number on one call and finishes on the
 * next. The first OnAction call records certain save variables, chosen by the current chapter
 * index and the ending number, then raises OnEndingEvent and returns Wait. The onClick flag then
 * makes the following call return End. On state load, the base state is restored and a deferred
 * callback is queued with the scene save helper; it replays OnAction and then resets onClick to
 * false. The maker reads the ending number from binary as a LeValue, or from exactly one
 * integer-parsable raw argument.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class LeActionEnding : LeAction
{
    private class ActionMaker : LeActionMaker
    {
        public ActionMaker()
        {}

        public override LeAction MakeFromFile(BinaryReader reader)
        {
            var action = new LeActionEnding()
            {
                endingIndex = new LeValue(reader)
            };
            
            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            var action = new LeActionEnding();
            
            // Exactly one argument is required. int.TryParse only validates it; the original text
            // goes into the LeValue so RawString can reproduce it. For example, "3" is stored as
            // "3", while "3.5" or "abc" throws LeParseError.
            if (actionStruct.outerArgList.Count == 1)
            {
                int val;
                if (int.TryParse(actionStruct.outerArgList[0], out val) == false)
                {
                    throw new LeParseError("파싱이 불가능한 문자입니다. 필요 값 : Int, 들어온 값 : " + actionStruct.outerArgList[0]);
                }
                action.endingIndex = new LeValue(actionStruct.outerArgList[0]);
            }
            else
            {
                throw new LeParseError("필요한 인자 수가 많거나 부족합니다.");
            }

            return action;
        }

    }

    private static string actionName = "엔딩";

    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }
    /// <summary>
    /// Holds the ending number, read through endingIndex.Int at run time.
    /// </summary>
    private LeValue endingIndex;

    /// <summary>
    /// Not written by _Save. _OnEntry leaves it alone; only LoadState's deferred callback sets it
    /// back to false.
    /// </summary>
    private bool onClick;

    protected override void _OnEntry()
    {

    }

    public override ActionState OnAction()
    {
        Debug.Log("LeActionEnding. onClick : " + onClick);

        // Works as a two-call protocol: the first call raises the event and returns Wait, and the
        // next call returns End. For example, chapter 1 with ending 4 stores one variable before
        // the event. Chapter 3 with ending 7 or 8 stores one of two variables. Any other
        // combination stores nothing.
        if (onClick == false)
        {
            onClick = true;
            if (LEngine.Instance.CurrentChapterIndex == 1 && endingIndex.Int == 4)
            {
                LeSaveManager.Instance.VariableSaveHelper.AddValue("1챕터_흑사병이_생존했다", "1");
            }
            else if (LEngine.Instance.CurrentChapterIndex == 3)
            {
                if (endingIndex.Int == 7)
                {
                    LeSaveManager.Instance.VariableSaveHelper.AddValue("3챕터_엔딩7에서_넘어왔다", "1");
                }
                else if (endingIndex.Int == 8)
                {
                    LeSaveManager.Instance.VariableSaveHelper.AddValue("3챕터_엔딩8에서_넘어왔다", "1");
                }
            }
            LEngine.Instance.HANDLER.OnEndingEvent(endingIndex.Int);
            return ActionState.Wait;
        }
        else
        {
            return ActionState.End;
        }
    }

    public override void LoadState(BinaryReader reader, int version)
    {
        base.LoadState(reader, version);
        // The callback is handed to the scene save helper instead of running here. When it runs,
        // OnAction raises the event again, which sets onClick to true if it was false, and then
        // onClick is set back to false.
        LeSceneSaveHelper.Instance.KeepEvent(() =>
        {
            OnAction();
            onClick = false;
        });
    }


    protected override void _Save(BinaryWriter writer)
    {
        // Only the ending number is persisted.
        endingIndex.Save(writer);
    }

    public override string ToString(int depth)
    {
        string tab = GetDepthTab(depth);
        string depthTab = GetDepthTab(depth + 1);

        StringBuilder sb = new StringBuilder();
        sb.Append(tab);
        sb.Append('/');
        sb.Append(actionName);
        sb.Append(' ');
        sb.Append(endingIndex.RawString);

        sb.AppendLine();
        sb.Append(tab + "{");
        sb.AppendLine();

        sb.Append(depthTab);
        sb.Append("액션번호 ");
        sb.Append(actionCode);
        sb.AppendLine();

        if (IsDeletedAction == true)
        {
            sb.Append(depthTab);
            sb.Append("액션삭제 ");
            sb.Append(JumpActionCode);
            if (JumpScriptCode != -1)
            {
                sb.Append(' ');
                sb.Append(JumpScriptCode);
            }

            sb.AppendLine();

            if (RecoverScriptCode != -1)
            {
                sb.Append(depthTab + "{");
                sb.AppendLine();

                sb.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                sb.AppendLine();

                sb.Append(depthTab + "}");
                sb.AppendLine();
            }
        }

        sb.Append(tab + "}");
        sb.AppendLine();

        return sb.ToString();
    }

    public static void AddMaker()
    {
        makerDict.Add(actionName, new ActionMaker());
    }
}
