/*
 * Command that clears drawn layers. The raw parser treats each command argument as a layer name
 * and fixes the duration at zero. OnAction turns the names into strings, fires the handler's
 * layer-clear event, clears the saved drawable state for those layers and removes each cleared
 * layer from the scene's showing list. In saves, a layer count of -1 stands for no list, which
 * OnAction passes on as a null array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class LeActionAllClear : LeAction
{
    /// <summary>
    /// Built from "0" on the raw path; a loaded save restores whatever value was written.
    /// </summary>
    private LeValue duration;
    /// <summary>
    /// null means no list was given; the raw path always builds an array, which is empty when the
    /// command has no arguments.
    /// </summary>
    private LeValue[] targetLayerList;

    public LeActionAllClear()
    {
    }
    static string actionName = "클리어";
    protected override String ActionName
    {
        get
        {
            return actionName;
        }
    }

    // - layer 는 배열로
    public override ActionState OnAction()
    {
        string[] list = null;
        // A null list stays null rather than becoming an empty array, so the handler and SetNull
        // receive the two cases apart.
        if (targetLayerList != null)
        {
            int listLen = targetLayerList.Length;
            list = new string[listLen];
            for (int i = 0; i < listLen; ++i)
                list[i] = targetLayerList[i].String;
        }

        // 즉시 적용
        LEngine.Instance.HANDLER.OnLayerClearEvent(duration.Int, list);

        // The event fires before the saved state changes; only the names SetNull returns are then
        // removed from the scene's showing list.
        var clearedLayerList = LeSaveManager.Instance.DrawableSaveHelper.SetNull(list);

        foreach (var layerName in clearedLayerList)
        {
            LeSceneSaveHelper.Instance.RemoveShowingDrawable(layerName);
        }
        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        duration.Save(writer);
        // -1 marks a null list so MakeFromFile can tell it from an empty one, which is written as
        // 0.
        if (targetLayerList == null)
        {
            writer.Write(-1);
        }
        else
        {
            int listLen = targetLayerList.Length;
            writer.Write(listLen);
            foreach (LeValue targetLayer in targetLayerList)
                targetLayer.Save(writer);
        }
    }

    /// <summary>
    /// Returns an action with no duration and no layers set; OnAction needs a duration, so one must
    /// be given before it runs.
    /// </summary>
    static public LeActionAllClear GetDirect()
    {
        LeActionAllClear ret = new LeActionAllClear();
        return ret;
    }

    public override string ToString(int depth)
    {
        string tab1 = GetDepthTab(depth);
        string tab2 = GetDepthTab(depth + 1);

        var stb = new StringBuilder();

        stb.Append(tab1);
        stb.Append('/');
        stb.Append(actionName);
        // The layers named, as the raw source gives them.
        if (targetLayerList != null)
            foreach (LeValue targetLayer in targetLayerList)
                stb.Append(' ').Append(targetLayer.RawString);
        stb.AppendLine();

        stb.Append(tab1 + '{');
        stb.AppendLine();

        stb.Append(tab2);
        stb.Append("액션번호 ");
        stb.Append(actionCode);
        stb.AppendLine();

        if (IsDeletedAction)
        {
            stb.Append(tab2);
            stb.Append("액션삭제 ");
            stb.Append(JumpActionCode);
            if (JumpScriptCode != -1)
            {
                stb.Append(' ');
                stb.Append(JumpScriptCode);
            }
            stb.AppendLine();
            if (RecoverScriptCode != -1)
            {
                stb.Append(tab2 + '{');
                stb.AppendLine();
                stb.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                stb.AppendLine();
                stb.Append(tab2 + '}');
                stb.AppendLine();
            }
        }
        stb.Append(tab1 + '}');
        stb.AppendLine();

        //     /<동작>  <명령인자>
        //     {
        //        <본문인자 1>
        //        <본문인자 2>
        //        <본문인자 3>
        //        <액션번호 10>
        //        <액션삭제 jumpActionCode#10 jumpScriptCode#20>
        //         {
        //              <삭제 복구시 실행될 명령 #1>
        //              <삭제 복구시 실행 될 명령 #2>
        //              <삭제 복구시 실행 될 명령 #3>
        //         }
        //     }
        return stb.ToString();
    }

    public static void AddMaker()
    {
        // Registers under the command name, so this must run only once, through
        // MakerDictionaryInit.
        LeAction.makerDict.Add(LeActionAllClear.actionName, new ActionMaker());
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionAllClear result = new LeActionAllClear();
            result.duration = new LeValue(reader);
            int listLen = reader.ReadInt32();
            // Any count other than -1, including 0, builds an array of that length and reads that
            // many values.
            if (listLen != -1)
            {
                result.targetLayerList = new LeValue[listLen];
                for (int i = 0; i < listLen; ++i)
                    result.targetLayerList[i] = new LeValue(reader);
            }
            return result;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionAllClear result = new LeActionAllClear();

            if (0 <= actionStruct.outerArgList.Count)
            {
                // The raw command takes no duration argument, so zero is used.
                result.duration = new LeValue("0");
                List<LeValue> list = new List<LeValue>();
                // Each argument becomes one layer name; with no arguments the list is empty, not
                // null.
                foreach (var str in actionStruct.outerArgList)
                    list.Add(new LeValue(str));
 
                result.targetLayerList = list.ToArray();
            }
            else
                throw new LeParseError("필요한 인자 수가 많거나 부족합니다.");
            return result;
        }
    }
}
