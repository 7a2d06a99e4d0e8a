/*
 * Serves as the base for every change that can be applied to a LeDrawable, with a shared binary
 * format and a step that expands certain stand images into a pose sequence. Save writes the
 * subclass's Index and then its fields; CreateChage reads the index and hands the reader to the
 * matching subclass constructor. GetDImageInfo, used when images are swapped, turns a single image
 * for key ID "D" into numbered pose frames built by GetDPoseRandom.
 */
using System.Text;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public abstract class DrawableChange
{
    private const int TargetTwoWeight = 5;
    private const int TargetThreeWeight = 3;
    private const int TargetFourWeight = 2;
    private const int NoiseInterval = 9;
    
    //이 두 함수는 save load할때 해당 인덱스를 가장 먼저 체크한다.
	public abstract void OnChange (LeDrawable drawable);
	protected abstract void _Save(BinaryWriter writer);
	public abstract void Load(BinaryReader reader);
	public abstract int Index
	{
		get;
	}
    public abstract string ToString(int depth);

    public void Save(BinaryWriter writer)
    {
        writer.Write(Index);
        _Save(writer);
    }
    /// <summary>
    /// Each index from 1 to 17 maps to one subclass, and anything else throws LeParseError with the
    /// index in the message. The image change also takes LeDrawableSaveHelper's current version,
    /// because its stored layout depends on that version.
    /// </summary>
    public static DrawableChange CreateChage(BinaryReader reader)
    {
        int index = reader.ReadInt32();
        DrawableChange change = null;
        switch(index)
        {
            case 1: change = new DrawableTargetChange(reader); break;
            case 2: change = new DrawableLayerChange(reader); break;
            case 3: change = new DrawablePositionChange(reader); break;
            case 4: change = new DrawableFadeInChange(reader); break;
            case 5: change = new DrawableColorChange(reader); break;
            case 6: change = new DrawableClickScriptChange(reader); break;
            case 7: change = new DrawableFadeOutChange(reader); break;
            case 8: change = new DrawableImageChange(reader, LeDrawableSaveHelper.Instance.CurrentVersion); break;
            case 9: change = new DrawableScaleChange(reader); break;
            case 10: change = new DrawableRotationChange(reader); break;
            case 11: change = new DrawableRepeatChange(reader); break;
            case 12: change = new DrawableFrameDelayChange(reader); break;
            case 13: change = new DrawableNinePatchChange(reader); break;
            case 14: change = new DrawablePointNameChange(reader); break;
            case 15: change = new DrawableSizeChange(reader); break;
            case 16: change = new DrawableAlphaChange(reader); break;
            case 17: change = new DrawableCgAddChange(reader); break;
        }
        if(change == null)
        {
            throw new LeParseError("어딘가 꼬였습니다. index : " + index);
        }
        return change;
    }

    protected string GetDepthTab(int depth)
    {
        StringBuilder builder = new StringBuilder();
        for(int i = 0; i < depth; ++i)
        {
            builder.Append('\t');
        }
        return builder.ToString();
    }

    /// <summary>
    /// Only a one-entry list for key ID "D" whose stand is one of three pose names gets expanded;
    /// any other list comes back unchanged. The result has one entry per number from
    /// GetDPoseRandom(15), named as the stand followed by that number, with no face or choker, so a
    /// run of 1, 2, 1 gives names ending in 1, 2 and 1.
    /// </summary>
    protected LeDrawable.ImageInfo[] GetDImageInfo(LeDrawable.ImageInfo[] infoList)
    {
        if (infoList.Length == 1 && infoList[0].targetKey.ID == "D")
        {
            int[] arr = GetDPoseRandom(15);
            int length = arr.Length;
            string stand = infoList[0].stand.String;
            LeObjectKey targetKey = infoList[0].targetKey;
            if (stand.Equals("포즈A") || stand.Equals("포즈B") || stand.Equals("포즈C"))
            {
                infoList = new LeDrawable.ImageInfo[length];
                for (int i = 0; i < length; ++i)
                {
                    LeValue standValue = new LeValue(stand + arr[i]);
                    LeValue faceValue = new LeValue((string)null);
                    LeValue chokerValue = new LeValue((string)null);
                    infoList[i] = new LeDrawable.ImageInfo(targetKey, standValue, faceValue, chokerValue);
                }
            }
        }
        return infoList;
    }

    /// <summary>
    /// Builds a walk of stand numbers that starts at 1, rises one step at a time to a peak and
    /// falls back to 1. Each draw from 0 to 9 chooses the peak: 0 to 5 gives 2, 6 to 8 gives 3 and
    /// 9 gives 4. After a peak of 3 or 4, each of the next nine returns to 1 makes a forced rise to
    /// 2 that uses no draw. For example, a draw of 7 adds 2, 3, 2, 1 and then 2, 1 nine times.
    /// </summary>
    private int[] GetDPoseRandom(int count)
    {
        int randRange = 10;
        int twoRange = 5;
        int threeRange = 8;

        bool isOn = false;
        List<int> returnList = new List<int>();
        int status = 1;
        returnList.Add(status);
        int targetS = 0;
        int interval = 0;
        for (int i = 0; i < count; ++i)
        {
            if (status == 1)
            {
                int rand = Random.Range(0, randRange);
                if (interval != 0)
                {
                    --interval;
                    // Undoes the loop increment, so the forced rise does not count as one of the
                    // count draws.
                    --i;
                    targetS = 2;
                    isOn = true;
                    ++status;
                    returnList.Add(status);
                    continue;
                }
                if (rand <= twoRange)
                {
                    targetS = 2;
                }
                else if(rand <= threeRange)
                {
                    targetS = 3;
                    interval = NoiseInterval;
                }
                else
                {
                    targetS = 4;
                    interval = NoiseInterval;
                }
                isOn = true;
                ++status;
            }
            else if (isOn == true)
            {
                // Rising and falling steps also hold the index back, so only draws advance it.
                --i;
                if (status == targetS)
                {
                    --status;
                    isOn = false;
                }
                else
                {
                    ++status;
                }
            }
            else
            {
                --i;
                --status;
            }
            returnList.Add(status);
        }

        return returnList.ToArray();
    }
}
