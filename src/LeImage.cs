/*
 * Represents a single-image object whose image path is serialized after the drawable fields and is
 * returned regardless of the keys passed.
 */
using System.IO;
using System.Text;

public class LeImage : LeDrawableObject {
	
	public string imagePath = string.Empty;
	
	public LeImage(string id, string tag) : base(id, tag) { }
	
	public LeImage(BinaryReader reader) : base(reader) {
		imagePath = reader.ReadString();
	}
	
	public override string GetStandOrImageName (params string[] keys)
	{
		return imagePath;
	}
	
	/// <summary>
	/// Builds a script text block that carries the object's id and image path.
	/// </summary>
	public override string ToString() {
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("/????????????");
		sb.AppendLine("{");
		
		sb.AppendLine("\t?????? ?????????");
		sb.Append("\t????????? ").AppendLine(ID);
		sb.Append("\t?????? ").AppendLine(imagePath);
		
		sb.AppendLine("}");
		return sb.ToString();
	}
	
	/// <summary>
	/// Writes the drawable fields first, then the path, matching the reader constructor.
	/// </summary>
	protected override void _Save(BinaryWriter writer) {
		base._Save(writer);
		writer.Write(imagePath);
	}
}
