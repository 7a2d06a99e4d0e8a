/*
 * Sets a drawable's frameDelay from a script value, and is saved as type index 12 with that single
 * value.
 */
using System.Text;
using System.IO;
public class DrawableFrameDelayChange : DrawableChange
{
	private LeValue frameDelay;
    public DrawableFrameDelayChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableFrameDelayChange(LeValue frameDelay)
    {
        this.frameDelay = frameDelay;
    }

	public override int Index
	{
		get
		{
			return 12;
		}
	}
	
	public override void OnChange (LeDrawable drawable)
	{
		// The integer is read from the value each time the change is applied, while ToString keeps
		// the raw text.
		drawable.frameDelay = frameDelay.Int;
	}
    protected override void _Save(BinaryWriter writer)
    {
        this.frameDelay.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.frameDelay = new LeValue(reader);
    }
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("프레임속도 ").Append(frameDelay.RawString);

        return builder.ToString();
    }
}
