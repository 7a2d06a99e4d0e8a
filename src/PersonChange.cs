/*
 * Base class for serialized edits to a person record. Save writes the subclass's Index and then
 * its payload. CreateChage reads that index back and constructs the matching subclass, whose
 * reading constructor consumes the payload, so each subclass's Index must equal the value tested
 * here. An unmatched index throws LeParseError.
 */
using System.Text;
using System.IO;

public abstract class PersonChange
{
	public abstract bool OnChange(LePersonInfomation personInfomation);
	
	public void Save(BinaryWriter writer)
	{
		// Index goes first so CreateChage can pick the type before any payload is read.
		writer.Write(Index);
		_Save(writer);
	}
	protected abstract void _Save(BinaryWriter writer);
	public abstract void Load(BinaryReader reader);
	
	public static PersonChange CreateChage(BinaryReader reader)
	{
		// Example: a stream starting with 5 yields a PersonBoundChange, which then reads four
		// values.
		int index = reader.ReadInt32();
		
		PersonChange change = null;
		if (index == PersonImageChange.INDEX) {
			change = new PersonImageChange(reader);
		} else if (index == PersonAccessibleChange.INDEX) {
			change = new PersonAccessibleChange(reader);
		} else if (index == PersonNameChange.INDEX) {
			change = new PersonNameChange(reader);
		} else if (index == PersonBoundChange.INDEX) {
			change = new PersonBoundChange(reader);
		} else if (index == PersonAddDescChange.INDEX) {
			change = new PersonAddDescChange(reader);
		} else if (index == PersonRemoveDescChange.INDEX) {
			change = new PersonRemoveDescChange(reader);
		} else if (index == PersonClearSetDescChange.INDEX) {
			change = new PersonClearSetDescChange(reader);
		} else if (index == 9) {
			change = new PersonTargetChange(reader);
		} else if (index == PersonAddTestifyChange.INDEX) {
			change = new PersonAddTestifyChange(reader);
		} else if (index == 11) {
			change = new PersonRemoveTestifyChange(reader);
		} else if (index == PersonClearSetTestifyChange.INDEX) {
			change = new PersonClearSetTestifyChange(reader);
		} else if (index == 13) {
			change = new PersonSummaryDescChange(reader);
		}
		
		if (change == null) {
			throw new LeParseError("어딘가 꼬였습니다.");
		}
		return change;
	}
	
	public abstract int Index
	{
		get;
	}
	
	public abstract string ToString(int depth);
	
	/// <summary>
	/// Returns depth tab characters: depth 3 gives three tabs, and zero or a negative depth gives
	/// an empty string.
	/// </summary>
	protected string GetDepthTab(int depth)
	{
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < depth; i++) {
			builder.Append('\t');
		}
		return builder.ToString();
	}
}
