/*
 * Person change with index 1 that sets a person's stand and face values, either of which may be
 * null. Each value is written after a bool flag that says whether it is present.
 */
using System.Text;
using System.IO;

public class PersonImageChange : PersonChange
{
	public const int INDEX = 1;

	private LeValue standName;
	private LeValue faceName;
	
	public PersonImageChange(BinaryReader reader)
	{
		Load(reader);
	}
	
	public PersonImageChange(LeValue standName, LeValue faceName)
	{
		this.standName = standName;
		this.faceName = faceName;
	}
	
	private string StandName
	{
		get
		{
			if (standName != null)
				return standName.String;
			return null;
		}
	}
	private string FaceName
	{
		get
		{
			if (faceName != null)
				return faceName.String;
			return null;
		}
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
		// Both fields are assigned, nulls included, and true is always returned.
		personInfomation.Stand = standName;
		personInfomation.Face = faceName;
		return true;
	}

	protected override void _Save(BinaryWriter writer)
	{
		// Example: a stand value with no face writes true, the stand value, then false.
		bool hasStandName = standName != null;
		writer.Write(hasStandName);
		if (hasStandName) {
			standName.Save(writer);
		}
		
		bool hasFaceName = faceName != null;
		writer.Write(hasFaceName);
		if (hasFaceName) {
			faceName.Save(writer);
		}
	}

	public override void Load(BinaryReader reader)
	{
		// A false flag leaves the field null, matching the null test in _Save.
		bool hasStandName = reader.ReadBoolean();
		if (hasStandName) {
			standName = new LeValue(reader);
		}
		
		bool hasFaceName = reader.ReadBoolean();
		if (hasFaceName) {
			faceName = new LeValue(reader);
		}
	}
	
	public override string ToString(int depth)
	{
		StringBuilder builder = new StringBuilder();
		return builder.ToString();
	}
}
