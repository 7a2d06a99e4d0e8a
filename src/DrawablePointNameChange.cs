/*
 * Sets a drawable's DetectivePointID from a script value, and is saved as type index 14 with that
 * single value.
 */
using System.Text;
using System.IO;
public class DrawablePointNameChange : DrawableChange
{
	private LeValue pointName;

    public DrawablePointNameChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawablePointNameChange(LeValue pointName)
    {
        this.pointName = pointName;
    }

	public override int Index
	{
		get
		{
			return 14;
		}
	}
    
    public override void OnChange(LeDrawable drawable)
    {
        // Stores the evaluated string, while ToString prints the raw text.
        drawable.DetectivePointID = pointName.String;
    }
    protected override void _Save(BinaryWriter writer)
    {
        this.pointName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.pointName = new LeValue(reader);
    }
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("포인트이름").Append(' ').Append(pointName.RawString);
        return builder.ToString();
    }
}
