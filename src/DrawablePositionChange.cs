/*
 * Moves a drawable to x and y, and is saved as type index 3 with x followed by y.
 */
using System.Text;
using System.IO;
public class DrawablePositionChange : DrawableChange
{
	private LeValue x;
    private LeValue y;
    public DrawablePositionChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawablePositionChange(LeValue x, LeValue y)
    {
        this.x = x;
        this.y = y;
    }

	public override int Index
	{
		get
		{
			return 3;
		}
	}

    public override void OnChange(LeDrawable drawable)
    {
        // Only pos inside position is written; scale, rotation and size, which also live in
        // position, are left alone.
        drawable.position.pos.x = x.Float;
        drawable.position.pos.y = y.Float;
    }
	
    protected override void _Save(BinaryWriter writer)
    {
        this.x.Save(writer);
        this.y.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.x = new LeValue(reader);
        this.y = new LeValue(reader);
    }
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("위치").Append(' ').Append(x.RawString).Append(' ').Append(y.RawString);
        return builder.ToString();
    }
}
