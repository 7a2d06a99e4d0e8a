/*
 * Sets the current font's shadow offset and shadow color, then raises the font-setting change
 * event. Raw script supplies either no arguments, which zeroes all six values, or exactly six in
 * the order X, Y, r, g, b, a; any other count throws LeParseError. The binary form uses a
 * different order, r, g, b, a, X, Y, which MakeFromFile and _Save share.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class LeActionFontShadow : LeAction
{
    private class ActionMaker : LeActionMaker
    {
        public ActionMaker()
        {}

        public override LeAction MakeFromFile(BinaryReader reader)
        {
            var action = new LeActionFontShadow()
            {
                r = new LeValue(reader),
                g = new LeValue(reader),
                b = new LeValue(reader),
                a = new LeValue(reader),
                fontShadowX = new LeValue(reader), 
                fontShadowY = new LeValue(reader)
            };

            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            var action = new LeActionFontShadow();
            // With no arguments the offsets and the color channels are all set to 0.
            if (actionStruct.outerArgList.Count == 0)
            {
                action.fontShadowX = new LeValue("0");
                action.fontShadowY = new LeValue("0");
                action.r = new LeValue("0");
                action.g = new LeValue("0");
                action.b = new LeValue("0");
                action.a = new LeValue("0");
            }
            else if (actionStruct.outerArgList.Count  == 6)
            {
                action.fontShadowX = new LeValue(actionStruct.outerArgList[0]);
                action.fontShadowY = new LeValue(actionStruct.outerArgList[1]);
                action.r = new LeValue(actionStruct.outerArgList[2]);
                action.g = new LeValue(actionStruct.outerArgList[3]);
                action.b = new LeValue(actionStruct.outerArgList[4]);
                action.a = new LeValue(actionStruct.outerArgList[5]);
            }
            else
            {
                throw new LeParseError("필요한 인자 수가 많거나 부족합니다.");
            }
            
            return action;
        }
    }

    private static string actionName = "글자그림자";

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
    private LeValue fontShadowX;
    private LeValue fontShadowY;
    
    public override ActionState OnAction()
    {
        // Offsets are read as ints and color channels as floats. With the zero defaults, the
        // shadow color is fully transparent and the offset is 0, 0.
        Color color = new Color(r.Float, g.Float, b.Float, a.Float);
        LeSaveManager.Instance.FontSaveHelper.CurrentFont.fontShadowX = fontShadowX.Int;
        LeSaveManager.Instance.FontSaveHelper.CurrentFont.fontShadowY = fontShadowY.Int;
        LeSaveManager.Instance.FontSaveHelper.CurrentFont.fontShadowColor = color;
        LEngine.Instance.HANDLER.OnFontSettingChangeEvent();
        return ActionState.End;
    }

    /// <summary>
    /// Must write in the same order MakeFromFile reads: color first, then X and Y.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        r.Save(writer);
        g.Save(writer);
        b.Save(writer);
        a.Save(writer);
        fontShadowX.Save(writer);
        fontShadowY.Save(writer);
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
