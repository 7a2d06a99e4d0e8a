/*
 * Moves a drawable onto a named layer at a given depth, and is saved as type index 2 with the
 * layer ID followed by the depth.
 */
using System.Text;
using System.IO;

public class DrawableLayerChange : DrawableChange
{
	private LeValue layerID;
    private LeValue objectDepth;
    public DrawableLayerChange(BinaryReader reader)
    {
        Load(reader);
    }
    public DrawableLayerChange(LeValue layerID, LeValue objectDepth)
    {
        this.layerID = layerID;
        this.objectDepth = objectDepth;
    }

	public override int Index
	{
		get
		{
			return 2;
		}
	}
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("레이어 ").Append(layerID.RawString).Append(' ').Append(objectDepth.RawString);

        return builder.ToString();
    }

    public override void OnChange(LeDrawable drawable)
    {
        // The layer is looked up by the raw text of the ID, not its evaluated string. An unknown
        // name throws LeRunTimeError before the drawable is touched, so its layer and depth stay
        // as they were.
        LeLayer layer = LeObjectManager.Instance.GetObject<LeLayer>(layerID.RawString);
        if(layer == null)
        {
            throw new LeRunTimeError("해당 레이어를 찾을 수 없습니다 : " + layerID.RawString);
        }
        drawable.Layer = layer;
        drawable.objectDepth = objectDepth.Int;
    }
    protected override void _Save(BinaryWriter writer)
    {
        this.layerID.Save(writer);
        this.objectDepth.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        this.layerID = new LeValue(reader);
        this.objectDepth = new LeValue(reader);
    }
}
