/*
 * Person change with index 7 that removes one description name and reports RemoveDescription's
 * result. Unlike the add change, it does not touch visibility.
 */
using System.Text;
using System.IO;

public class PersonRemoveDescChange : PersonChange
{
	public const int INDEX = 7;

	private LeValue descName;
	
	public PersonRemoveDescChange(BinaryReader reader)
	{
		Load(reader);
	}
	
	public PersonRemoveDescChange(LeValue descName)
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
		if (personInfomation.RemoveDescription(descName.String) == true) {
			return true;
		}
		return false;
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
		// The minus prefix pairs with the plus used by PersonAddDescChange.
		builder.Append("- ").Append(descName.RawString);
		return builder.ToString();
	}
}
