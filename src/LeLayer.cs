/*
 * Defines a layer object with a Depth and a camera Weight, serialized after LeObject's id and tag
 * and also rendered as script text.
 */
using System.IO;
using System.Text;

public class LeLayer : LeObject {
	public int Depth;
	/// <summary>
	/// Layers built in code start with a weight of 1.0; loaded layers take the stored value.
	/// </summary>
	public float Weight = 1.0f;
	
	public LeLayer(string id, string tag) : base(id, tag) { }
	public LeLayer(BinaryReader reader) : base(reader) {
		Depth = reader.ReadInt32();
		Weight = reader.ReadSingle();
	}
	
	public override string ToString() {
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("/오브젝트");
		sb.AppendLine("{");
		
		// This writes the layer kind name.
		sb.AppendLine("\t종류 레이어");
		sb.Append("\t아이디 ").AppendLine(ID);
		sb.Append("\t깊이 ").AppendLine( Depth.ToString() );
		sb.Append("\t카메라가중치 ").AppendLine( Weight.ToString() );
		sb.AppendLine("}");
		return sb.ToString();
	}
	
	/// <summary>
	/// Writes Depth then Weight, the order the reader constructor reads them.
	/// </summary>
	protected override void _Save(BinaryWriter writer) {
		writer.Write(Depth);
		writer.Write(Weight);
	}
}
