/*
 * Sets a drawable's fadeIn from a script value, and is saved as type index 4 with that single
 * value.
 */
using System.Text;
using System.IO;
public class DrawableFadeInChange : DrawableChange
{
	private LeValue fadeIn;
    public DrawableFadeInChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableFadeInChange(LeValue fadeIn)
    {
        this.fadeIn = fadeIn;
    }

	public override int Index
	{
		get
		{
			return 4;
		}
	}
	
	public override void OnChange (LeDrawable drawable)
	{
		// The integer is read from the value each time the change is applied, while ToString keeps
		// the raw text.
		drawable.fadeIn = fadeIn.Int;
	}
    protected override void _Save(BinaryWriter writer)
    {
        this.fadeIn.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.fadeIn = new LeValue(reader);
    }
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("페이드인 ").Append(fadeIn.RawString);

        return builder.ToString();
    }
}
