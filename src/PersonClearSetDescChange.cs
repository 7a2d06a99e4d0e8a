/*
 * Person change with index 8 that replaces every description with the single named one and always
 * reports true.
 */
using System.Text;
using System.IO;

public class PersonClearSetDescChange : PersonChange
{
	public const int INDEX = 8;

	private LeValue descName;
	
	public PersonClearSetDescChange(BinaryReader reader)
	{
		Load(reader);
	}
	
	public PersonClearSetDescChange(LeValue descName)
	{
		this.descName = descName;
	}
	public override int Index
	{
		get
		{
			return INDEX;
		}
	}

	public override bool OnChange(LePersonInfomation personInfomation)
	{
		// Clearing must come first; the reverse order would drop the new name as well.
		personInfomation.ClearDescription();
		personInfomation.AddDescription(descName.String);
		return true;
	}

	protected override void _Save(BinaryWriter writer)
	{
		descName.Save(writer);
	}

	public override void Load(BinaryReader reader)
	{
		descName = new LeValue(reader);
	}

	public override string ToString(int depth)
	{
		StringBuilder builder = new StringBuilder();
		// The prefix combines the remove and add markers used by the other description changes.
		builder.Append("-+ ").Append(descName.RawString);
		return builder.ToString();
	}
}
