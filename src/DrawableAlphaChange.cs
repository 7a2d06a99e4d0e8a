/*
 * Changes only the alpha of a drawable's colour, and is saved as type index 16 with a single
 * value.
 */
using System.Text;
using System.IO;
public class DrawableAlphaChange : DrawableChange
{
	//rgb는 기본적으로 하얀색이기 때문에 선언해준다.
	private LeValue a;
    public DrawableAlphaChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableAlphaChange(LeValue a)
    {
        this.a = a;
    }

	public override int Index
	{
		get
		{
			return 16;
		}
	}

	public override void OnChange (LeDrawable drawable)
	{
		// The value is on a 0 to 255 scale, so 255 gives 1.0 and 128 gives about 0.502; red, green
		// and blue are left as they are.
		drawable.color.a = a.Float / 255.0f;
	}
    protected override void _Save(BinaryWriter writer)
    {
        this.a.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.a = new LeValue(reader);
    }
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("알파 ").Append(a.RawString);

        return builder.ToString();
    }
}
