/*
 * Implements a play action for a named saved sound, expressed as a list of sound changes applied
 * on play. Raw source accepts three or four arguments (BGM flag, name, path, optional fade-in) or
 * two arguments (name and fade-in). The two-argument form adds no BGM or path change. At run time
 * the changes are applied to the sound object fetched by name. A BGM is then marked playing,
 * recorded as the scene's last BGM and announced, while any other sound gets a plain play event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

public class LeActionPlayMusic : LeAction
{
    private static string actionName = "재생";

    private List<SoundChange> changeList = new List<SoundChange>();

    public static void AddMaker()
    {
        LeActionPlayMusic.makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionPlayMusic action = new LeActionPlayMusic();
            action.savedName = new LeValue(reader);

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                SoundChange change = SoundChange.CreateChage(reader);
                action.changeList.Add(change);
            }
            return action;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionPlayMusic action = new LeActionPlayMusic();
            // Example: arguments [flag, n, p] produce a BGM change from flag, the name n, a path
            // change p, and a fade-in of 0 because no fourth argument is present.
            if (actionStruct.outerArgList.Count == 3 || actionStruct.outerArgList.Count == 4)
            {
                string boolString = actionStruct.outerArgList[0];
                LeBool lb = LeActionUtility.ParseBoolString(boolString);
                // b starts as false only to satisfy definite assignment; the Other case throws
                // before b is ever used.
                bool b = false;
                switch (lb)
                {
                    case LeBool.True:
                        b = true;
                        break;
                    case LeBool.False:
                        b = false;
                        break;
                    case LeBool.Other:
                        throw new LeParseError("파싱이 불가능한 문자입니다. 필요 값 : Boolean, 들어온 값 : " + boolString);
                }
                // The parsed bool is stored as its ToString text, which is "True" or "False".
                action.changeList.Add(new SoundBgmChange(new LeValue(b.ToString())));
                action.savedName = new LeValue(actionStruct.outerArgList[1]);
                LeValue pathValue = new LeValue(actionStruct.outerArgList[2]);
                action.changeList.Add(new SoundPathChange(pathValue));

                int fadeIn = 0;
                // The && stops TryParse from running when there are only three arguments, so
                // fadeIn stays 0; a fourth argument that is not an integer is a parse error.
                if (actionStruct.outerArgList.Count == 4 && !int.TryParse(actionStruct.outerArgList[3], out fadeIn))
                {
                    throw new LeParseError("파싱이 불가능한 문자입니다. 필요 값 : Int, 들어온 값 : " + actionStruct.outerArgList[3]);
                }
                // A fade-in change is always added, so every play action parsed from raw source
                // holds a SoundFadeInChange, with 0 when none was given.
                LeValue fadeInValue = new LeValue(fadeIn.ToString());
                action.changeList.Add(new SoundFadeInChange(fadeInValue));
            }
            else if (actionStruct.outerArgList.Count == 2)
            {
                action.savedName = new LeValue(actionStruct.outerArgList[0]);
                int fadeIn = 0;
                if (!int.TryParse(actionStruct.outerArgList[1], out fadeIn))
                {
                    throw new LeParseError("파싱이 불가능한 문자입니다. 필요 값 : Int, 들어온 값 : " + actionStruct.outerArgList[1]);
                }
                LeValue fadeInValue = new LeValue(fadeIn.ToString());
                action.changeList.Add(new SoundFadeInChange(fadeInValue));
            }
            else
            {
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
        LeSavedSoundObject sound = LeSaveManager.Instance.SoundSaveHelper.GetSoundObject(savedName.String);

        foreach (SoundChange change in changeList)
        {
            // The changes are applied before isBGM is read, so any change that affects that flag
            // is already in effect below.
            change.OnChange(sound);
        }

        if (sound.isBGM)
        {
            //BGM상태를 플레이로
            sound.currentBGMState = LeSavedSoundObject.BGM_STATE_PLAY;

            // LastBGM is updated in the scene save before the BGM play event fires.
            LeSceneSaveHelper.Instance.LastBGM = savedName.String;
            LEngine.Instance.HANDLER.OnBGMPlayEvent(savedName.String);
        }
        else
        {
            LEngine.Instance.HANDLER.OnSoundPlayEvent(savedName.String);
        }

        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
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
        string inTab = GetDepthTab(depth + 1);

        string path = null;
        bool hasIsBgm = false;
        bool isBgmValue = false;
        // A value of -1 means no fade-in change was found, so a stored fade-in of -1 would also
        // print nothing.
        int fadeInValue = -1;

        // If a kind of change appears more than once, the last one seen is the one printed.
        foreach (SoundChange sound in changeList)
        {
            if (sound is SoundBgmChange)
            {
                SoundBgmChange change = (SoundBgmChange)sound;
                isBgmValue = change.IsBGM;
                hasIsBgm = true;
            }
            else if (sound is SoundFadeInChange)
            {
                SoundFadeInChange change = (SoundFadeInChange)sound;
                fadeInValue = change.FadeIn;
            }
            else if (sound is SoundPathChange)
            {
                SoundPathChange change = (SoundPathChange)sound;
                path = change.Path;
            }
        }

        StringBuilder builder = new StringBuilder();
        builder.Append(tab);
        builder.Append('/');
        builder.Append(actionName);
        if (hasIsBgm)
        {
            builder.Append(' ');
            // The flag is printed as one of two fixed tokens, chosen by its value.
            if (isBgmValue)
            {
                builder.Append("ㅇㅇ");
            }
            else
            {
                builder.Append("ㄴㄴ");
            }
        }
        // Output follows the argument order flag, name, path, fade-in, and each part is left out
        // when its change is absent; a two-argument source prints the name and then the fade-in.
        builder.Append(' ');
        builder.Append(savedName.RawString);
        if (path != null)
        {
            builder.Append(' ');
            builder.Append(path);
        }
        if (fadeInValue != -1)
        {
            builder.Append(' ');
            builder.Append(fadeInValue);
        }
        builder.AppendLine();
        builder.Append(tab + "{");
        builder.AppendLine();
        builder.Append(inTab);
        builder.Append("액션번호 ");
        builder.Append(actionCode);
        builder.AppendLine();

        if (IsDeletedAction)
        {
            builder.Append(inTab);
            builder.Append("액션삭제 ");
            builder.Append(JumpActionCode);
            if (this.JumpScriptCode != -1)
            {
                builder.Append(' ');
                builder.Append(this.JumpScriptCode);
            }
            builder.AppendLine();
            if (this.RecoverScriptCode != -1)
            {
                builder.Append(inTab + "{");
                builder.AppendLine();
                builder.Append(LeScriptContainer.Instance[this.RecoverScriptCode].ToString(depth + 2));
                builder.AppendLine();
                builder.Append(inTab + "}");
                builder.AppendLine();
            }
        }

        builder.Append(tab + "}");
        builder.AppendLine();
        return builder.ToString();
    }
}
