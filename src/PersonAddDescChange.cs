/*
 * Person change with index 6 that adds one description name. When the name is added, the person
 * becomes VISIBLE unless the person is GONE.
 */
using System.Text;
using System.IO;

public class PersonAddDescChange : PersonChange
{
	public const int INDEX = 6;

	private LeValue descName;
	
	public PersonAddDescChange(BinaryReader reader)
	{
		Load(reader);
	}
	
	public PersonAddDescChange(LeValue descName)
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
	
	public string DescriptionName
	{
		get
		{
			return descName.String;
		}
	}

	public override bool OnChange(LePersonInfomation personInfomation)
	{
		// When AddDescription returns false, visibility is left alone and false is returned.
		if (personInfomation.AddDescription(descName.String) == true) {
			// GONE stays GONE; INVISIBLE and MEMORIZED both become VISIBLE.
			if (personInfomation.Visibility != LeVisibility.GONE) {
				personInfomation.Visibility = LeVisibility.VISIBLE;
			}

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
		builder.Append("+ ").Append(descName.RawString);
		return builder.ToString();
	}
}
