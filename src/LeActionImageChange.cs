/*
 * Builds and runs a script action that edits a drawable already registered by name. At run time it
 * looks the drawable up and applies an ordered list of change objects to it, then raises a
 * draw-change event. The nested maker builds the action in one of two ways. From compiled binary
 * data it reads a name and a counted list of changes. From parsed script structures it turns the
 * outer arguments and each tagged inner argument into one change. _Save and MakeFromFile write and
 * read the same layout, so they must change together, and ToString renders the action back as
 * indented script text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;


/// <summary>
/// Instances are built only through the nested maker, which fills the private fields directly.
/// </summary>
public class LeActionImageChange: LeAction
{
    /// <summary>
    /// Name of the drawable to edit. OnAction reads its String form, while ToString and
    /// GetSavedName use RawString. Raw parsing throws LeParseError if it is still unset at the end.
    /// </summary>
    LeValue savedName;
    /// <summary>
    /// Applied in list order on every run. Raw parsing appends changes in script order: the outer
    /// image change comes first and the collected target change comes last.
    /// </summary>
    List<DrawableChange> changeList = new List<DrawableChange>();

    public LeActionImageChange() : base() { }

    /// <summary>
    /// Serves both as the key in makerDict and as the command word ToString writes, so both follow
    /// any change to it.
    /// </summary>
    static string actionName = "교체";
    protected override string ActionName
    {
        get { return actionName; }
    }

    /// <summary>
    /// Returns the unresolved raw text of the name, the same text ToString writes.
    /// </summary>
    public string GetSavedName
    {
        get { return this.savedName.RawString; }
    }

    /// <summary>
    /// Applies every change in one step. If no drawable matches the name, nothing is changed and
    /// only a log line is written. Either way the action reports WaitEnd, so a missing target does
    /// not hold the script.
    /// </summary>
    public override ActionState OnAction()
    {
        string name = this.savedName.String;
        LeDrawable drawableClone = LeSaveManager.Instance.DrawableSaveHelper.TryGetLeDrawable(name);

        if (drawableClone != null)
        {
            foreach(DrawableChange change in changeList)
            {
                // All changes act on the same drawable instance, in list order.
                change.OnChange(drawableClone);
            }
            // Raised once after all changes rather than per change, and only when the drawable was
            // found.
            LEngine.Instance.HANDLER.OnDrawChangeEvent(name);
        }
        else
            Debug.Log("해당되는 오브젝트가 없습니다. 입력된 오브젝트 이름 : " + this.savedName.String);

        return ActionState.WaitEnd;
    }

    /// <summary>
    /// The layout is the name, an Int32 count, then each change's own data; MakeFromFile reads
    /// exactly this sequence.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        this.savedName.Save(writer);
        int count = this.changeList.Count;
        writer.Write(count);
        foreach(DrawableChange change in changeList)
        {
            change.Save(writer);
        }
    }

    /// <summary>
    /// Produces script text: a '/' header with the action name and raw name, then a brace block.
    /// The block holds the action code, optional deletion info and one line per change, with each
    /// level indented by GetDepthTab.
    /// </summary>
    public override string ToString(int depth)
    {
        string tabStr = GetDepthTab(depth);
        string innerTabStr = GetDepthTab(depth + 1);

        StringBuilder builder = new StringBuilder();
        builder.Append(tabStr);
        builder.Append('/');
        builder.Append(LeActionImageChange.actionName);
        builder.Append(' ');
        builder.Append(this.savedName.RawString);
        builder.AppendLine();
        builder.Append(tabStr + "{");
        builder.AppendLine();
        builder.Append(innerTabStr);
        builder.Append("액션번호 ");
        builder.Append(this.actionCode);
        builder.AppendLine();
        // Deletion data is written only for deleted actions. The jump script code and the recovery
        // block are each left out when they hold -1.
        if (IsDeletedAction)
        {
            builder.Append(innerTabStr);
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
                builder.Append(innerTabStr + "{");
                builder.AppendLine();
                // The recovery script is fetched from the script container and rendered two levels
                // deeper, so it nests inside the inner braces.
                builder.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                builder.AppendLine();
                builder.Append(innerTabStr + "}");
                builder.AppendLine();
            }
        }
        foreach(DrawableChange change in changeList)
        {
            builder.Append(innerTabStr);
            // Each change is rendered at depth + 2, after a prefix of the depth + 1 tab.
            builder.Append(change.ToString(depth + 2));
            builder.AppendLine();
        }

        builder.Append(tabStr + "}");
        builder.AppendLine();
        return builder.ToString();
    }

    /// <summary>
    /// Adds this kind's maker to makerDict under the action name, which is how the word maps to
    /// this maker.
    /// </summary>
    public static void AddMaker()
    {
        LeAction.makerDict.Add(
            LeActionImageChange.actionName,
            new ActionMaker()
        );
    }

    class ActionMaker: LeAction.LeActionMaker
    {
        public ActionMaker(): base() {}

        /// <summary>
        /// Mirrors _Save: it reads a LeValue name, an Int32 count, then that many changes from
        /// DrawableChange.CreateChage. A count of 0 gives an empty list, so running the action then
        /// only raises the event.
        /// </summary>
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionImageChange newAction = new LeActionImageChange();
            newAction.savedName = new LeValue(reader);

            int listCount = reader.ReadInt32();
            for (int i = 0; i < listCount; i++)
            {
                DrawableChange change = DrawableChange.CreateChage(reader);
                newAction.changeList.Add(change);
            }

            return newAction;
        }

        /// <summary>
        /// Outer arguments are positional: name, image key, user image value, user image key. Each
        /// inner argument is dispatched on its first token, and tags the switch does not list are
        /// ignored. Target entries are gathered apart from the other changes and become a single
        /// change at the end.
        /// </summary>
        protected override LeAction _MakeFromRawFile(
            ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw
        ){
            LeActionImageChange newAction = new LeActionImageChange();
            List<LeDrawable.ImageInfo> imageInfoList = new List<LeDrawable.ImageInfo>();
            // With no outer arguments, the name must come from an "이름" inner argument.
            if (actionStruct.outerArgList.Count > 0)
            {
                newAction.savedName = new LeValue(actionStruct.outerArgList[0]);
                // Example: outer args ["bg", "k"] set the name to "bg" and add one
                // DrawableImageChange with image key "k" and user image value and key built from
                // null. With only ["bg"], no image change is added.
                if (actionStruct.outerArgList.Count > 1)
                {
                    LeValue imageKey = new LeValue(actionStruct.outerArgList[1]);
                    string userImageValueStr = null;
                    string userImageKeyStr = null;
                    if (actionStruct.outerArgList.Count > 2)
                        userImageValueStr = actionStruct.outerArgList[2];
                    if (actionStruct.outerArgList.Count > 3)
                        userImageKeyStr = actionStruct.outerArgList[3];
                    LeValue userImageValue = new LeValue(userImageValueStr);
                    LeValue userImageKey = new LeValue(userImageKeyStr);
                    DrawableImageChange imageChage = new DrawableImageChange(imageKey, userImageValue, userImageKey);
                    newAction.changeList.Add(imageChage);
                }
            }

            // Inner arguments whose token list is null or empty are skipped without error.
            foreach (ArgumentStruct argStruct in actionStruct.innerArgList)
            {
                if (argStruct.tokens != null && argStruct.tokens.Count > 0)
                {
                    string tag = argStruct.tokens[0];
                    switch (tag)
                    {
                        // Same fields as the outer image change but without the name. The tokens
                        // after the tag are image key, user image value and user image key, each
                        // null when absent. Several such entries add several image changes.
                        case "교체":
                            {
                                string imageKeyStr = null;
                                string userImageValueStr = null;
                                string userImageKeyStr = null;
                                if (argStruct.tokens.Count > 1)
                                    imageKeyStr = argStruct.tokens[1];
                                else
                                    imageKeyStr = null;
                                if (argStruct.tokens.Count > 2)
                                    userImageValueStr = argStruct.tokens[2];
                                else
                                    userImageValueStr = null;
                                if (argStruct.tokens.Count > 3)
                                    userImageKeyStr = argStruct.tokens[3];
                                else
                                    userImageKeyStr = null;
                                LeValue imageKey = new LeValue(imageKeyStr);
                                LeValue userImageValue = new LeValue(userImageValueStr);
                                LeValue userImageKey = new LeValue(userImageKeyStr);
                                DrawableImageChange imageChage = new DrawableImageChange(imageKey, userImageValue, userImageKey);
                                newAction.changeList.Add(imageChage);
                            }
                            break;

                        // Collects entries into imageInfoList, not changeList. If a nested action
                        // is the array marker, each of its inner arguments becomes one entry;
                        // otherwise this argument's own tokens describe a single entry.
                        case "대상":
                            {
                                bool isArray = false;
                                foreach (ActionStruct innerAction in argStruct.actionList)
                                {
                                    Debug.Log("innerAction.name : " + innerAction.name);
                                    // Only the first array marker is used; the break ends the scan
                                    // of the remaining nested actions.
                                    if (innerAction.name.Equals(LeScriptCompiler.KEY_ARRAY_ARG))
                                    {
                                        isArray = true;
                                        foreach (ArgumentStruct arrayArgStruct in innerAction.innerArgList)
                                        {
                                            // The array form has no tag token, so the
                                            // distinguisher and name sit at indexes 0 and 1. The
                                            // optional value, user image value and user image key
                                            // sit at 2 to 4. Example: tokens ["a","b","c"] give
                                            // value "c" and null user fields.
                                            LeValue objectDistinguish = new LeValue(arrayArgStruct.tokens[0]);
                                            LeValue objectName = new LeValue(arrayArgStruct.tokens[1]);
                                            string valueStr = null;
                                            string userImageValueStr = null;
                                            string userImageKeyStr = null;
                                            if (arrayArgStruct.tokens.Count >= 3)
                                                valueStr = arrayArgStruct.tokens[2];
                                            else
                                                valueStr = null;
                                            if (arrayArgStruct.tokens.Count >= 4)
                                                userImageValueStr = arrayArgStruct.tokens[3];
                                            else
                                                userImageValueStr = null;
                                            if (arrayArgStruct.tokens.Count >= 5)
                                                userImageKeyStr = arrayArgStruct.tokens[4];
                                            else
                                                userImageKeyStr = null;
                                            LeValue value = new LeValue(valueStr);
                                            LeValue userImageValue = new LeValue(userImageValueStr);
                                            LeValue userImageKey = new LeValue(userImageKeyStr);
                                            LeObjectKey targetObjKey = new LeObjectKey(objectDistinguish, objectName);
                                            LeDrawable.ImageInfo change = new LeDrawable.ImageInfo(targetObjKey, value, userImageValue, userImageKey);
                                            imageInfoList.Add(change);
                                        }
                                        break;
                                    }
                                }
                                // In the single form tokens[0] is the tag, so every field shifts
                                // up by one: distinguisher at 1, name at 2, optional fields at 3
                                // to 5. At least three tokens are required for the index reads.
                                if (!isArray)
                                {
                                    LeValue objectDistinguish = new LeValue(argStruct.tokens[1]);
                                    LeValue objectName = new LeValue(argStruct.tokens[2]);
                                    string valueStr = null;
                                    string userImageValueStr = null;
                                    string userImageKeyStr = null;
                                    if (argStruct.tokens.Count >= 4)
                                        valueStr = argStruct.tokens[3];
                                    else
                                        valueStr = null;
                                    if (argStruct.tokens.Count >= 5)
                                        userImageValueStr = argStruct.tokens[4];
                                    else
                                        userImageValueStr = null;
                                    if (argStruct.tokens.Count >= 6)
                                        userImageKeyStr = argStruct.tokens[5];
                                    else
                                        userImageKeyStr = null;
                                    LeValue value = new LeValue(valueStr);
                                    LeValue userImageValue = new LeValue(userImageValueStr);
                                    LeValue userImageKey = new LeValue(userImageKeyStr);
                                    LeObjectKey targetObjKey = new LeObjectKey(objectDistinguish, objectName);
                                    LeDrawable.ImageInfo change = new LeDrawable.ImageInfo(targetObjKey, value, userImageValue, userImageKey);
                                    imageInfoList.Add(change);
                                }
                            }
                            break;

                        // Sets or replaces the name, including one given as an outer argument; the
                        // last "이름" entry wins. A second token is required.
                        case "이름":
                            {
                                newAction.savedName = new LeValue(argStruct.tokens[1]);
                            }
                            break;

                        // This tag and those below read fixed token positions after the tag and
                        // need every one present. "레이어" takes a layer id, then a depth.
                        case "레이어":
                            {
                                LeValue layerID = new LeValue(argStruct.tokens[1]);
                                LeValue objectDepth = new LeValue(argStruct.tokens[2]);
                                DrawableLayerChange change = new DrawableLayerChange(layerID, objectDepth);
                                newAction.changeList.Add(change);
                            }
                            break;

                        // "위치" and "스케일" both take x, then y.
                        case "위치":
                            {
                                LeValue x = new LeValue(argStruct.tokens[1]);
                                LeValue y = new LeValue(argStruct.tokens[2]);
                                DrawablePositionChange change = new DrawablePositionChange(x, y);
                                newAction.changeList.Add(change);
                            }
                            break;

                        case "스케일":
                            {
                                LeValue x = new LeValue(argStruct.tokens[1]);
                                LeValue y = new LeValue(argStruct.tokens[2]);
                                DrawableScaleChange change = new DrawableScaleChange(x, y);
                                newAction.changeList.Add(change);
                            }
                            break;

                        // Takes one value token, as do the fade-in, fade-out, frame-speed and
                        // repeat tags below.
                        case "회전":
                            {
                                LeValue value = new LeValue(argStruct.tokens[1]);
                                DrawableRotationChange change = new DrawableRotationChange(value);
                                newAction.changeList.Add(change);
                            }
                            break;

                        case "페이드인":
                            {
                                LeValue frame = new LeValue(argStruct.tokens[1]);
                                DrawableFadeInChange change = new DrawableFadeInChange(frame);
                                newAction.changeList.Add(change);
                            }
                            break;

                        case "페이드아웃":
                            {
                                LeValue frame = new LeValue(argStruct.tokens[1]);
                                DrawableFadeOutChange change = new DrawableFadeOutChange(frame);
                                newAction.changeList.Add(change);
                            }
                            break;

                        case "색상":
                            {
                                // Needs four tokens after the tag: r, g, b and a.
                                LeValue r = new LeValue(argStruct.tokens[1]);
                                LeValue g = new LeValue(argStruct.tokens[2]);
                                LeValue b = new LeValue(argStruct.tokens[3]);
                                LeValue a = new LeValue(argStruct.tokens[4]);
                                DrawableColorChange change = new DrawableColorChange(r, g, b, a);
                                newAction.changeList.Add(change);
                            }
                            break;

                        // Compiles the nested action list into its own script through the indexer
                        // and stores the returned index, passing needRaw through. An empty list
                        // stores -1 and registers no script.
                        case "클릭":
                            {
                                int changeScriptIndex;
                                if (argStruct.actionList.Count == 0)
                                    changeScriptIndex = -1;
                                else
                                    changeScriptIndex = indexer.AddInnerScript(argStruct.actionList, needRaw);
                                DrawableClickScriptChange change = new DrawableClickScriptChange(changeScriptIndex);
                                newAction.changeList.Add(change);
                            }
                            break;

                        case "프레임속도":
                            {
                                LeValue value = new LeValue(argStruct.tokens[1]);
                                DrawableFrameDelayChange change = new DrawableFrameDelayChange(value);
                                newAction.changeList.Add(change);
                            }
                            break;

                        case "반복":
                            {
                                LeValue value = new LeValue(argStruct.tokens[1]);
                                DrawableRepeatChange change = new DrawableRepeatChange(value);
                                newAction.changeList.Add(change);
                            }
                            break;

                        // The only single-value tag that tolerates a missing token; the name is
                        // then built from null.
                        case "포인트이름":
                            {
                                string nameStr = null;
                                if (argStruct.tokens.Count > 1)
                                    nameStr = argStruct.tokens[1];
                                DrawablePointNameChange change = new DrawablePointNameChange(new LeValue(nameStr));
                                newAction.changeList.Add(change);
                            }
                            break;
                    }
                }
            }

            // Checked after all arguments, so an "이름" entry anywhere can supply the name. The
            // error text includes the parsed structure rendered at depth 0.
            if (newAction.savedName == null)
            {
                throw new LeParseError("이름이 정해지지 않았습니다.\n"
                    + actionStruct.ToString(0));
            }

            // Added only when entries exist, and after every other change, so the target change
            // runs last when the action runs.
            if (imageInfoList.Count > 0)
            {
                DrawableTargetChange targetChange =  new DrawableTargetChange(imageInfoList.ToArray());
                newAction.changeList.Add(targetChange);
            }

            return newAction;
        }
    }
}
