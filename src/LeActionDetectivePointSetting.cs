/*
 * Defines a script action that applies an ordered list of DetectivePointChange edits to one named
 * detective point, then notifies the handler with that name. Script text supplies the name as the
 * first outer argument or in an inner name line, plus inner lines for position and target-variable
 * changes. Binary data holds the name, an Int32 count and each change's serialized form, the order
 * _Save writes. ToString renders a header, the usual braced body and one line per change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class LeActionDetectivePointSetting : LeAction
{
    private LeValue savedName;
    /// <summary>
    /// Applied in list order at run time and kept in that order by _Save and ToString.
    /// </summary>
    private List<DetectivePointChange> changeList = new List<DetectivePointChange>();
    
    private static string actionName = "포인트설정";

    #region accessor

    protected override string ActionName
    {
        get { return actionName; }
    }

    #endregion

    /// <summary>
    /// Every change receives the same point object, fetched once, and the handler is told only the
    /// name; nothing here compares state before and after.
    /// </summary>
    public override ActionState OnAction()
    {
        string strID = savedName.String;
        DetectivePoint ppoint = LeSaveManager.Instance.DetectivePointSaveHelper.GetDetectivePoint(strID);

        foreach (DetectivePointChange change in changeList)
        {
            change.OnChange(ppoint);
        }

        LEngine.Instance.HANDLER.OnDetectivePointSettingEvent(strID);

        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        savedName.Save(writer);
        int changeCount = changeList.Count;

        // The count comes before the changes so that MakeFromFile knows how many to read.
        writer.Write(changeCount);
        foreach (DetectivePointChange change in changeList)
        {
            change.Save(writer);
        }
    }

    public override string ToString(int depth)
    {
        string headTab = GetDepthTab(depth);
        string innerTab = GetDepthTab(depth + 1);


        StringBuilder builder = new StringBuilder();

        builder.Append(headTab);
        builder.Append('/');
        builder.Append(actionName);
        builder.Append(' ');
        builder.Append(savedName.RawString);
        builder.AppendLine();
        builder.Append(headTab + "{");
        builder.AppendLine();

        builder.Append(innerTab);
        builder.Append("액션번호 ");
        builder.Append(actionCode);
        builder.AppendLine();

        if (IsDeletedAction)
        {
            builder.Append(innerTab);
            builder.Append("액션삭제 ");
            builder.Append(JumpActionCode);
            if (JumpScriptCode != -1)
            {
                builder.Append(' ');
                builder.Append(JumpScriptCode);
            }
            builder.AppendLine();
            if (RecoverScriptCode != -1)
            {
                builder.Append(innerTab + "{");
                builder.AppendLine();
                builder.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                builder.AppendLine();
                builder.Append(innerTab + "}");
                builder.AppendLine();
            }
        }

        foreach (DetectivePointChange pointChange in changeList)
        {
            builder.Append(innerTab);
            builder.Append(pointChange.ToString(depth + 2));
            builder.AppendLine();
        }


        builder.Append(headTab + "}");
        builder.AppendLine();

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
            LeActionDetectivePointSetting actionPointSetting = new LeActionDetectivePointSetting();
            actionPointSetting.savedName = new LeValue(reader);

            int changeCount = reader.ReadInt32();
            for (int i = 0; i < changeCount; i++)
            {
                // DetectivePointChange.CreateChage builds each change from the stream, matching
                // what change.Save writes in _Save.
                DetectivePointChange changeEvent = DetectivePointChange.CreateChage(reader);
                actionPointSetting.changeList.Add(changeEvent);
            }

            return actionPointSetting;
        }

        /// <summary>
        /// An inner name line overrides the outer argument, and the last one seen wins. Lines with
        /// other keywords are skipped. If no name was given anywhere, the build fails with
        /// LeParseError, and the message includes the struct's text.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionDetectivePointSetting actionPointSetting = new LeActionDetectivePointSetting();
            
            if (actionStruct.outerArgList.Count > 0)
            {
                actionPointSetting.savedName = new LeValue(actionStruct.outerArgList[0]);
            }
        
            foreach (ArgumentStruct arg in actionStruct.innerArgList)
            {
                if (arg.tokens != null && arg.tokens.Count > 0)
                {
                    string keyWord = arg.tokens[0];
                    if ( keyWord == "이름" )
                    {
                        actionPointSetting.savedName = new LeValue(arg.tokens[1]);
                    }
                    else if (keyWord == "위치" )
                    {
                        // "위치" lists x then y; a fourth token adds a stand name, and any other
                        // count uses the two-value form.
                        LeValue x = new LeValue(arg.tokens[1]);
                        LeValue y = new LeValue(arg.tokens[2]);
                        DetectivePointPositionChange change = null;

                        if ( arg.tokens.Count == 4  )
                        {
                            LeValue standName = new LeValue(arg.tokens[3]);
                            // The constructor takes the stand name first, then x and y, unlike the
                            // token order.
                            change = new DetectivePointPositionChange(standName, x, y);
                        }
                        else
                        {
                            change = new DetectivePointPositionChange(x, y);
                        }
                        
                        actionPointSetting.changeList.Add(change);
                    }
                    else if ( keyWord == "변수이름" )
                    {
                        // Only the second token is read, and it names the variable for the target
                        // change.
                        LeValue variName = new LeValue(arg.tokens[1]);
                        DetectivePointTargetChange change = new DetectivePointTargetChange(variName);
                        actionPointSetting.changeList.Add(change);
                    }
                }
            }

            if ( actionPointSetting.savedName == null )
            {
                throw new LeParseError("이름이 정해지지 않았습니다.\n" + actionStruct.ToString(0));
            }

            return actionPointSetting;
        }
    }

    #endregion
}
