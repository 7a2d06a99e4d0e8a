/*
 * Sets a drawable's rotation, and is saved as type index 10 with a single value.
 */
using System.Text;
using System.IO;

public class DrawableRotationChange : DrawableChange
{
	private LeValue rotate;
    public DrawableRotationChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableRotationChange(LeValue rotate)
    {
        this.rotate = rotate;
    }
	public override int Index
	{
		get
		{
			return 10;
		}
	}
	
    public override void OnChange(LeDrawable drawable)
    {
        // Writes only rot inside position, as a float, so pos, scale and size are left as they
        // were.
        drawable.position.rot = rotate.Float;
    }
    protected override void _Save(BinaryWriter writer)
    {
        this.rotate.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.rotate = new LeValue(reader);
    }
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("회전").Append(' ').Append(rotate.RawString);
        return builder.ToString();
    }
}
