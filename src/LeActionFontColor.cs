/*
 * Sets the current font color from four LeValue channels and raises the font-setting change event.
 * The binary maker and _Save both handle the channels in r, g, b, a order, so that order must stay
 * identical in the two places. The raw maker takes the same order from the first four outer
 * arguments.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class LeActionFontColor : LeAction
{
    private class ActionMaker : LeActionMaker
    {
        public ActionMaker()
        {}

        public override LeAction MakeFromFile(BinaryReader reader)
        {
            var action = new LeActionFontColor()
            {
                r = new LeValue(reader),
                g = new LeValue(reader),
                b = new LeValue(reader),
                a = new LeValue(reader)
            };

            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            // Takes outer arguments 0 to 3 as r, g, b, a, in that order.
            var action = new LeActionFontColor()
            {
                r = new LeValue(actionStruct.outerArgList[0]),
                g = new LeValue(actionStruct.outerArgList[1]),
                b = new LeValue(actionStruct.outerArgList[2]),
                a = new LeValue(actionStruct.outerArgList[3]),
            };

            return action;
        }
    }

    private static string actionName = "글자색깔";

    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }
    private LeValue r;
    private LeValue g;
    private LeValue b;
    private LeValue a;
    
    public override ActionState OnAction()
    {
        // Each channel is read as a float and passed to Unity's Color, whose channels normally
        // range from 0 to 1. For example, the arguments 1, 0, 0, 1 give opaque red.
        Color color = new Color(r.Float, g.Float, b.Float, a.Float);
        LeSaveManager.Instance.FontSaveHelper.CurrentFont.fontColor = color;
        LEngine.Instance.HANDLER.OnFontSettingChangeEvent();
        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        r.Save(writer);
        g.Save(writer);
        b.Save(writer);
        a.Save(writer);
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
