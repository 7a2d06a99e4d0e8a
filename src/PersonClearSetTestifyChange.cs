/*
 * Person change with index 12 that empties the person's testimony list and then adds one name,
 * leaving exactly that name; it always reports true.
 */
using System.Text;
using System.IO;

public class PersonClearSetTestifyChange : PersonChange
{
	public const int INDEX = 12;

	private LeValue testifyName;
	
	public PersonClearSetTestifyChange(BinaryReader reader)
	{
		Load(reader);
	}
	
	public PersonClearSetTestifyChange(LeValue testifyName)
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
		// Clearing must come first; adding before clearing would leave the list empty.
		personInfomation.ClearTestify();
		personInfomation.AddTestify(testifyName.String);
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
