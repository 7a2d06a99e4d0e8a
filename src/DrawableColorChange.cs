/*
 * Sets all four colour channels of a drawable, and is saved as type index 5 with r, g, b and a in
 * that order.
 */
using System.Text;
using System.IO;
public class DrawableColorChange : DrawableChange
{
	private LeValue r;
    private LeValue g;
    private LeValue b;
    private LeValue a;
    public DrawableColorChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableColorChange(LeValue r, LeValue g, LeValue b, LeValue a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

	public override int Index
	{
		get
		{
			return 5;
		}
	}

	/// <summary>
	/// Each value is on a 0 to 255 scale and is divided by 255, so 255, 128, 0, 255 gives about
	/// 1.0, 0.502, 0.0 and 1.0. Unlike the alpha-only change, this replaces all four channels.
	/// </summary>
	public override void OnChange (LeDrawable drawable)
	{
		drawable.color.r = r.Float/255.0f;
        drawable.color.g = g.Float / 255.0f;
        drawable.color.b = b.Float / 255.0f;
        drawable.color.a = a.Float / 255.0f;
	}
    protected override void _Save(BinaryWriter writer)
    {
        this.r.Save(writer);
        this.g.Save(writer);
        this.b.Save(writer);
        this.a.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.r = new LeValue(reader);
        this.g = new LeValue(reader);
        this.b = new LeValue(reader);
        this.a = new LeValue(reader);
    }
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("색상 ").Append(r.RawString).Append(' ').Append(g.RawString).Append(' ').Append(b.RawString).Append(' ').Append(a.RawString);
        return builder.ToString();
    }
}
