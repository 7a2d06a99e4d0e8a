/*
 * Runs a '난입' action. It is a list of scenes that the player steps through with next and previous
 * callbacks. Any scene can be cut off by an interrupt script, and an optional timeout script plays
 * after the last scene. The maker builds scenes from '고', '백', '내용', '난입' and '지연' entries. At run
 * time _OnEntry opens a phase on the engine handler, which later calls OnNextAction, OnPrevAction
 * and OnInterrupt, while the engine polls OnAction to run whichever interrupt or timeout script is
 * selected. sceneIndex, selectedScript, onTimeOutScript and needReturn are the shared state, and
 * SaveState and LoadState write and read them in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 난입
/// </summary>
public class LeActionInterrupt : LeAction
{
    private static string actionName = "난입";
    protected override string ActionName
    {
        get
        {
            return actionName;
        }
    }

    /// <summary>
    /// One scene holds four script indices: one run when the scene is entered going forward, one
    /// run when it is entered going back, the content script, and the interrupt script shared by
    /// its group. Entering picks one of the first two, and Action and IsLastAction then defer to
    /// that script.
    /// </summary>
    private class JustScene
    {
        /// <summary>
        /// Public because the maker sets it after construction, once the following '난입' entry is
        /// read, and the outer ToString reads it.
        /// </summary>
        public int interruptIndex;
        /// <summary>
        /// Equals contentIndex when no '고' entry came before the content; otherwise it is the '고'
        /// script, whose insert action was handed the content index.
        /// </summary>
        int fromNextIndex;
        int fromPrevIndex;
        int contentIndex;

        LeScript selectedScript;

        public JustScene(int fromNext, int fromPrev, int content)
        {
            this.fromNextIndex = fromNext;
            this.fromPrevIndex = fromPrev;
            this.contentIndex = content;
        }

        /// <summary>
        /// Reads the four indices in the order Save writes them; MakeFromFile relies on this order.
        /// </summary>
        public JustScene(BinaryReader reader)
        {
            this.fromNextIndex = reader.ReadInt32();
            this.fromPrevIndex = reader.ReadInt32();
            this.contentIndex = reader.ReadInt32();
            interruptIndex = reader.ReadInt32();
        }

        /// <summary>
        /// Setting a non-null script resets it with InitAction, so each entry starts the script
        /// from its beginning. LoadState writes the field directly so that the restored progress is
        /// kept.
        /// </summary>
        private LeScript SelectedScript
        {
            get
            {
                return selectedScript;
            }
            set
            {
                selectedScript = value;
                if(selectedScript != null)
                {
                    selectedScript.InitAction();
                }
            }
        }

        /// <summary>
        /// Writes the selected script's code and then that script's own state; LoadState reads them
        /// back in the same order.
        /// </summary>
        public void SaveState(BinaryWriter writer)
        {
            writer.Write(selectedScript.ScriptCode);
            selectedScript.SaveState(writer);
        }

        public void LoadState(BinaryReader reader,int version)
        {
            int scriptCode = reader.ReadInt32();
            selectedScript = LeScriptContainer.Instance[scriptCode];
            selectedScript.LoadState(reader,version);
        }    

        /// <summary>
        /// Called when the scene is reached moving forward; it selects and resets the fromNext
        /// script.
        /// </summary>
        public void OnEntryFromNext()
        {
            SelectedScript = LeScriptContainer.Instance[fromNextIndex];
        }

        /// <summary>
        /// Called when the scene is reached moving back; it selects and resets the fromPrev script.
        /// </summary>
        public void OnEntryFromPrev()
        {
            SelectedScript = LeScriptContainer.Instance[fromPrevIndex];
        }

        public ActionState Action()
        {
            return SelectedScript.Action();
        }

        public bool IsLastAction
        {
            get
            {
                return SelectedScript.IsLastAction();
            }
        }

        public void Save(BinaryWriter writer)
        {
            writer.Write(fromNextIndex);
            writer.Write(fromPrevIndex);
            writer.Write(contentIndex);
            writer.Write(interruptIndex);
        }

        /// <summary>
        /// Prints the scene in source form and leaves out '고' and '백' blocks that equal the
        /// content, which matches how parsing fills them in when absent. The '난입' block is written
        /// only when this scene's interrupt differs from beforeInterruptIndex, which is the next
        /// scene's interrupt. A group sharing one interrupt therefore prints it once, after its
        /// last scene, and a returnable interrupt gets the extra token.
        /// </summary>
        public string ToString(int depth, int[] returnableScriptIndexList, int beforeInterruptIndex)
        {
            string depthTab = GetDepthTab(depth);
            string depthTab1 = GetDepthTab(depth + 1);

            StringBuilder sb = new StringBuilder();

            if (fromNextIndex != contentIndex)
            {
                sb.Append(depthTab);
                sb.Append("고");
                sb.AppendLine();
                sb.Append(depthTab + "{");
                sb.AppendLine();
                sb.Append(LeScriptContainer.Instance[fromNextIndex].ToString(depth + 1));
                sb.AppendLine();
                sb.Append(depthTab + "}");
                sb.AppendLine();
            }

            if (fromPrevIndex != contentIndex)
            {
                sb.Append(depthTab);
                sb.Append("백");
                sb.AppendLine();
                sb.Append(depthTab + "{");
                sb.AppendLine();
                sb.Append(LeScriptContainer.Instance[fromPrevIndex].ToString(depth + 1));
                sb.AppendLine();
                sb.Append(depthTab + "}");
                sb.AppendLine();
            }

            sb.Append(depthTab);
            sb.Append("내용");
            sb.AppendLine();
            sb.Append(depthTab + "{");
            sb.AppendLine();
            sb.Append(LeScriptContainer.Instance[contentIndex].ToString(depth + 1));
            sb.AppendLine();
            sb.Append(depthTab + "}");
            sb.AppendLine();

            if (interruptIndex != beforeInterruptIndex)
            {
                bool isReturnable = false;
                foreach (int item in returnableScriptIndexList)
                {
                    if (interruptIndex == item)
                    {
                        isReturnable = true;
                        break;
                    }
                }

                sb.Append(depthTab);
                sb.Append("난입");
                if (isReturnable)
                {
                    sb.Append(' ');
                    sb.Append("ㅇㅇ");
                }
                sb.AppendLine();
                sb.Append(depthTab + "{");
                sb.AppendLine();
                sb.Append(LeScriptContainer.Instance[interruptIndex].ToString(depth + 1));
                sb.AppendLine();
                sb.Append(depthTab + "}");
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Appends one tab per depth level, so a depth of 0 or less gives an empty string.
        /// </summary>
        protected string GetDepthTab(int depth)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < depth; i++)
            {
                sb.Append('\t');
            }
            return sb.ToString();
        }
    }

    public delegate void InterruptHandler();
    public delegate bool NextAction();
    public delegate bool PrevAction();

    /// <summary>
    /// Scenes in play order. sceneIndex runs from 0 to sceneList.Length, and the last value means
    /// every scene has ended.
    /// </summary>
    private JustScene[] sceneList;

    /// <summary>
    /// Interrupt script indices after which play returns to the current scene instead of ending the
    /// action.
    /// </summary>
    private int[] returnableScriptIndexList;

    /// <summary>
    /// A value of -1 means no '지연' entry was given; HasTimeOut tests for it.
    /// </summary>
    private int timeOutScriptIndex = -1;

    private bool HasTimeOut
    {
        get
        {
            return timeOutScriptIndex != -1;
        }
    }

    /// <summary>
    /// True while the timeout script is selected; when that script ends, OnAction restarts the
    /// whole action.
    /// </summary>
    private bool onTimeOutScript;

    private int sceneIndex;

    /// <summary>
    /// The interrupt or timeout script that OnAction runs. It is null while the scenes are driven
    /// by the handler callbacks.
    /// </summary>
    private LeScript selectedScript;

    /// <summary>
    /// The setter calls InitAction on a non-null script, so an interrupt chosen twice starts over
    /// each time.
    /// </summary>
    private LeScript SelectedScript
    {
        get
        {
            return selectedScript;
        }
        set
        {
            selectedScript = value;
            if (selectedScript != null)
            {
                selectedScript.InitAction();
            }
        }
    }


    /// <summary>
    /// 액션 상태 저장
    /// </summary>
    /// <param name="writer"></param>
    public override void SaveState(BinaryWriter writer)
    {
        //시간 끝 선택지 있으면 true
        writer.Write(onTimeOutScript);
        //현재 장면 인덱스
        writer.Write(sceneIndex);
        //현재 장면 대상 스크립트가 null이면 sceneList에서 -1 아니면 스크립트 인덱스 저장하고
        //각 장면마다 스크립트 상태 저장하기
        if (selectedScript == null)
        {
            writer.Write(-1);
            // After all scenes have ended sceneIndex is sceneList.Length; the last scene is saved.
            sceneList[Math.Min(sceneIndex, sceneList.Length - 1)].SaveState(writer);
        }
        else
        {
            // Both branches write a script code followed by state, and LoadState tells them apart
            // by the -1.
            writer.Write(selectedScript.ScriptCode);
            selectedScript.SaveState(writer);
        }

        //난입 대상이 되었는지 여부
        writer.Write(needReturn);
    }

    /// <summary>
    /// 액션 상태 불러오기
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="version"></param>
    public override void LoadState(BinaryReader reader,int version)
    {
        //기다림 or 선택지 여부
        onTimeOutScript = reader.ReadBoolean();
        //현재 장면 인덱스
        sceneIndex = reader.ReadInt32();

        //인덱스 -1이면
        //선택지나 시간 끝 선택지 있음
        //장면 상태 복구
        //아니면 난입중인것이므로
        //난입 스크립트 복구
        int scriptCode = reader.ReadInt32();
        UnityEngine.Debug.Log("LeActionInterrupt. onTimeOutScript : " + onTimeOutScript + ", sceneIndex : " + sceneIndex + ", index : " + scriptCode);
        if (scriptCode != -1)
        {
            // Assigned to the field rather than the property, so InitAction does not wipe the
            // state read on the next line.
            selectedScript = LeScriptContainer.Instance[scriptCode];
            selectedScript.LoadState(reader, version);
        }
        else
        {
            // Restores the scene's running script, with the index clamped exactly as in SaveState.
            sceneList[Math.Min(sceneIndex, sceneList.Length - 1)].LoadState(reader,version);

            // As OnNextAction reports it: a next scene, or the timeout script after the last one.
            bool hasNext = sceneIndex < sceneList.Length - 1 || HasTimeOut;
            bool hasPrev = sceneIndex != 0;
            // The handler call is deferred through KeepEvent rather than run while loading; as on
            // entry, the scene is then stepped into the wait it was saved at.
            LeSceneSaveHelper.Instance.KeepEvent(()=>
            {
                LEngine.Instance.HANDLER.OnInterruptPhaseStart(OnInterrupt, OnNextAction, OnPrevAction, hasNext, hasPrev);
                OnNextAction();
            });
        }
        // Read last because SaveState writes it after all the script data.
        needReturn = reader.ReadBoolean();
    }

    /// <summary>
    /// Set by OnInterrupt when the chosen interrupt is returnable. When that script ends, OnAction
    /// re-enters the current scene instead of ending the action.
    /// </summary>
    private bool needReturn;

    /// <summary>
    /// Starts at the first scene with no script selected and both flags cleared. It opens the
    /// handler phase with next allowed and previous not, then runs the first scene until it waits.
    /// OnAction also calls this to replay the action after the timeout script.
    /// </summary>
    protected override void _OnEntry()
    {
        sceneIndex = 0;
        SelectedScript = null;
        onTimeOutScript = false;
        needReturn = false;
        
        // Must come before OnNextAction, which runs the script this entry selects.
        sceneList[sceneIndex].OnEntryFromNext();

        LEngine.Instance.HANDLER.OnInterruptPhaseStart(OnInterrupt,OnNextAction,OnPrevAction,true,false);

        OnNextAction();
    }

    /// <summary>
    /// 액션
    /// </summary>
    /// <returns></returns>
    public override ActionState OnAction()
    {
        // The engine polls this method. With no script selected it returns Wait, leaving all
        // progress to the handler callbacks.
        if (SelectedScript != null)
        {
            ActionState state = SelectedScript.Action();
            if (state == ActionState.End)
            {
                // The timeout script finished, so the action is replayed from the first scene.
                if (onTimeOutScript)
                {
                    _OnEntry();
                    return ActionState.Wait;
                }
                else if (needReturn)
                {
                    // A returnable interrupt finished. The scene it cut off is re-entered from its
                    // forward script and the handler phase reopens. For example, with 3 scenes, no
                    // timeout and sceneIndex 1, both hasNext and hasPrev are true.
                    needReturn = false;

                    SelectedScript = null;

                    bool hasNext = sceneIndex < sceneList.Length - 1 || HasTimeOut;
                    bool hasPrev = sceneIndex != 0;
                    sceneList[sceneIndex].OnEntryFromNext();

                    LEngine.Instance.HANDLER.OnInterruptPhaseStart(OnInterrupt, OnNextAction, OnPrevAction, hasNext, hasPrev);

                    OnNextAction();
                    return ActionState.Wait;
                }
                else
                {
                    // A non-returnable interrupt's End is passed on below, which ends this action.
                    SelectedScript = null;
                }
            }
            return state;
        }
        return ActionState.Wait;
    }

    /// <summary>
    /// 다음 버튼 입력시
    /// </summary>
    /// <returns>마지막일시 false 중간이면 true</returns>
    bool OnNextAction()
    {
        //만약 일방일시 false
        if(sceneIndex == sceneList.Length)
        {
            // sceneIndex equals the length only after the last scene ended, so there is nothing
            // left to run.
            return false;
        }

        // The result tells the handler whether a next step remains. With 3 scenes and no timeout,
        // waiting in scene 1 returns true and waiting in scene 2 returns false; with a timeout,
        // both return true.
        JustScene scene = sceneList[sceneIndex];

        ActionState state = scene.Action();
        if (state == ActionState.End)
        {
            //어떤 장면이 끝났을 경우
            //다음 장면을 무조건 로드해준다
            sceneIndex++;

            UnityEngine.Debug.Log("sceneIndex : "+sceneIndex+", sceneList.Length : "+sceneList.Length);

            //다음 장면을 로드할 수 없으면
            if (sceneIndex == sceneList.Length)
            {
                //시간 끝 선택지(기다림)이 있을 경우
                if (HasTimeOut)
                {
                    // Closes the handler phase, selects the timeout script, and calls
                    // FireActionMethod so that OnAction runs it.
                    LEngine.Instance.HANDLER.OnInterruptPhaseEnd();

                    //끝 선택지 동작 후 다시 최초 난입진행으로 돌아감.
                    onTimeOutScript = true;
                    SelectedScript = LeScriptContainer.Instance[timeOutScriptIndex];
                    LEngine.Instance.FireActionMethod();
                }


                UnityEngine.Debug.Log("return : false");

                //다음 버튼이 없으니 false
                return false;
            }
            else
            {
                // Enters the next scene and keeps running it in this same call until it waits.
                sceneList[sceneIndex].OnEntryFromNext();

                return OnNextAction();
            }
        }
        else if (state == ActionState.Next)
        {
            // Next means continue at once, so the same scene is stepped again.
            return OnNextAction();
        }
        else if(state == ActionState.Wait)
        {
            //기다림 당장 처리불가
        }

        //마지막 장면이 아니라면 true
        return sceneIndex != sceneList.Length - 1 || HasTimeOut;
    }

    /// <summary>
    /// 이전 버튼 입력시
    /// </summary>
    /// <returns>처음일시 false 중간이면 true</returns>
    bool OnPrevAction()
    {
        //만약 첫페이지일시 false
        if (sceneIndex == 0)
        {
            return false;
        }

        //이전 장면를 로드
        sceneIndex--;
        // Enters the scene from its back script, and OnNextAction then runs it until it waits;
        // that call's result is not used here.
        sceneList[sceneIndex].OnEntryFromPrev();
        OnNextAction();

        //이전으로도 갈수있으면 true
        if (sceneIndex == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Handler callback. It selects the current scene's interrupt script for OnAction to run,
    /// records whether that script is returnable, and closes the handler phase.
    /// </summary>
    void OnInterrupt()
    {
        //현재 장면이 없으면 (시간 끝 기다림)
        if (sceneIndex == sceneList.Length)
        {
            // During the timeout wait the index is past the end, so the last scene's interrupt is
            // used instead; with 3 scenes, index 3 becomes 2.
            sceneIndex--;
        }

        int scriptIndex = sceneList[sceneIndex].interruptIndex;
        SelectedScript = LeScriptContainer.Instance[scriptIndex];

        needReturn = false;
        foreach (int index in returnableScriptIndexList)
        {
            if(scriptIndex == index)
            {
                needReturn = true;
                break;
            }
        }

        LEngine.Instance.HANDLER.OnInterruptPhaseEnd();
    }

    /// <summary>
    /// Writes the timeout index, the scene count and each scene's four indices, then the returnable
    /// count and its entries. MakeFromFile reads them in the same order.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(timeOutScriptIndex);
        int count = sceneList.Length;
        writer.Write(count);
        //장면의 3가지 정보 저장
        foreach (JustScene scene in sceneList)
        {
            scene.Save(writer);
        }

        int returnableLength = returnableScriptIndexList.Length;
        writer.Write(returnableLength);
        foreach (int index in returnableScriptIndexList)
        {
            writer.Write(index);
        }
    }

    /// <summary>
    /// 액션을 문자열로 만든다.
    /// </summary>
    /// <returns>액션을 담은 문자열</returns>
    public override string ToString(int depth)
    {
        string depthTab = GetDepthTab(depth);
        string depthTab1 = GetDepthTab(depth + 1);

        StringBuilder sb = new StringBuilder();
        sb.Append(depthTab);
        sb.Append('/');
        sb.Append(actionName);
        sb.AppendLine();
        sb.Append(depthTab + "{");
        sb.AppendLine();
        sb.Append(depthTab1);
        sb.Append("액션번호 ");
        sb.Append(actionCode);
        sb.AppendLine();
        if (IsDeletedAction)
        {
            sb.Append(depthTab1);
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
                sb.Append(depthTab1 + "{");
                sb.AppendLine();
                sb.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                sb.AppendLine();
                sb.Append(depthTab1 + "}");
                sb.AppendLine();
            }
        }

        // Scenes are printed last to first so each one knows the interrupt of the scene after it.
        // For example, if scenes A and B share interrupt 7 and C has 9, then 9 prints after C, 7
        // prints after B, and A prints none. The list is reversed back before it is appended.
        int beforeSelectedScriptIndex = -1;
        List<string> reversedList = new List<string>();
        for (int i = sceneList.Length - 1; i >= 0; i--)
        {
            JustScene scene = sceneList[i];
            reversedList.Add(scene.ToString(depth + 1,returnableScriptIndexList, beforeSelectedScriptIndex));
            beforeSelectedScriptIndex = scene.interruptIndex;
        }

        reversedList.Reverse();

        foreach (string item in reversedList)
        {
            sb.Append(item);
            sb.AppendLine();
        }

        // The '지연' block appears only when a timeout script exists.
        if (timeOutScriptIndex != -1)
        {
            sb.Append(depthTab1);
            sb.Append("지연");
            sb.AppendLine();
            sb.Append(depthTab1 + "{");
            sb.AppendLine();
            sb.Append(LeScriptContainer.Instance[timeOutScriptIndex].ToString(depth + 2));
            sb.AppendLine();
            sb.Append(depthTab1 + "}");
            sb.AppendLine();
        }

        sb.Append(depthTab + "}");
        sb.AppendLine();
        return sb.ToString();
    }

    /// <summary>
    /// Registers this action's maker in makerDict under the action name.
    /// </summary>
    public static void AddMaker()
    {
        makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionInterrupt action = new LeActionInterrupt();
            action.timeOutScriptIndex = reader.ReadInt32();

            int sceneCount = reader.ReadInt32();
            action.sceneList = new JustScene[sceneCount];
            for (int i = 0; i < sceneCount; i++)
            {
                action.sceneList[i] = new JustScene(reader);
            }

            int returnableLength = reader.ReadInt32();
            action.returnableScriptIndexList = new int[returnableLength];
            for (int i = 0; i < returnableLength; i++)
            {
                action.returnableScriptIndexList[i] = reader.ReadInt32();
            }
            return action;
        }

        /// <summary>
        /// Walks the inner entries in order. '고' and '백' create a script holding an insert action,
        /// whose target is set through the delegate once the following '내용' is read. '내용' closes a
        /// scene and buffers it. '난입' adds its script, gives its index to every buffered scene, and
        /// moves those scenes into sceneList. '지연' sets the timeout script.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct,
            LeScriptCompressor indexer, bool needRaw)
        {
            LeActionInterrupt action = new LeActionInterrupt();
            List<JustScene> sceneList = new List<JustScene>();
            List<JustScene> beforInterruptSceneList = new List<JustScene>();
            List<int> returnableList = new List<int>();

            // A value of -1 means no '백' script is waiting for the next content;
            // currentFromNextIndex does the same for '고'.
            int currentFromPrevIndex = -1;

            LeActionInsert.SetScriptIndex fromNextDelegate = null;

            int currentFromNextIndex = -1;
            LeActionInsert.SetScriptIndex fromPrevDelegate = null;

            foreach (ArgumentStruct item in actionStruct.innerArgList)
            {
                if (item.tokens != null && item.tokens.Count > 0)
                {
                    string currentToken = item.tokens[0];
                    if (currentToken.Equals("난입"))
                    {
                        int currentInterruptScriptIndex = indexer.AddInnerScript(item.actionList, needRaw);
                        //1인자가 "예"일때 난입 스크립트가 돌아갈 수 있는가
                        if (item.Count > 1)
                        {
                            string nextInterruptToken = item.tokens[1];
                            LeBool arg = LeActionUtility.ParseBoolString(nextInterruptToken);
                            switch (arg)
                            {
                                case LeBool.True:
                                    returnableList.Add(currentInterruptScriptIndex);
                                    break;
                                case LeBool.False:
                                    break;
                                case LeBool.Other:
                                    break;
                                default:
                                    break;
                            }
                        }

                        // Only scenes followed by a '난입' entry reach sceneList.
                        foreach (JustScene scene in beforInterruptSceneList)
                        {
                            scene.interruptIndex = currentInterruptScriptIndex;
                        }
                        sceneList.AddRange(beforInterruptSceneList);
                        beforInterruptSceneList.Clear();
                    }
                    else if (currentToken.Equals("지연"))
                    {
                        action.timeOutScriptIndex = indexer.AddInnerScript(item.actionList, needRaw);
                    }
                    else if (currentToken.Equals("고"))
                    {
                        LeActionInsert insertAction = LeActionInsert.GetDirect(out fromNextDelegate);
                        currentFromNextIndex = indexer.AddInnerScript(item.actionList,needRaw,insertAction);
                    }
                    else if (currentToken.Equals("백"))
                    {
                        LeActionInsert insertAction = LeActionInsert.GetDirect(out fromPrevDelegate);
                        currentFromPrevIndex = indexer.AddInnerScript(item.actionList, needRaw, insertAction);
                    }
                    else if (currentToken.Equals("내용"))
                    {
                        int current = indexer.AddInnerScript(item.actionList, needRaw);
                        // A pending '백' script gets the content index as its target. With no '백'
                        // entry, entering from back runs the content directly.
                        if (currentFromPrevIndex != -1)
                        {
                            fromPrevDelegate(current);
                            fromPrevDelegate = null;
                        }
                        else
                        {
                            currentFromPrevIndex = current;
                        }

                        if (currentFromNextIndex != -1)
                        {
                            fromNextDelegate(current);
                            fromNextDelegate = null;
                        }
                        else
                        {
                            currentFromNextIndex = current;
                        }

                        JustScene scene = new JustScene(currentFromNextIndex, currentFromPrevIndex, current);
                        beforInterruptSceneList.Add(scene);

                        // Reset so that the next scene starts with no pending '고' or '백'.
                        currentFromPrevIndex = -1;
                        currentFromNextIndex = -1;
                    }
                }
            }

            action.sceneList = sceneList.ToArray();
            action.returnableScriptIndexList = returnableList.ToArray();
            return action;
        }
    }

}
