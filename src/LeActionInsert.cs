/*
 * Embeds another script as one action. Entering it restarts that script, each OnAction runs that
 * script and returns its state, and state save and load are forwarded to it. The target is a
 * script container index, plus an optional source path used for lookup and for writing the action
 * back as text. _Save and MakeFromFile share the layout of index, path flag and path.
 */
using System.IO;
using System.Text;


public class LeActionInsert: LeAction
{
    /// <summary>
    /// Null for actions made through GetDirect or loaded without a path; ToString then returns an
    /// empty string.
    /// </summary>
    string scriptPath;
    /// <summary>
    /// -1 means unresolved. The Script getter then looks the index up by path and caches the
    /// result.
    /// </summary>
    int scriptIndex;
    /// <summary>
    /// Defaults to 1 and changes only through a "버전" inner argument during raw parsing. It is not
    /// part of the binary layout, so actions loaded from file report 1.
    /// </summary>
    int version = 1;

    public LeActionInsert() : base() { }

    static string actionName = "삽입";
    public int Version { get { return this.version; } }
    /// <summary>
    /// Resolves the index lazily. After the first lookup the cached index is reused.
    /// </summary>
    LeScript Script
    {
        get
        {
            if (this.scriptIndex == -1)
            {
                UnityEngine.Debug.Log("scriptIndex -1. path : " + this.scriptPath);
                this.scriptIndex = LeScriptContainer.Instance.GetFileScriptCode(this.scriptPath);
                UnityEngine.Debug.Log("GetFileScriptCode has not");
            }
            return LeScriptContainer.Instance[this.scriptIndex];
        }
    }
    protected override string ActionName
    {
        get { return actionName; }
    }

    /// <summary>
    /// Restarts the inserted script each time this action is entered.
    /// </summary>
    protected override void _OnEntry()
    {
        this.Script.InitAction();
    }

    public override ActionState OnAction()
    {
        // This action finishes only when the inserted script reports that it has finished.
        return this.Script.Action();
    }

    /// <summary>
    /// MakeFromFile reads an Int32 index and a Boolean flag, then the string only when the flag is
    /// true.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(this.scriptIndex);
        bool hasPath = this.scriptPath != null;
        writer.Write(hasPath);
        if (hasPath)
            writer.Write(this.scriptPath);
    }

    /// <summary>
    /// The state belongs to the inserted script, so it is forwarded instead of being saved here.
    /// </summary>
    public override void SaveState(BinaryWriter writer)
    {
        this.Script.SaveState(writer);
    }

    public override void LoadState(BinaryReader reader, int version)
    {
        this.Script.LoadState(reader, version);
    }

    public override string ToString(int depth)
    {
        string tabStr = GetDepthTab(depth);
        string innerTabStr = GetDepthTab(depth + 1);

        StringBuilder builder = new StringBuilder();
        if (this.scriptPath != null)
        {
            builder.Append(tabStr);
            builder.Append('/');
            builder.Append(actionName);
            builder.Append(' ');
            builder.Append(this.scriptPath);
            builder.AppendLine();
            builder.Append(tabStr + "{");
            builder.AppendLine();
            builder.Append(innerTabStr);
            builder.Append("액션번호 ");
            builder.Append(this.actionCode);
            builder.AppendLine();
            if(IsDeletedAction)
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
                    builder.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth + 2));
                    builder.AppendLine();
                    builder.Append(innerTabStr + "}");
                    builder.AppendLine();
                }
            }
            builder.Append(tabStr + "}");
            builder.AppendLine();
        }
        return builder.ToString();
    }

    public static void AddMaker()
    {
        LeAction.makerDict.Add(
            LeActionInsert.actionName,
            new ActionMaker()
        );
    }

    public delegate void SetScriptIndex(int index);

    /// <summary>
    /// Returns a new action together with a setter bound to it, so a caller can assign the script
    /// index once it is known. Until the setter runs the index holds 0, and scriptPath stays null.
    /// </summary>
    public static LeActionInsert GetDirect(out SetScriptIndex setScriptIndex)
    {
        LeActionInsert action = new LeActionInsert();
        setScriptIndex = (index) => action.scriptIndex = index;
        return action;
    }

    class ActionMaker: LeAction.LeActionMaker
    {
        public ActionMaker(): base() {}

        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionInsert newAction = new LeActionInsert();
            newAction.scriptIndex = reader.ReadInt32();
            bool hasPath = reader.ReadBoolean();
            if (hasPath)
                newAction.scriptPath = reader.ReadString();
            return newAction;
        }

        protected override LeAction _MakeFromRawFile(
            ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw
        ){
            LeActionInsert newAction = new LeActionInsert();

            if (actionStruct.outerArgList.Count == 1)
            {
                var path = actionStruct.outerArgList[0];
                newAction.scriptPath = path;
                // The indexer registers the outer script and returns its index, which is stored
                // alongside the path.
                newAction.scriptIndex = indexer.AddOuterScript(path, needRaw);
            }
            else
            {
                throw new LeParseError("필요한 인자 수가 많거나 부족합니다.");
            }

            foreach(ArgumentStruct innerArg in actionStruct.innerArgList)
            {
                if(innerArg.tokens != null && innerArg.tokens.Count > 0)
                {
                    string tag = innerArg.tokens[0];
                    switch (tag)
                    {
                        case "버전":
                            // Requires a second token holding integer text; int.Parse throws on
                            // anything else.
                            newAction.version = int.Parse(innerArg.tokens[1]);
                            break;
                    }
                }
            }

            return newAction;
        }
    }
}
