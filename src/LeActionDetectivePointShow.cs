/*
 * Defines a script action that holds a point id and a visibility flag, saved and loaded as two
 * values, id first and then flag. Running it ends in the same step.
 */
using System.IO;
using System.Text;

public class LeActionDetectivePointShow : LeAction
{
    private LeValue id;
    private LeValue toggle;

    private static string actionName = "포인트표시";

    #region accessor

    protected override string ActionName
    {
        get { return actionName; }
    }

    #endregion

    public override ActionState OnAction()
    {
        return ActionState.End;
    }



    protected override void _Save(BinaryWriter writer)
    {
        id.Save(writer);
        toggle.Save(writer);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        return builder.ToString();
    }

    public static void AddMaker()
    {
        LeAction.makerDict.Add(actionName, new ActionMaker());
    }

    #region Maker

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(System.IO.BinaryReader reader)
        {
            LeActionDetectivePointShow action = new LeActionDetectivePointShow();

            // Reads in the same order _Save writes: id, then toggle.
            action.id = new LeValue(reader);
            action.toggle = new LeValue(reader);

            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionDetectivePointShow action = new LeActionDetectivePointShow();

            // Script text gives the flag first and the id second; outer arguments are indexed with
            // no count check, so fewer than two throws.
            string toggleStr = actionStruct.outerArgList[0];
            LeBool toggleBool = LeActionUtility.ParseBoolString(toggleStr);
            // A recognized true or false is stored as bool.ToString text, "True" or "False"; any
            // other token is kept exactly as written.
            switch (toggleBool)
            {
                case LeBool.True:
                    {
                        action.toggle = new LeValue(true.ToString());
                        break;
                    }
                case LeBool.False:
                    {
                        action.toggle = new LeValue(false.ToString());
                        break;
                    }
                case LeBool.Other:
                    {
                        action.toggle = new LeValue(toggleStr);
                        break;
                    }
            }
            action.id = new LeValue(actionStruct.outerArgList[1]);

            return action;
        }
    }
    #endregion


}
