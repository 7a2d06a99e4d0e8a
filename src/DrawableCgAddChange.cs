/*
 * Registers a CG as opened when the change is applied, and is saved as type index 17 with the CG
 * name.
 */
using System.IO;
using System.Text;

public class DrawableCgAddChange : DrawableChange
{
    private LeValue cgName;
    public DrawableCgAddChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableCgAddChange(LeValue cgName)
    {
        this.cgName = cgName;
    }
    public override int Index
    {
        get
        {
            return 17;
        }
    }

    public override void OnChange(LeDrawable drawable)
    {
        // Leaves the drawable untouched and records the evaluated CG name against the chapter
        // index that LEngine reports at the moment the change runs.
        LeEnvironment.Instance.OpenCG(LEngine.Instance.CurrentChapterIndex, cgName.String);
    }
    protected override void _Save(BinaryWriter writer)
    {
        this.cgName.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.cgName = new LeValue(reader);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("CG ").Append(cgName.RawString);
        return builder.ToString();
    }
}
