/*
 * Sets a drawable's width and height, and is saved as type index 15 with width followed by height.
 */
using System.Text;
using System.IO;
public class DrawableSizeChange : DrawableChange
{
	private LeValue width;
    private LeValue height;
    public DrawableSizeChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableSizeChange(LeValue width, LeValue height)
    {
        this.width = width;
        this.height = height;
    }

	public override int Index
	{
		get
		{
			return 15;
		}
	}
    
    public override void OnChange(LeDrawable drawable)
    {
        // Both are taken as integers. A value of -1 marks the side as unset, which lets a later
        // image change fill in that image's default width or height.
        drawable.position.width = width.Int;
		drawable.position.height = height.Int;
    }
    protected override void _Save(BinaryWriter writer)
    {
        this.width.Save(writer);
        this.height.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.width = new LeValue(reader);
        this.height = new LeValue(reader);
    }
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("크기").Append(' ').Append(width.RawString).Append(' ').Append(height.RawString);
        return builder.ToString();
    }
}
