/*
 * Sets or removes a drawable's nine-patch, and is saved as type index 13. The format writes a flag
 * first, then the six values w, h, l, t, r and b only when the flag is true, and Load reads it the
 * same way. The parameterless constructor builds a removal.
 */
using System.Text;
using System.IO;
public class DrawableNinePatchChange : DrawableChange
{
    /// <summary>
    /// Controls both which ToString form is printed and whether the six values are present; when it
    /// is false they stay null.
    /// </summary>
    private bool hasNinePatch = false;
	private LeValue w;
    private LeValue h;
    public LeValue l;
    public LeValue t;
    public LeValue r;
    public LeValue b;
    public DrawableNinePatchChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableNinePatchChange(LeValue w, LeValue h, LeValue l, LeValue t, LeValue r, LeValue b)
    {
        this.hasNinePatch = true;
        this.w = w;
        this.h = h;
        this.l = l;
        this.t = t;
        this.r = r;
        this.b = b;
    }
    public DrawableNinePatchChange()
    {
        this.hasNinePatch = false;
    }

	public override int Index
	{
		get
		{
			return 13;
		}
	}
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("나인패치");
        if(hasNinePatch)
        {
            builder.Append(' ').Append(w.RawString);
            builder.Append(' ').Append(h.RawString);
            builder.Append(' ').Append(l.RawString);
            builder.Append(' ').Append(t.RawString);
            builder.Append(' ').Append(r.RawString);
            builder.Append(' ').Append(b.RawString);
        }

        return builder.ToString();
    }

    public override void OnChange(LeDrawable drawable)
    {
        if(this.hasNinePatch)
        {
            // A new LeNinePatch replaces any existing one, so sizes an image change filled in from
            // defaults are discarded.
            drawable.ninePatch = new LeNinePatch(w.Float, h.Float, l.Float, t.Float, r.Float, b.Float);
        }
        else
        {
            // After removal, a later image change can create a default-size nine-patch again.
            drawable.ninePatch = null;
        }
    }
    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(hasNinePatch);
        if(hasNinePatch)
        {
            this.w.Save(writer);
            this.h.Save(writer);
            this.l.Save(writer);
            this.t.Save(writer);
            this.r.Save(writer);
            this.b.Save(writer);
        }
    }

    public override void Load(BinaryReader reader)
    {
        this.hasNinePatch = reader.ReadBoolean();
        if(hasNinePatch)
        {
            this.w = new LeValue(reader);
            this.h = new LeValue(reader);
            this.l = new LeValue(reader);
            this.t = new LeValue(reader);
            this.r = new LeValue(reader);
            this.b = new LeValue(reader);
        }
    }
}
