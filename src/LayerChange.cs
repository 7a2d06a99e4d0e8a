/*
 * Defines layer edits that can be written to a binary stream and read back. Save writes the
 * subclass's Index as an Int32 tag, then the subclass's own fields through _Save. CreateChage
 * reads that tag back to choose the subclass, which then reads the rest itself.
 * LayerPositionChange has tag 1 and carries an x/y pair. Its OnChange copies that pair, as floats,
 * into the layer-information record the save manager keeps for the named layer.
 */
using System;
using System.IO;
using System.Text;

public abstract class LayerChange
{
    protected LayerChange()
	{
    }
    /// <summary>
    /// The tag goes first so CreateChage can pick the subclass before any payload is read. A
    /// subclass's _Save and Load must handle the same fields in the same order.
    /// </summary>
    public void Save(BinaryWriter writer)
    {
        writer.Write(Index);
        _Save(writer);
    }
    public abstract void OnChange(String layerName);
    protected abstract void _Save(BinaryWriter writer);
    public abstract void Load(BinaryReader reader);

    public abstract int Index
    {
        get;
    }
    /// <summary>
    /// Only tag 1 is mapped, to LayerPositionChange, whose constructor reads its own payload. Any
    /// other tag throws LeParseError after the tag has already been consumed.
    /// </summary>
    public static LayerChange CreateChage(BinaryReader reader)
    {
        int id = reader.ReadInt32();
        LayerChange change = null;

        if (id == 1)
        {
            change = new LayerPositionChange(reader);
        }
    
        if (change == null)
        {
            throw new LeParseError("어딘가 꼬였습니다.");
        }

        return change;
    }

    public abstract String ToString(int depth);

    /// <summary>
    /// Builds one tab per level, so depth 2 gives two tabs. Zero or a negative depth gives an empty
    /// string.
    /// </summary>
    protected String GetDepthTab(int depth)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < depth; i++)
        {
            builder.Append('\t');
        }

        return builder.ToString();
    }
}

public class LayerPositionChange : LayerChange
{
    private LeValue x, y;

	/// <summary>
	/// By the time this runs, CreateChage has already read the tag, so the reader sits at x.
	/// </summary>
	public LayerPositionChange(BinaryReader reader)
	{
        Load(reader);
	}
    public LayerPositionChange(LeValue x, LeValue y)
    {
        this.x = x;
        this.y = y;
    }

    public override int Index
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// The first change for a layer creates and registers its record. Later changes overwrite x and
    /// y in place on the record already stored.
    /// </summary>
    public override void OnChange(String layerName)
    {
        LeLayerInfomation layerInfo = LeSaveManager.Instance.LayerInfomationSaveHelper.GetLayerInfomation(layerName);

        if (layerInfo == null)
        {
            layerInfo = new LeLayerInfomation(x.Float, y.Float);
            LeSaveManager.Instance.LayerInfomationSaveHelper.SetLayerInfomation(layerName, layerInfo);
        }
        else
        {
            layerInfo.x = x.Float;
            layerInfo.y = y.Float;
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        x.Save(writer);
        y.Save(writer);
    }

    public override void Load(BinaryReader reader) {
        x = new LeValue(reader);
        y = new LeValue(reader);
    }

    /// <summary>
    /// Output stays on one line, so depth is not used here.
    /// </summary>
    public override String ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("위치 ").Append(x.RawString).Append(' ').Append(y.RawString) ;

        return builder.ToString();
    }
}
