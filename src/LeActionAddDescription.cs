/*
 * Command that stores a named description text once. The raw parser takes the name from the first
 * command argument and joins every remaining body argument into the text; OnAction registers it
 * with LeDescriptionSaveHelper under that name only when nothing is stored there yet, and finishes
 * at once. Save and the file maker keep the order name, then text.
 */
using System;
using System.IO;
using System.Text;

public class LeActionAddDescription : LeAction
{
    public LeActionAddDescription() { }
    static string actionName = "설명";
    protected override String ActionName
    {
        get
        {
            return actionName;
        }
    }


    public String Description
    {
        get{ return this.desc; }
    }
    public String DescriptionName
    {
        get{ return this.descName; }
    }
	private string desc;
    private string descName;

    protected override void _OnEntry(){}
    
    // OnAction은 Runtime 시 엔진이 Action을 수행할 때 호출
    public override ActionState OnAction()
    {
        //descName 키에 검색되는 Description이 없다면 새로 설정
        var desc = LeDescriptionSaveHelper.Instance.GetDescription(descName);
        // An existing description under the same name is kept, so running this action again, or
        // another action with the same name, does not overwrite it.
        if (desc == null)
        {
            desc = new LeDescription(this.desc);
            LeDescriptionSaveHelper.Instance.SetDescription(descName, desc);
        }
        // Finishes in the same step; nothing is waited on.
        return ActionState.End;
    }

    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(descName);
        writer.Write(desc);
    }

    public override string ToString(int depth)
    {
        string tab1 = GetDepthTab(depth);
        string tab2 = GetDepthTab(depth + 1);

        var stb = new StringBuilder();

        stb.Append(tab1);
        stb.Append('/');
        stb.Append(actionName);
        stb.Append(' ');
        stb.Append(descName);
        stb.AppendLine();

        stb.Append(tab1 + '{');
        stb.AppendLine();
        // The whole stored text goes in as one body entry; the line breaks added when it was
        // joined appear in the output as they are.
        stb.AppendLine(tab2 + desc);
        stb.Append(tab2);
        stb.Append("액션번호 ");
        stb.Append(actionCode);
        stb.AppendLine();
        if(IsDeletedAction)
        {
            stb.Append(tab2);
            stb.Append("액션삭제 ");
            stb.Append(JumpActionCode);
            if(JumpScriptCode != -1)
            {
                stb.Append(' ');
                stb.Append(JumpScriptCode);
            }
            stb.AppendLine();
            if(RecoverScriptCode != -1)
            {
                stb.Append(tab2 + '{');
                stb.AppendLine();
                stb.Append(LeScriptContainer.Instance[RecoverScriptCode].ToString(depth+2));
                stb.AppendLine();
                stb.Append(tab2 + '}');
                stb.AppendLine();
            }
        }
        stb.Append(tab1 + '}');
        stb.AppendLine();

        //     /<동작>  <명령인자>
        //     {
        //        <본문인자 1>
        //        <본문인자 2>
        //        <본문인자 3>
        //        <액션번호 10>
        //        <액션삭제 jumpActionCode#10 jumpScriptCode#20>
        //         {
        //              <삭제 복구시 실행될 명령 #1>
        //              <삭제 복구시 실행 될 명령 #2>
        //              <삭제 복구시 실행 될 명령 #3>
        //         }
        //     }
        return stb.ToString();
    }

    public static void AddMaker()
    {
        // Registers under the command name, so this must run only once, through
        // MakerDictionaryInit.
        LeAction.makerDict.Add(LeActionAddDescription.actionName, new ActionMaker());
    }

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            LeActionAddDescription result = new LeActionAddDescription();
            // Read order must match _Save: name before text.
            result.descName = reader.ReadString();
            result.desc = reader.ReadString();
            return result;
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionAddDescription result = new LeActionAddDescription();
 			// outerArgList is indexed without a check, so a command with no argument makes the
 			// List indexer throw ArgumentOutOfRangeException.
 			result.descName = actionStruct.outerArgList[0];

            StringBuilder stb = new StringBuilder();
            foreach (ArgumentStruct argStruct in actionStruct.innerArgList)
            {
                // On the raw path the action number and deletion arguments have already been
                // removed by MakeFromRawFile, so only description lines are joined, each followed
                // by a line break.
                stb.AppendLine(argStruct.fullArgument.ToString());
            }
            result.desc = stb.ToString();

            return result;
        }
    }
}
