/*
 * Sets a drawable's fadeOut from a script value, and is saved as type index 7 with that single
 * value.
 */
using System.Text;
using System.IO;
public class DrawableFadeOutChange : DrawableChange
{
	private LeValue fadeOut;
    public DrawableFadeOutChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableFadeOutChange(LeValue fadeOut)
    {
        this.fadeOut = fadeOut;
    }

	public override int Index
	{
		get
		{
			return 7;
		}
	}
	
	public override void OnChange (LeDrawable drawable)
	{
		// The integer is read from the value each time the change is applied, while ToString keeps
		// the raw text.
		drawable.fadeOut = fadeOut.Int;
	}
    protected override void _Save(BinaryWriter writer)
    {
        this.fadeOut.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.fadeOut = new LeValue(reader);
    }
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("페이드아웃 ").Append(fadeOut.RawString);

        return builder.ToString();
    }
}
