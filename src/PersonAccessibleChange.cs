/*
 * Person change with index 2 that carries one visibility value and applies it under the rule in
 * OnChange's summary; its payload is that single LeValue.
 */
using System.Text;
using System.IO;

public class PersonAccessibleChange : PersonChange
{
	public const int INDEX = 2;

	private LeValue accessible;
	
	public PersonAccessibleChange(BinaryReader reader)
	{
		Load(reader);
	}
	
	public PersonAccessibleChange(LeValue accessible)
	{
		this.accessible = accessible;
	}
	
	public int Visibility
	{
		get
		{
			// Reads the stored value as an int on each access, for comparison with the
			// LeVisibility constants.
			return accessible.Int;
		}
	}
	public override int Index
	{
		get
		{
			return INDEX;
		}
	}

	/// <summary>
	/// A person whose visibility is NONE takes any new value. Otherwise only NONE or MEMORIZED
	/// replaces the current value. Returns whether anything changed.
	/// </summary>
	public override bool OnChange(LePersonInfomation personInfomation)
	{
		// Example: a VISIBLE person given INVISIBLE stays VISIBLE and false is returned; given
		// MEMORIZED it becomes MEMORIZED and true is returned.
		if (personInfomation.Visibility != Visibility) {
			if (personInfomation.Visibility == LeVisibility.NONE) {
				personInfomation.Visibility = Visibility;
				return true;
			} else if (Visibility == LeVisibility.NONE || Visibility == LeVisibility.MEMORIZED) {
				personInfomation.Visibility = Visibility;
				return true;
			}
		}
		
		return false;
	}

	protected override void _Save(BinaryWriter writer)
	{
		accessible.Save(writer);
	}

	public override void Load(BinaryReader reader)
	{
		accessible = new LeValue(reader);
	}
	
	public override string ToString(int depth)
	{
		StringBuilder builder = new StringBuilder();
		// Text form is a label followed by the raw value.
		builder.Append("해금 ").Append(accessible.RawString);
		return builder.ToString();
	}
}
