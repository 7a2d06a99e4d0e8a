/*
 * Sets the current font's path in the font save helper from a stored value, then raises the
 * font-setting change event. The maker builds the action from one LeValue in binary or from the
 * first raw argument, and _Save writes that one value back. ToString returns an empty string.
 */
using System.IO;
using System.Text;

public class LeActionFont : LeAction
{
    private class ActionMaker : LeActionMaker
    {
        public ActionMaker()
        {}

        public override LeAction MakeFromFile(BinaryReader reader)
        {
            var action = new LeActionFont()
            {
                fontPath = new LeValue(reader)
            };
            
            return action;
        }

        /// <summary>
        /// Uses outerArgList[0] directly and ignores any further arguments.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            var action = new LeActionFont()
            {
                fontPath = new LeValue(actionStruct.outerArgList[0])
            };
            
            return action;
        }
    }

    private static string actionName = "폰트";

    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }
    private LeValue fontPath;
    
    /// <summary>
    /// Returns End at once, after the change event has been raised.
    /// </summary>
    public override ActionState OnAction()
    {
        LeSaveManager.Instance.FontSaveHelper.CurrentFont.fontPath = fontPath.String;
        LEngine.Instance.HANDLER.OnFontSettingChangeEvent();
        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        fontPath.Save(writer);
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
