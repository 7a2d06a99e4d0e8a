/*
 * Defines a script action that applies an ordered list of ClueChange edits to one clue's saved
 * information and reports any visibility transitions. A maker registered under actionName builds
 * the action in one of two ways. From binary data it reads the clue name, a count and that many
 * serialized changes. From parsed script text, the first token of each inner line selects a
 * ClueChange subtype. At run time OnAction looks up the clue by name, runs every change, compares
 * visibility before and after, and raises a renewal event when a change or a GONE transition calls
 * for one. _Save writes the same layout that MakeFromFile reads, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class LeActionClueSetting : LeAction
{
    private LeValue clueName;
    /// <summary>
    /// Changes run in list order in OnAction, and _Save and ToString keep that order; raw parsing
    /// appends them in the order their lines appear.
    /// </summary>
    private List<ClueChange> changeList = new List<ClueChange>();


    private static string actionName = "증거설정";

    #region accessor

    protected override string ActionName
    {
        get { return actionName; }
    }
    public int ClueChangeCount
    {
        get { return changeList.Count; }
    }

    #endregion
    /// <summary>
    /// Returns the change at index, valid from 0 to ClueChangeCount - 1; List indexing throws for
    /// anything outside that range.
    /// </summary>
    public ClueChange GetClueChange(int index)
    {
        return changeList[index];
    }
    /// <summary>
    /// Example: if visibility is GONE before the changes and anything else after, eventKey becomes
    /// GET and visibility is forced to VISIBLE. If it is anything else before and GONE after,
    /// eventKey becomes LOST. If a change reports an event but visibility does not move, eventKey
    /// stays NONE and the event still fires with NONE.
    /// </summary>
    public override ActionState OnAction()
    {
        LeClueInfomation infomation
                    = LeClueInfomationSaveHelper.Instance.GetClueInfomation(clueName.String);
        // Stays NONE unless the before/after comparison below picks GET or LOST.
        int eventKey = LeVisibility.NONE;

        bool sholdEvent = false;

        int oldClueState = infomation.Visibility;

        // The |= operator does not short-circuit, so every change runs even after an earlier one
        // has returned true.
        foreach (ClueChange change in changeList)
        {
            sholdEvent |= change.OnChange(infomation);
        }

        int newCleuState = infomation.Visibility;

        // visibility가 바꼇을 경우 정리..
        // 사건 업데이트를 위해서 
        if (oldClueState != newCleuState)
        {
            // 전 상태가 gone이었으면 얻은 것
            if (oldClueState == LeVisibility.GONE)
            {
                // A move out of GONE counts as acquiring the clue even when no change reported an
                // event itself.
                eventKey = LeVisibility.GET;
                sholdEvent = true;
            }
            // 이전과 상관 없이 현재 gone이면 잃은 것으로 간주
            else if (newCleuState == LeVisibility.GONE)
            {
                eventKey = LeVisibility.LOST;
                sholdEvent = true;
            }
        }

        // 변화가 일어났으면 증거의 상태를 최신화해준다.
        if (sholdEvent)
        {
            // visibility 설정..
            if (eventKey == LeVisibility.GET)
            {
                // Whatever non-GONE visibility the changes left, a gained clue is normalized to
                // VISIBLE here.
                infomation.Visibility = LeVisibility.VISIBLE;
            }
            else if (eventKey == LeVisibility.LOST)
            {
                infomation.Visibility = LeVisibility.GONE;
            }

            // The handler is called after the visibility write above and receives NONE, GET or
            // LOST.
            LEngine.Instance.HANDLER.OnClueRenewalEvent(clueName.String, eventKey);

            // WaitEnd is returned instead of End only when an event fired and the flag stored
            // under LeActionSystemMsgToggle.DICTIONARY_KEY is true.
            bool needToggle = LeDictionarySaveHelper.Instance.GetBoolValue(LeActionSystemMsgToggle.DICTIONARY_KEY);
            if (needToggle)
            {
                return ActionState.WaitEnd;
            }
        }

        return ActionState.End;
    }

    /// <summary>
    /// Layout: the clue name value, an Int32 change count, then each change's own serialized form;
    /// MakeFromFile reads them back in this order.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        clueName.Save(writer);

        int eventCount = changeList.Count;
        writer.Write(eventCount);
        foreach (ClueChange clueEvent in changeList)
        {
            clueEvent.Save(writer);
        }
    }


    /// <summary>
    /// Renders the action as script text: a header with the name and the clue name's raw text, then
    /// a braced body. The body holds the action number, an optional deletion line, and one line per
    /// change indented two levels deeper.
    /// </summary>
    public override string ToString(int depth)
    {
        string headTab = GetDepthTab(depth);
        string innerTab = GetDepthTab(depth + 1);

        StringBuilder builder = new StringBuilder();

        builder.Append(headTab);
        builder.Append('/');
        builder.Append(actionName);
        builder.Append(' ');
        builder.Append(clueName.RawString);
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
            // A JumpScriptCode of -1 means there is no jump script, so the second number is left
            // off.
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
                // The recovered script is rendered two levels deeper, inside its own pair of
                // braces.
                builder.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                builder.AppendLine();
                builder.Append(innerTab + "}");
                builder.AppendLine();
            }
        }


        foreach (ClueChange changeEvent in changeList)
        {
            builder.Append(innerTab);
            builder.Append(changeEvent.ToString(depth + 2));
            builder.AppendLine();
        }

        builder.Append(headTab + "}");
        builder.AppendLine();

        return builder.ToString();
    }

    /// <summary>
    /// Registers a fresh maker under actionName, so script lines with that name are built by
    /// ActionMaker.
    /// </summary>
    public static void AddMaker()
    {
        LeAction.makerDict.Add(actionName, new ActionMaker());
    }

    #region Maker

    private class ActionMaker : LeAction.LeActionMaker
    {
        /// <summary>
        /// Reads the fields in the order _Save writes them; ClueChange.CreateChage builds each
        /// change from the stream.
        /// </summary>
        public override LeAction MakeFromFile(System.IO.BinaryReader reader)
        {
            LeActionClueSetting actionClueSetting = new LeActionClueSetting();
            actionClueSetting.clueName = new LeValue(reader);


            int eventCount = reader.ReadInt32();
            for (int i = 0; i < eventCount; i++)
            {
                ClueChange changeEvent = ClueChange.CreateChage(reader);
                actionClueSetting.changeList.Add(changeEvent);
            }

            return actionClueSetting;
        }

        /// <summary>
        /// If there is a first outer argument, it sets the clue name, and a later inner name line
        /// replaces it. Each other inner line adds a change chosen by its first token, and lines
        /// with an unknown keyword are skipped. Token counts are not checked, so a keyword line
        /// without its expected tokens throws on indexing.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionClueSetting actionClueSetting = new LeActionClueSetting();

            if (actionStruct.outerArgList.Count > 0)
            {
                actionClueSetting.clueName = new LeValue(actionStruct.outerArgList[0]);
            }

            foreach (ArgumentStruct arg in actionStruct.innerArgList)
            {
                if ( arg.tokens != null && arg.tokens.Count > 0)
                {
                    string keyWord = arg.tokens[0];

                    // Target line: the type and name tokens form the object key. A fourth and a
                    // fifth token, when present, add a function and its value; otherwise both stay
                    // null.
                    if (keyWord == "대상")
                    {
                        LeValue objType = new LeValue(arg.tokens[1]);
                        LeValue objName = new LeValue(arg.tokens[2]);
                        LeValue objFunc = null;
                        LeValue objFuncValue = null;
                        if (arg.tokens.Count >= 4)
                        {
                            objFunc = new LeValue(arg.tokens[3]);
                        }
                        if (arg.tokens.Count >= 5)
                        {
                            objFuncValue = new LeValue(arg.tokens[4]);
                        }
                        LeObjectKey objKey = new LeObjectKey(objType, objName);
                        actionClueSetting.changeList.Add(new ClueTargetChange(objKey, objFunc, objFuncValue));
                    }
                    else if ( keyWord == "이름" )
                    {
                        // Replaces any name taken from the outer argument; if several name lines
                        // appear, the last one wins.
                        actionClueSetting.clueName = new LeValue(arg.tokens[1]);
                    }
                    else if (keyWord == "해금")
                    {
                        LeValue accessible = new LeValue(arg.tokens[1]);
                        ClueAccessibleChange change = new ClueAccessibleChange(accessible);
                        actionClueSetting.changeList.Add(change);
                    }
                    else if (keyWord == "증거이름")
                    {
                        LeValue name = new LeValue(arg.tokens[1]);
                        ClueNameChange change = new ClueNameChange(name);
                        actionClueSetting.changeList.Add(change);
                    }
                    else if (keyWord == "크기")
                    {
                        // Takes four tokens after the keyword, in the order x, y, width, height.
                        LeValue px = new LeValue(arg.tokens[1]);
                        LeValue py = new LeValue(arg.tokens[2]);
                        LeValue width = new LeValue(arg.tokens[3]);
                        LeValue height = new LeValue(arg.tokens[4]);
                        ClueBoundChange change = new ClueBoundChange(px, py, width, height);
                        actionClueSetting.changeList.Add(change);
                    }
                    else if (keyWord == "+")
                    {
                        LeValue num = new LeValue(arg.tokens[1]);
                        ClueAddDescChange change = new ClueAddDescChange(num);
                        actionClueSetting.changeList.Add(change);
                    }
                    else if (keyWord == "-")
                    {
                        LeValue num = new LeValue(arg.tokens[1]);
                        ClueRemoveDescChange change = new ClueRemoveDescChange(num);
                        actionClueSetting.changeList.Add(change);
                    }
                    else if (keyWord == "-+" || keyWord == "+-")
                    {
                        LeValue num = new LeValue(arg.tokens[1]);
                        ClueClearSetDescChange change = new ClueClearSetDescChange(num);
                        actionClueSetting.changeList.Add(change);
                    }
                    else if (keyWord == "+증언")
                    {
                        LeValue num = new LeValue(arg.tokens[1]);
                        ClueAddTestifyChange change = new ClueAddTestifyChange(num);
                        actionClueSetting.changeList.Add(change);
                    }
                    else if (keyWord == "-증언")
                    {
                        LeValue num = new LeValue(arg.tokens[1]);
                        ClueRemoveTestifyChange change = new ClueRemoveTestifyChange(num);
                        actionClueSetting.changeList.Add(change);
                    }
                    else if (keyWord == "-+증언")
                    {
                        LeValue num = new LeValue(arg.tokens[1]);
                        ClueClearSetTestifyChange change = new ClueClearSetTestifyChange(num);
                        actionClueSetting.changeList.Add(change);
                    }
                    else if (keyWord == "@")
                    {
                        LeValue num = new LeValue(arg.tokens[1]);
                        ClueSummaryDescChange change = new ClueSummaryDescChange(num);
                        actionClueSetting.changeList.Add(change);
                    }
                }
            }
            return actionClueSetting;
        }
    }

    #endregion


}
