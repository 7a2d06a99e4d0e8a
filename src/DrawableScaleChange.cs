/*
 * Sets a drawable's x and y scale, and is saved as type index 9 with x followed by y.
 */
using System.Text;
using System.IO;

public class DrawableScaleChange : DrawableChange
{
    private LeValue x;
    private LeValue y;
    public DrawableScaleChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableScaleChange(LeValue x, LeValue y)
    {
        this.x = x;
        this.y = y;
    }
    public override int Index
	{
		get
		{
			return 9;
		}
	}
	
    public override void OnChange(LeDrawable drawable)
    {
        // Both axes are always set, so the one-value form still needs the same value passed for x
        // and y.
        drawable.position.scale.x = x.Float;
        drawable.position.scale.y = y.Float;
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
        builder.Append("스케일 ").Append(x.RawString).Append(' ').Append(y.RawString);
        return builder.ToString();
    }
}
