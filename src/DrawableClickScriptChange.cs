/*
 * Sets a drawable's click script by its index in the script container, and is saved as type index
 * 6 with the index stored as a plain int.
 */
using System.Text;
using System.IO;


public class DrawableClickScriptChange : DrawableChange
{
    /// <summary>
    /// The value -1 means no script; Load replaces it with the stored value.
    /// </summary>
    private int clickScriptIndex = -1;
    public DrawableClickScriptChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableClickScriptChange(int index)
    {
        this.clickScriptIndex = index;
    }

	public override int Index
	{
		get
		{
			return 6;
		}
	}
	
	public override void OnChange (LeDrawable drawable)
	{
        // Copies the index unchanged, including -1.
        drawable.ClickScriptCode = clickScriptIndex;
	}
    protected override void _Save(BinaryWriter writer)
    {
        writer.Write(clickScriptIndex);
    }

	public override void Load(BinaryReader reader)
    {
        clickScriptIndex = reader.ReadInt32();
    }

    public override string ToString(int depth)
    {
        string tabString = GetDepthTab(depth);
        StringBuilder builder = new StringBuilder();
        builder.Append("클릭");
        builder.AppendLine();
        // When a script is set, its text from LeScriptContainer is printed one level deeper,
        // between braces indented to the current depth; with -1 only the keyword line is written.
        if (clickScriptIndex != -1)
        {
            builder.Append(tabString);
            builder.Append('{');
            builder.AppendLine();
            builder.Append(LeScriptContainer.Instance[clickScriptIndex].ToString(depth + 1));
            builder.AppendLine();
            builder.Append(tabString);
            builder.Append('}');
            builder.AppendLine();
        }

        return builder.ToString();
    }
}
