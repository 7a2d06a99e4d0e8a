/// <summary>
/// An action that, when run, clears the saved scene line through the save manager, raises the
/// window-clear event on the engine handler, and finishes at once by returning End. It keeps no
/// arguments, so saving writes nothing and both maker paths build an empty instance. AddMaker
/// registers it under the single name held in actionName, and other code, such as the write
/// action's maker, creates it directly through GetDirect.
/// </summary>
public class LeActionWindowClear : LeAction
{
    /* 인스턴스 */

    public LeActionWindowClear() { }    //기본생성자

    /* 변수부 */

    private static string actionName = "~";


    /* 액션 함수 */

    protected override string ActionName
    {
        get { return actionName; }
    }

    public override ActionState OnAction()
    {
        // The saved line is cleared first and the handler is told second; returning End means the
        // action completes in a single call.
        LeSaveManager.Instance.SceneSaveHelper.ClearLine();
        LEngine.Instance.HANDLER.OnWindowClearEvent();
        return ActionState.End;
    }

    /// <summary>
    /// No payload is written, which matches MakeFromFile reading nothing back.
    /// </summary>
    protected override void _Save(System.IO.BinaryWriter writer)
    {
        //아무것도 없음
    }

    public override string ToString(int depth)
    {
        string depthString = GetDepthTab(depth);
        string innerTab = GetDepthTab(depth + 1);

        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append(depthString);
        stringBuilder.Append('/');
        stringBuilder.Append(actionName);
        stringBuilder.AppendLine();
        stringBuilder.Append(depthString + "{");
        stringBuilder.AppendLine();
        stringBuilder.Append(innerTab);
        stringBuilder.Append("액션번호 ");
        stringBuilder.Append(actionCode);
        stringBuilder.AppendLine();
        // Deleted actions also print their jump target and, when a recover script is set, that
        // script nested two levels deeper; -1 marks an unset script code.
        if (IsDeletedAction == true)
        {
            stringBuilder.Append(innerTab);
            stringBuilder.Append("액션삭제 ");
            stringBuilder.Append(JumpActionCode);
            if (JumpScriptCode != -1)
            {
                stringBuilder.Append(' ');
                stringBuilder.Append(JumpScriptCode);
            }
            stringBuilder.AppendLine();
            if (RecoverScriptCode != -1)
            {
                stringBuilder.Append(innerTab + "{");
                stringBuilder.AppendLine();
                stringBuilder.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                stringBuilder.AppendLine();
                stringBuilder.Append(innerTab + "}");
                stringBuilder.AppendLine();
            }
        }

        stringBuilder.Append(depthString + "}");
        stringBuilder.AppendLine();

        return stringBuilder.ToString();
    }

    public static void AddMaker()
    {
        // Dictionary.Add throws if the name is already registered, so AddMaker must run only once.
        makerDict.Add(actionName, new ActionMaker());
    }

    public static LeActionWindowClear GetDirect()
    {
        return new LeActionWindowClear();
    }

    private class ActionMaker : LeActionMaker
    {
        public ActionMaker() { }        //기본 생성자

        public override LeAction MakeFromFile(System.IO.BinaryReader reader)
        {
            // Reads nothing from the reader, mirroring the empty _Save.
            LeActionWindowClear instance = new LeActionWindowClear(); ;
            return instance;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionWindowClear instance = new LeActionWindowClear();
            return instance;
        }
    }
}
