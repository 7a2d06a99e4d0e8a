/*
 * Action that stops one saved sound or background track chosen by name. At run time it resolves
 * the name and applies the stored sound changes, such as a fade-out, to the saved sound object. It
 * then marks background music as stopped and tells the handler which kind of stop happened. The
 * parser fills the change list only from an optional second outer argument, and the text form
 * recovers that fade-out time from the list.
 */
using System.Collections.Generic;
using System.Text;

public class LeActionStopMusic : LeAction {

    private static string actionName = "정지";

    private LeValue savedName;

    private List<SoundChange> changeList = new List<SoundChange>();

    protected override string ActionName {
        get { return actionName; }
    }

    public override ActionState OnAction() {

        string name = savedName.String;

        // The reserved name 배경음 is replaced with the current background track's name, so the
        // lookup and the handler events below use the real name.
        if (name == "배경음")
            name = LeSaveManager.Instance.SoundSaveHelper.GetCurrentBgmName();

        LeSavedSoundObject soundObj = LeSaveManager.Instance.SoundSaveHelper.GetSoundObject(name);

        // An unknown name fails at run time instead of being skipped.
        if (soundObj == null)
            throw new LeRunTimeError("해당 음악을 찾을 수 없습니다. 이름 : " + name);

        // Changes are applied before the stop state and event, so the saved object already carries
        // them, for example a fade-out, when the handler is called.
        foreach (var change in changeList) {

            change.OnChange(soundObj);
        }

        // Only background music records a stop state on the saved object; other sounds just raise
        // their own stop event.
        if (soundObj.isBGM) {
            soundObj.currentBGMState = LeSavedSoundObject.BGM_STATE_STOP;
            LEngine.Instance.HANDLER.OnBGMStopEvent(name);
        } else {
            LEngine.Instance.HANDLER.OnSoundStopEvent(name);
        }

        return ActionState.End;
    }

    protected override void _Save(System.IO.BinaryWriter writer) {

        savedName.Save(writer);

        int size = changeList.Count;
        writer.Write(size);
        foreach (var change in changeList) {

            change.Save(writer);
        }
    }

    public override string ToString(int depth) {

        string tab = GetDepthTab(depth);
        string tab2 = GetDepthTab(depth + 1);

        // -1 means no fade-out; if the list held several fade-out changes, the last one would be
        // printed.
        int time = -1;

        foreach (var item in changeList) {

            if (item is SoundFadeOutChange) {

                var c = (SoundFadeOutChange)item;

                time = c.FadeOut;
            }
        }

        StringBuilder sb = new StringBuilder();
        sb.Append(tab);
        sb.Append('/');
        sb.Append(actionName);
        sb.Append(' ');
        sb.Append(savedName.RawString);

        if (time != -1) {
            sb.Append(' ');
            sb.Append(time);
        }

        sb.AppendLine();

        sb.Append(tab + "{");
        sb.AppendLine();

        sb.Append(tab2);
        sb.Append("액션번호 ");
        sb.Append(actionCode);
        sb.AppendLine();

        if (IsDeletedAction) {
            sb.Append(tab2);

            sb.Append("액션삭제 ");
            sb.Append(JumpActionCode);

            if (JumpScriptCode != -1) {
                sb.Append(' ');
                sb.Append(JumpScriptCode);
            }

            sb.AppendLine();

            if (RecoverScriptCode != -1) {

                sb.Append(tab2 + "{");
                sb.AppendLine();

                sb.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                sb.AppendLine();

                sb.Append(tab2 + "}");
                sb.AppendLine();
            }
        }

        sb.Append(tab + "}");
        sb.AppendLine();

        return sb.ToString();
    }

    public static void AddMaker() {

        makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeActionMaker {

        public override LeAction MakeFromFile(System.IO.BinaryReader reader) {

            LeActionStopMusic action = new LeActionStopMusic();

            action.savedName = new LeValue(reader);

            int size = reader.ReadInt32();
            for (int i = 0; i < size; i++) {

                SoundChange change = SoundChange.CreateChage(reader);
                action.changeList.Add(change);
            }

            return action;
        }
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw) {

            LeActionStopMusic action = new LeActionStopMusic();

            // Zero outer arguments is a parse error.
            if (actionStruct.outerArgList.Count > 0) {

                string name = actionStruct.outerArgList[0];

                action.savedName = new LeValue(name);

                // A second outer argument becomes a fade-out change, and arguments beyond the
                // second are ignored. Example: outer arguments name and 2 give one
                // SoundFadeOutChange holding 2.
                if (actionStruct.outerArgList.Count > 1) {

                    LeValue fadeOut = new LeValue(actionStruct.outerArgList[1]);
                    action.changeList.Add(new SoundFadeOutChange(fadeOut));
                }

            } else {
                throw new LeParseError("필요한 인자 수가 많거나 부족합니다.");
            }

            return action;
        }
    }
}
