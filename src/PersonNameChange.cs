/*
 * Person change with index 3 that hands its name value to SetName and always reports true; the
 * payload is that single value.
 */
using System.Text;
using System.IO;

public class PersonNameChange : PersonChange
{
	public const int INDEX = 3;

	private LeValue name;
	
	public PersonNameChange(BinaryReader reader)
	{
		Load(reader);
	}
	
	public PersonNameChange(LeValue name)
	{
		this.name = name;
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
		personInfomation.SetName(name);
		return true;
	}

	protected override void _Save(BinaryWriter writer)
	{
		name.Save(writer);
	}

	public override void Load(BinaryReader reader)
	{
		name = new LeValue(reader);
	}
	
	public override string ToString(int depth)
	{
		StringBuilder builder = new StringBuilder();
		// Text form is a label followed by the raw value.
		builder.Append("인물이름 ").Append(name.RawString);
		return builder.ToString();
	}
}
