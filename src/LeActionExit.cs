/*
 * Hides a named drawable. It looks the drawable up by name in the drawable save helper and sets
 * its visibility to GONE. It then applies each stored DrawableChange in list order, removes the
 * name from the scene's showing-drawable list and raises the draw-end event. The changes come from
 * an optional second outer argument, which is a fade-out time, and from inner arguments whose
 * first token is the fade-out keyword. Saving writes the name, a change count and each change, and
 * MakeFromFile reads them back in that same order through DrawableChange.CreateChage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class LeActionExit : LeAction
{
    private class ActionMaker : LeActionMaker
    {
        public ActionMaker()
        {}

        public override LeAction MakeFromFile(BinaryReader reader)
        {
            var action = new LeActionExit();

            action.savedName = new LeValue(reader);
            
            // The count read here must equal the number of changes that follow, as written by
            // _Save.
            int changeCount = reader.ReadInt32();

            for (int i = 0; i < changeCount; ++i)
            {
                var change = DrawableChange.CreateChage(reader);
                action.changeList.Add(change);
            }

            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            var action = new LeActionExit();
            // One argument gives the name, and a second adds a fade-out with that time. For
            // example, a name and "0.5" add one fade-out change before any from inner arguments,
            // so it is applied first.
            if (actionStruct.outerArgList.Count == 1 || actionStruct.outerArgList.Count == 2)
            {
                action.savedName = new LeValue(actionStruct.outerArgList[0]);

                //페이드인 또는 페이드아웃 시간
                if (actionStruct.outerArgList.Count == 2)
                {
                    LeValue time = new LeValue(actionStruct.outerArgList[1]);
                    DrawableFadeOutChange fadeOut = new DrawableFadeOutChange(time);
                    action.changeList.Add(fadeOut);
                }
            }

            // Each inner argument whose first token is the fade-out keyword adds another fade-out,
            // using the second token as the time. Entries with any other first token are skipped.
            foreach (ArgumentStruct args in actionStruct.innerArgList)
            {
                if (args.tokens != null && args.tokens.Count > 0)
                {
                    string changeName = args.tokens[0];
                    if (changeName == "페이드아웃")
                    {
                        LeValue time = new LeValue(args.tokens[1]);
                        DrawableFadeOutChange fadeOut = new DrawableFadeOutChange(time);
                        action.changeList.Add(fadeOut);
                    }
                }
            }

            return action;
        }

    }

    private static string actionName = "퇴장";

    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }
    /// <summary>
    /// The drawable's lookup key. Its String form is used at run time and its RawString for
    /// printing.
    /// </summary>
    private LeValue savedName;
    
    /// <summary>
    /// Changes are applied in list order in OnAction, and saved and loaded in that same order.
    /// </summary>
    private List<DrawableChange> changeList = new List<DrawableChange>();

    /// <summary>
    /// Exposes the name as written in the script, not its evaluated String form.
    /// </summary>
    public string GetSavedName
    {
        get
        {
            return savedName.RawString;
        }
    }

    public override ActionState OnAction()
    {
        // If no drawable has this name, only a debug log is written and none of the state changes
        // below happen.
        LeDrawable drawble = LeSaveManager.Instance.DrawableSaveHelper.TryGetLeDrawable(savedName.String);
        if (drawble != null)
        {
            // Visibility is set before the changes run, so each change receives a drawable already
            // marked GONE.
            drawble.Visibility = LeVisibility.GONE;
            foreach (DrawableChange change in changeList)
            {
                change.OnChange(drawble);
            }

            LeSceneSaveHelper.Instance.RemoveShowingDrawable(savedName.String);
            LEngine.Instance.HANDLER.OnDrawEndEvent(savedName.String);
        }
        else
        {
            UnityEngine.Debug.Log("해당되는 오브젝트가 없습니다. 입력된 오브젝트 이름 : " + savedName.String);
        }
        // WaitEnd is returned whether or not the drawable was found.
        return ActionState.WaitEnd;
    }

    protected override void _Save(BinaryWriter writer)
    {
        savedName.Save(writer);

        int changeCount = changeList.Count;
        writer.Write(changeCount);

        //위에서 changeCount를 보고 이를 불러올 때 Loop를 돌면서 읽기 때문에 순서는 변경하면 안된다.
        foreach (DrawableChange change in changeList)
        {
            change.Save(writer);
        }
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
        sb.Append(savedName.RawString);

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

        // Each change is printed one level inside the braces, after the action number and any
        // deletion block.
        foreach (DrawableChange change in changeList)
        {
            sb.Append(depthTab);
            sb.Append(change.ToString(depth + 2));
            sb.AppendLine();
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
