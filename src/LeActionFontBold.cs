/*
 * Sets the current font's bold flag from a stored boolean and raises the font-setting change
 * event. From raw script, the first outer argument is checked with
 * LeActionUtility.ParseBoolString, and the resulting bool is stored as a LeValue built from its
 * ToString text. From binary, one LeValue is read, mirroring _Save.
 */
using System.IO;
using System.Text;

public class LeActionFontBold : LeAction
{
    private class ActionMaker : LeActionMaker
    {
        public ActionMaker()
        {}

        public override LeAction MakeFromFile(BinaryReader reader)
        {
            var action = new LeActionFontBold()
            {
                fontBold = new LeValue(reader)
            };

            return action;
        }
        
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionFontBold action = new LeActionFontBold();
            string arg = actionStruct.outerArgList[0];
            LeBool result = LeActionUtility.ParseBoolString(arg);
            // Normalizes the raw text: whatever spelling ParseBoolString accepts, the stored
            // LeValue holds bool.ToString output, "True" or "False".
            bool value = false;
            switch (result)
            {
                case LeBool.True:
                    value = true;
                    break;
                case LeBool.False:
                    value = false;
                    break;
                // Any input classified as Other aborts parsing with a LeParseError that includes
                // the rejected text.
                case LeBool.Other:
                    throw new LeParseError("파싱이 불가능한 문자입니다. 필요 값 : Boolean, 들어온 값 : " + arg);
            }

            action.fontBold = new LeValue(value.ToString());
            return action;
        }

    }

    private static string actionName = "글자굵게";

    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }
    private LeValue fontBold;
    
    public override ActionState OnAction()
    {
        // Read back through fontBold.Boolean, which sees the normalized text.
        LeSaveManager.Instance.FontSaveHelper.CurrentFont.fontBold = fontBold.Boolean;
        LEngine.Instance.HANDLER.OnFontSettingChangeEvent();
        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        fontBold.Save(writer);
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
