/*
 * Sets the current font size from a stored value, read as an int, and raises the font-setting
 * change event. The raw maker demands exactly one argument and throws LeParseError otherwise, but
 * it does not check that the text is numeric. The binary form is one LeValue, matching _Save.
 */
using System.IO;
using System.Text;

public class LeActionFontSize : LeAction
{
    private class ActionMaker : LeActionMaker
    {
        public ActionMaker()
        {}

        public override LeAction MakeFromFile(BinaryReader reader)
        {
            var action = new LeActionFontSize()
            {
                fontSize = new LeValue(reader)
            };

            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            var action = new LeActionFontSize();

            // Any other argument count, including zero, throws LeParseError.
            if (actionStruct.outerArgList.Count == 1)
            {
                action.fontSize = new LeValue(actionStruct.outerArgList[0]);
            }
            else
            {
                throw new LeParseError("필요한 인자 수가 많거나 부족합니다.");
            }

            return action;
        }

    }

    private static string actionName = "글자크기";

    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }
    private LeValue fontSize;
    
    public override ActionState OnAction()
    {
        // The value is converted through fontSize.Int only here, when the action runs.
        LeSaveManager.Instance.FontSaveHelper.CurrentFont.fontSize = fontSize.Int;
        LEngine.Instance.HANDLER.OnFontSettingChangeEvent();
        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        fontSize.Save(writer);
    }

    public override string ToString(int depth)
    {
        StringBuilder sb = new StringBuilder();
        return sb.ToString();
    }

    public static void AddMaker()
    {
        makerDict.Add(actionName, new ActionMaker());
    }
}
