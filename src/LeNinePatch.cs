/// <summary>
/// Holds a size and four edge insets as floats, and reads or writes them as six consecutive singles
/// in a binary stream.
/// </summary>
public class LeNinePatch
{
    public float width;
    public float height;
    public float left;
    public float top;
    public float right;
    public float bottom;

    public LeNinePatch(float w, float h, float l, float t, float r, float b)
    {
        width = w;
        height = h;
        left = l;
        top = t;
        right = r;
        bottom = b;
    }

    /// <summary>
    /// The reader must be positioned at data written by Save, and both methods must keep the same
    /// order: width, height, left, top, right, bottom.
    /// </summary>
    public LeNinePatch(System.IO.BinaryReader reader)
    {
        width = reader.ReadSingle();
        height = reader.ReadSingle();
        left = reader.ReadSingle();
        top = reader.ReadSingle();
        right = reader.ReadSingle();
        bottom = reader.ReadSingle();
    }

    public void Save(System.IO.BinaryWriter writer)
    {
        writer.Write(width);
        writer.Write(height);
        writer.Write(left);
        writer.Write(top);
        writer.Write(right);
        writer.Write(bottom);
    }
}
