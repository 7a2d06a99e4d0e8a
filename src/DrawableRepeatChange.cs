/*
 * Sets a drawable's repeat from a script value, and is saved as type index 11 with that single
 * value.
 */
using System.Text;
using System.IO;

public class DrawableRepeatChange : DrawableChange
{
    private LeValue repeat;
    public DrawableRepeatChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableRepeatChange(LeValue repeat)
    {
        this.repeat = repeat;
    }

	public override int Index
	{
		get
		{
			return 11;
		}
	}
	
    public override void OnChange(LeDrawable drawable)
    {
        // The integer is read from the value each time the change is applied, while ToString keeps
        // the raw text.
        drawable.repeat = repeat.Int;
    }
    protected override void _Save(BinaryWriter writer)
    {
        this.repeat.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.repeat = new LeValue(reader);
    }
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("반복").Append(' ').Append(repeat.RawString);
        return builder.ToString();
    }
}
