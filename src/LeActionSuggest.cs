/*
 * Action that asks the player to present something in answer to a question and runs the inner
 * script that matches the answer. On entry it hands the Suggest callback to the handler and waits.
 * When the callback fires, it picks a script by matching tag and name, falling back to the skip
 * script and then the etc script, and OnAction steps that script until it ends. A script listed as
 * returnable sends control back to the question instead of finishing the action. Progress is saved
 * apart from the static definition, and on load a still-open question is raised again through the
 * scene save helper.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class LeActionSuggest : LeAction {

    private static string actionName = "제시";

    private string suggestQuestion;

    /// <summary>
    /// Checked in order; the first item with a matching entry decides the script, so an earlier
    /// item shadows later ones with the same tag.
    /// </summary>
    private SuggestItem[] suggestList;

    /// <summary>
    /// Script codes after which the question is asked again instead of the action ending.
    /// </summary>
    private int[] returnableScriptIndexList;

    /// <summary>
    /// Passed unchanged to the handler along with the question.
    /// </summary>
    private string[] ignorePersonList;

    /// <summary>
    /// Fallback script code, or -1 when no 기타 line was given; used when nothing in suggestList
    /// matches.
    /// </summary>
    private int etcScriptIndex = -1;

    /// <summary>
    /// Script code used when the callback gets a null tag or name; -1 means none, which is also
    /// what tells the handler skipping is unavailable.
    /// </summary>
    private int skipScriptIndex = -1;

    public delegate void SuggestHandler(string tag, string name);

    /// <summary>
    /// Null while waiting for an answer.
    /// </summary>
    private LeScript selectedScript;

    private bool needReturn;

    protected override string ActionName {
        get { return actionName; }
    }

    /// <summary>
    /// Setting a non-null script calls InitAction, so the script starts from its beginning each
    /// time it is chosen, including after a return.
    /// </summary>
    private LeScript SelectedScript {
        get {
            return selectedScript;
        }
        set {
            selectedScript = value;
            if (selectedScript != null)
                selectedScript.InitAction();
        }
    }

    /// <summary>
    /// Clears any previous choice before asking, so OnAction returns Wait until Suggest fires.
    /// </summary>
    protected override void _OnEntry() {

        SelectedScript = null;
        needReturn = false;
        LEngine.Instance.HANDLER.OnSuggestEvent(new SuggestHandler(Suggest), suggestQuestion, skipScriptIndex != -1, ignorePersonList);
    }

    public override ActionState OnAction() {

        // Steps the chosen script once per call and passes its state through.
        if (SelectedScript != null) {

            var state = SelectedScript.Action();

            if (state == ActionState.End) {

                // A returnable script re-enters: the question is asked again and Wait is returned
                // in place of End, so the action keeps running.
                if (needReturn) {
                    _OnEntry();
                    return ActionState.Wait;
                }

                // Cleared before End is passed on, so a later call without a new answer waits
                // instead of stepping a finished script.
                SelectedScript = null;
            }

            return state;
        }

        return ActionState.Wait;
    }

    /// <summary>
    /// Callback given to the handler. Example: with etc 5 and skip -1, an unmatched tag gives 5,
    /// and a null tag also gives 5 because skip is -1; with etc also -1 it throws.
    /// </summary>
    private void Suggest(string tag, string name) {

        int index = -1;

        // Both tag and name must be non-null for items to be checked; a null in either is treated
        // as a skip.
        if (tag != null && name != null) {

            foreach (SuggestItem item in suggestList) {

                if (item.IsCorrect(tag, name)) {
                    index = item.scriptIndex;
                    break;
                }
            }

        } else if (skipScriptIndex != -1) {

            index = this.skipScriptIndex;
        }

        if (index == -1) {
            index = etcScriptIndex;
        }

        if (index == -1) {
            throw new LeRunTimeError("입력된 제시는 스크립트에 명시되어있지 않습니다. 테그 : " + tag + ", 이름 : " + name);
        }

        // needReturn is recomputed for every answer by looking the chosen code up in
        // returnableScriptIndexList.
        SelectedScript = LeScriptContainer.Instance[index];
        needReturn = false;

        foreach (int i in returnableScriptIndexList) {

            if (index == i) {
                needReturn = true;
                break;
            }
        }
    }

    /// <summary>
    /// Writes the chosen script code, or -1 while waiting, then that script's own state, then the
    /// return flag; LoadState reads them in this order.
    /// </summary>
    public override void SaveState(BinaryWriter writer) {

        if (selectedScript == null) {
            writer.Write(-1);
        } else {
            writer.Write(selectedScript.ScriptCode);
            selectedScript.SaveState(writer);
        }

        writer.Write(needReturn);
    }

    public override void LoadState(BinaryReader reader, int version) {

        int code = reader.ReadInt32();
        Debug.Log("LeActionSuggest LoadState. scriptCode : " + code);

        if (code != -1) {

            // Assigns the field rather than SelectedScript, so InitAction is not run and the state
            // loaded next is kept.
            selectedScript = LeScriptContainer.Instance[code];
            selectedScript.LoadState(reader, version);
        } else {

            // With no chosen script the question was still open, so the handler call is passed to
            // KeepEvent rather than made directly here.
            LeSceneSaveHelper.Instance.KeepEvent(() => {

                LEngine.Instance.HANDLER.OnSuggestEvent(new SuggestHandler(Suggest), suggestQuestion, skipScriptIndex != -1, ignorePersonList);
            });
        }
        needReturn = reader.ReadBoolean();
    }

    public override string ToString(int depth) {

        string tab = GetDepthTab(depth);
        string tab2 = GetDepthTab(depth + 1);

        StringBuilder sb = new StringBuilder();
        sb.Append(tab + '/' + actionName);
        sb.Append(' ');
        sb.Append(suggestQuestion);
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

        // Each item prints its tag and name lines, then its script in braces, then 리턴 if its code
        // is returnable.
        foreach (SuggestItem si in suggestList) {

            bool isReturnScript = false;

            foreach (int returnableIndex in returnableScriptIndexList) {

                if (si.scriptIndex == returnableIndex) {

                    isReturnScript = true;
                    break;
                }
            }

            foreach (Item item in si.itemList) {

                sb.Append(tab2);

                sb.Append(item.tag.RawString);

                if (item.name != null && item.name.RawString != null) {

                    sb.Append(' ');
                    sb.Append(item.name.RawString);
                }
                sb.AppendLine();
            }

            sb.Append(tab2 + "{");
            sb.AppendLine();
            sb.AppendLine(LeScriptContainer.Instance[si.scriptIndex].ToString(depth + 2));
            sb.Append(tab2 + "}");
            sb.AppendLine();

            if (isReturnScript) {

                sb.Append("리턴");
                sb.AppendLine();
                sb.AppendLine();
            }
        }

        if (etcScriptIndex != -1) {

            sb.Append(tab2);
            sb.Append("기타");

            bool isReturnScript = false;

            foreach (int returnableIndex in returnableScriptIndexList) {

                if (etcScriptIndex == returnableIndex) {

                    isReturnScript = true;
                    break;
                }
            }

            // For the etc script the return flag goes on the 기타 line itself, mirroring the second
            // token the parser reads there.
            if (isReturnScript) {
                sb.Append(' ');
                sb.Append("ㅇㅇ");
            }

            sb.AppendLine();
            sb.Append(tab2 + "{");
            sb.AppendLine();
            sb.Append(LeScriptContainer.Instance[etcScriptIndex].ToString(depth + 2));
            sb.AppendLine();
            sb.Append(tab2 + "}");
            sb.AppendLine();
            sb.AppendLine();
        }

        if (skipScriptIndex != -1) {

            sb.Append(tab2);
            sb.Append("스킵");
            sb.AppendLine();
            sb.Append(tab2 + "{");
            sb.AppendLine();
            sb.Append(LeScriptContainer.Instance[skipScriptIndex].ToString(depth + 2));
            sb.AppendLine();
            sb.Append(tab2 + "}");
            sb.AppendLine();
            sb.AppendLine();
        }

        if (ignorePersonList.Length > 0) {

            sb.Append(tab2);
            sb.Append("인물제거");

            foreach (string ignoreName in ignorePersonList) {

                sb.Append(' ');
                sb.Append(ignoreName);
            }
            sb.AppendLine();
        }

        sb.Append(tab + "}");
        sb.AppendLine();

        return sb.ToString();
    }

    /// <summary>
    /// Layout: etc code, skip code, question, count-prefixed items, count-prefixed returnable
    /// codes, count-prefixed ignored names; MakeFromFile reads them in the same order.
    /// </summary>
    protected override void _Save(BinaryWriter writer) {

        writer.Write(etcScriptIndex);
        writer.Write(skipScriptIndex);


        writer.Write(suggestQuestion);

        int size = suggestList.Length;
        writer.Write(size);
        foreach (SuggestItem item in suggestList) {

            item.Save(writer);
        }

        int size1 = returnableScriptIndexList.Length;
        writer.Write(size1);
        foreach (int item in returnableScriptIndexList) {

            writer.Write(item);
        }

        int size2 = ignorePersonList.Length;
        writer.Write(size2);
        foreach (var item in ignorePersonList) {

            writer.Write(item);
        }
    }

    public static void AddMaker() {

        makerDict.Add(actionName, new ActionMaker());
    }

    private class ActionMaker : LeActionMaker {

        public override LeAction MakeFromFile(BinaryReader reader) {

            LeActionSuggest action = new LeActionSuggest();

            action.etcScriptIndex = reader.ReadInt32();
            action.skipScriptIndex = reader.ReadInt32();

            action.suggestQuestion = reader.ReadString();

            int size = reader.ReadInt32();
            action.suggestList = new SuggestItem[size];
            for (int i = 0; i < size; i++) {
                action.suggestList[i] = new SuggestItem(reader);
            }

            int size2 = reader.ReadInt32();
            action.returnableScriptIndexList = new int[size2];
            for (int i = 0; i < size2; i++) {
                action.returnableScriptIndexList[i] = reader.ReadInt32();
            }

            int size3 = reader.ReadInt32();
            action.ignorePersonList = new string[size3];
            for (int i = 0; i < size3; i++) {
                action.ignorePersonList[i] = reader.ReadString();
            }

            return action;
        }
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw) {

            LeActionSuggest action = new LeActionSuggest();

            List<int> returnList = new List<int>();
            List<SuggestItem> itemList = new List<SuggestItem>();
            List<string> ignorePersons = new List<string>();
            int currentScriptIndex = -1;

            SuggestItem newsi = null;

            // The whole outer argument becomes the question, with underscores turned into spaces.
            action.suggestQuestion = actionStruct.fullOuterArgument.ToString().Replace('_', ' ');

            foreach (ArgumentStruct argument in actionStruct.innerArgList) {

                if (argument.tokens != null && argument.tokens.Count > 0) {

                    string keyword = argument.tokens[0];

                    if (keyword.Equals("기타")) {

                        action.etcScriptIndex = indexer.AddInnerScript(argument.actionList, needRaw, new LeAction[0]);

                        // A second token that parses as True marks the etc script returnable;
                        // False or any other result leaves it non-returnable.
                        if (argument.Count > 1) {

                            string returnAvailable = argument.tokens[1];
                            LeBool returnBool = LeActionUtility.ParseBoolString(returnAvailable);

                            switch (returnBool) {
                                case LeBool.True:
                                    returnList.Add(action.etcScriptIndex);
                                    break;
                                case LeBool.False:
                                    break;
                                case LeBool.Other:
                                    break;
                            }
                        }

                    } else if (keyword.Equals("스킵")) {

                        action.skipScriptIndex = indexer.AddInnerScript(argument.actionList, needRaw, new LeAction[0]);
                    } else if (keyword.Equals("리턴")) {

                        // Marks the most recently compiled item script returnable; a 리턴 line
                        // before any item body adds -1, which Suggest can never select.
                        returnList.Add(currentScriptIndex);
                    } else if (keyword.Equals("인물제거")) {

                        for (int i = 1; i < argument.tokens.Count; i++) {

                            ignorePersons.Add(argument.tokens[i]);
                        }
                    } else {

                        // Any other line is a tag entry. Entries without a body collect into one
                        // item, and the next entry with a body closes it, so several tags share
                        // one script. Example: lines A and B x, then C with a body, give one item
                        // with three entries and C's script.
                        LeValue tag = new LeValue(argument.tokens[0]);
                        string name = null;

                        // The name is taken only with exactly two tokens; with one token or three
                        // and more, the entry is built with a null name.
                        if (argument.tokens.Count == 2) {
                            name = argument.tokens[1];
                        }

                        LeValue suggetName = new LeValue(name);
                        Item newItem = new Item(tag, suggetName);

                        if (newsi == null)
                            newsi = new SuggestItem();

                        newsi.AddItem(newItem);

                        if (argument.actionList.Count != 0) {

                            currentScriptIndex = indexer.AddInnerScript(argument.actionList, needRaw, new LeAction[0]);
                            newsi.scriptIndex = currentScriptIndex;

                            itemList.Add(newsi);
                            newsi = null;
                        }
                    }
                }
            }

            // Entries still pending without a body at the end are dropped, because newsi is only
            // added when a body closes it.
            action.ignorePersonList = ignorePersons.ToArray();
            action.suggestList = itemList.ToArray();
            action.returnableScriptIndexList = returnList.ToArray();

            return action;


        }


    }

    private class SuggestItem {

        public List<Item> itemList = new List<Item>();

        public int scriptIndex;

        public SuggestItem() {

        }

        public SuggestItem(BinaryReader reader) {

            int size = reader.ReadInt32();
            for (int i = 0; i < size; i++) {

                Item item = new Item(reader);
                itemList.Add(item);
            }

            scriptIndex = reader.ReadInt32();
        }

        public void AddItem(Item item) {
            itemList.Add(item);
        }

        /// <summary>
        /// True if any entry's tag equals inputTag and its name is null or equal to inputName.
        /// </summary>
        public bool IsCorrect(string inputTag, string inputName) {

            foreach (Item item in itemList) {


                if (item.tag.String == inputTag) {
                    if (item.name.String == null || item.name.String == inputName)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors the reader constructor: entry count, the entries, then the script code.
        /// </summary>
        public void Save(BinaryWriter writer) {
            int size = itemList.Count;
            writer.Write(size);
            foreach (var item in itemList) {

                item.Save(writer);
            }

            writer.Write(scriptIndex);
        }
    }

    private class Item {

        public LeValue tag {
            private set;
            get;
        }

        public LeValue name {
            private set;
            get;
        }

        public Item(LeValue tag, LeValue name) {

            this.tag = tag;
            this.name = name;
        }

        public Item(BinaryReader reader) {

            tag = new LeValue(reader);
            name = new LeValue(reader);
        }

        /// <summary>
        /// Writes the tag, then the name, the order the reader constructor reads them.
        /// </summary>
        public void Save(BinaryWriter writer) {

            tag.Save(writer);
            name.Save(writer);
        }
    }
}
