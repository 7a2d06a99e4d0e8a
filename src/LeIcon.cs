/*
 * Represents a single-image object whose image path is serialized after the drawable fields and is
 * returned for any keys.
 */
using System.IO;
using System.Text;

public class LeIcon : LeDrawableObject {
	
	public string imagePath = string.Empty;
	
	public LeIcon(string id, string tag) : base(id, tag) { }
	
	public LeIcon(BinaryReader reader) : base(reader) {
		imagePath = reader.ReadString();
	}
	
	public override string GetStandOrImageName (params string[] keys)
	{
		return imagePath;
	}
	
	/// <summary>
	/// Renders the object as a script text block with its kind, id and path lines.
	/// </summary>
	public override string ToString() {
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("/오브젝트");
		sb.AppendLine("{");
		
		sb.AppendLine("\t종류 아이콘");
		sb.Append("\t아이디 ").AppendLine(ID);
		sb.Append("\t경로 ").AppendLine(imagePath);
		
		sb.AppendLine("}");
		return sb.ToString();
	}
	
	/// <summary>
	/// Writes the drawable fields first so the order matches the reader constructor.
	/// </summary>
	protected override void _Save(BinaryWriter writer) {
		base._Save(writer);
		writer.Write(imagePath);
	}
}
