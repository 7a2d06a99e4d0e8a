/*
 * Holds a text message. When run, it logs the message, passes it to the engine handler's
 * SendMessage and returns End. The maker builds the message from a binary reader as one string, or
 * from raw script by joining each inner argument's full text with a line break after each.
 * ToString prints the message back as indented body lines, one per message line.
 */
using LitJson;
using System.IO;
using UnityEngine;

public class LeActionSendMessage : LeAction
{
	/// <summary>
	/// Set only by the nested maker. A newly constructed action has no message until one of the
	/// maker paths fills it.
	/// </summary>
	private string message;
	
	public LeActionSendMessage()
	{
	}
	
	static private string actionName = "메세지보내기";
	protected override string ActionName => actionName;
	
	public override ActionState OnAction()
	{
		Debug.Log("================================ message : " + message);
		LEngine.Instance.HANDLER.SendMessage(message);
		return ActionState.End;
	}
	
	protected override void _Save(BinaryWriter writer)
	{
		// Written as one length-prefixed string, which MakeFromFile reads back with ReadString.
		writer.Write(message);
	}
	
	public override string ToString(int depth)
	{
		string depthTab = GetDepthTab(depth);
		string depthInnerTab = GetDepthTab(depth + 1);
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(depthTab);
		sb.Append('/');
		sb.Append(actionName);
		sb.AppendLine();
		sb.Append(depthTab + "{");
		sb.AppendLine();
		// The base-class body text comes before the message lines.
		sb.Append(GenericBodyString(depth));
		// The message is written as the body lines the maker reads it from, one a line.
		foreach (string line in message.TrimEnd('\n').Split('\n'))
		{
			sb.Append(depthInnerTab);
			sb.Append(line);
			sb.AppendLine();
		}
		sb.Append(depthTab + "}");
		sb.AppendLine();
		
		return sb.ToString();
	}
	
	
	// --------------------
	//		Maker Setting
	//---------------------
	public static void AddMaker()
	{
		// Registers the maker under the action name, so script text using this name is built by
		// ActionMaker.
		makerDict.Add(actionName, new ActionMaker());
	}	
	
	class ActionMaker : LeActionMaker
	{
		public override LeAction MakeFromFile(BinaryReader reader)
		{
			LeActionSendMessage action = new LeActionSendMessage();
			action.message = reader.ReadString();
			return action;
		}
	
		protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
		{
			LeActionSendMessage action = new LeActionSendMessage();
		
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (ArgumentStruct innerArg in actionStruct.innerArgList)
			{
				string raw = innerArg.fullArgument.ToString();
				sb.AppendLine(raw);
			}
			
			// Every argument is followed by Environment.NewLine. With a "\n" newline, the
			// arguments "a" and "b" give "a\nb\n", which ToString trims and splits back into two
			// lines.
			action.message = sb.ToString();
			
			return action;
		}
	}	
}
