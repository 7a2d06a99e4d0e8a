/*
 * Person change with index 10 that adds one testimony name through AddTestify; its payload is that
 * single value.
 */
using System.Text;
using System.IO;

public class PersonAddTestifyChange : PersonChange
{
	public const int INDEX = 10;

	private LeValue testifyName;
	
	public PersonAddTestifyChange(BinaryReader reader)
	{
		Load(reader);
	}
	
	public PersonAddTestifyChange(LeValue testifyName)
	{
		this.testifyName = testifyName;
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
		personInfomation.AddTestify(testifyName.String);
		// Returns true even when the name was already present and AddTestify left the list
		// unchanged.
		return true;
	}

	protected override void _Save(BinaryWriter writer)
	{
		testifyName.Save(writer);
	}

	public override void Load(BinaryReader reader)
	{
		testifyName = new LeValue(reader);
	}
	
	public override string ToString(int depth)
	{
		StringBuilder builder = new StringBuilder();
		return builder.ToString();
	}
}
