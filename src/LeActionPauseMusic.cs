/*
 * Implements a pause action for a named saved sound. Raw source needs at least one outer argument,
 * the sound's name. An optional second argument becomes a fade-out change that is applied before
 * pausing, and any further arguments are ignored. At run time the named sound object is fetched
 * from the save manager and each stored change is applied to it. A BGM then has its stored state
 * set to paused and the BGM pause event raised, while any other sound raises the plain sound pause
 * event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

public class LeActionPauseMusic : LeAction
{
    private static string actionName = "일시정지";

    private List<SoundChange> changeList = new List<SoundChange>();

    public static void AddMaker()
    {
        LeActionPauseMusic.makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionPauseMusic action = new LeActionPauseMusic();
            action.savedName = new LeValue(reader);

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // Changes are rebuilt by SoundChange.CreateChage, which must consume exactly what
                // each change's Save wrote, or every later field in the stream is misread.
                SoundChange change = SoundChange.CreateChage(reader);
                action.changeList.Add(change);
            }
            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionPauseMusic action = new LeActionPauseMusic();
            if (actionStruct.outerArgList.Count > 0)
            {
                string name = actionStruct.outerArgList[0];
                action.savedName = new LeValue(name);
                if (actionStruct.outerArgList.Count > 1)
                {
                    LeValue fadeOutValue = new LeValue(actionStruct.outerArgList[1]);
                    action.changeList.Add(new SoundFadeOutChange(fadeOutValue));
                }
            }
            else
            {
                // Zero outer arguments is a parse error; arguments beyond the second are not
                // rejected.
                throw new LeParseError("필요한 인자 수가 많거나 부족합니다.");
            }
            return action;
        }
    }


    private LeValue savedName;

    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }


    public override ActionState OnAction()
    {
        // The lookup happens at run time, so an unknown name is only reported when the action
        // runs, as an LeRunTimeError.
        LeSavedSoundObject sound = LeSaveManager.Instance.SoundSaveHelper.GetSoundObject(savedName.String);
        if (sound == null)
        {
            throw new LeRunTimeError("해당 음악을 찾을 수 없습니다. 이름 : " + savedName.String);
        }
        foreach (SoundChange change in changeList)
        {
            change.OnChange(sound);
        }

        if (sound.isBGM)
        {
            // Only BGM carries a stored state, and it is set to paused after every change in the
            // list has been applied.
            sound.currentBGMState = LeSavedSoundObject.BGM_STATE_PAUSE;
            LEngine.Instance.HANDLER.OnBGMPauseEvent(savedName.String);
        }
        else
        {
            LEngine.Instance.HANDLER.OnSoundPauseEvent(savedName.String);
        }

        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        // Write order (name, count, each change) must match the read order in MakeFromFile.
        savedName.Save(writer);

        int count = changeList.Count;
        writer.Write(count);
        foreach (SoundChange change in changeList)
        {
            change.Save(writer);
        }
    }

    public override string ToString(int depth)
    {
        string tab = GetDepthTab(depth);
        StringBuilder builder = new StringBuilder();
        builder.Append(tab).Append('/').Append(actionName).Append(' ').Append(savedName.RawString);
        // The fade-out is the second argument, as the raw source gives it.
        foreach (SoundChange change in changeList)
            if (change is SoundFadeOutChange)
                builder.Append(' ').Append(((SoundFadeOutChange)change).FadeOut);
        builder.AppendLine();
        builder.Append(tab).Append('{').AppendLine();
        builder.Append(GenericBodyString(depth));
        builder.Append(tab).Append('}').AppendLine();
        return builder.ToString();
    }
}
