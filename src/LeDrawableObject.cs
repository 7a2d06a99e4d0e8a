/*
 * Adds atlas, default size, color and nine-patch values shared by drawable objects, serialized
 * right after LeObject's id and tag.
 */
using System.IO;

public abstract class LeDrawableObject : LeObject {
	/// <summary>
	/// Subclasses resolve keys to an image path: LeCharacter uses one or two keys, while LeIcon and
	/// LeImage ignore them.
	/// </summary>
	public abstract string GetStandOrImageName(params string[] keys);
	public string AtlasPath = string.Empty;
	public int AtlasCount = 1;
	
	public int defaultWidth = -1;
	public int defaultHeight = -1;
	
	public float defaultRed = -1f;
	public float defaultGreen = -1f;
	public float defaultBlue = -1f;
	public float defaultAlpha = -1f;
	
	public int defaultNinepatchWidth = -1;
	public int defaultNinepatchHeight = -1;
	
	protected LeDrawableObject(string id, string tag) : base(id, tag) { }
	/// <summary>
	/// Reads the ten fields in the exact order _Save writes them; changing either side alone
	/// misaligns every later read.
	/// </summary>
	protected LeDrawableObject(BinaryReader reader) : base(reader) { 
		 AtlasPath = reader.ReadString();
		 AtlasCount = reader.ReadInt32();
		 defaultWidth = reader.ReadInt32();
         defaultHeight = reader.ReadInt32();
		 defaultRed = reader.ReadSingle();
         defaultGreen = reader.ReadSingle();
         defaultBlue = reader.ReadSingle();
         defaultAlpha = reader.ReadSingle();
		 defaultNinepatchWidth = reader.ReadInt32();
         defaultNinepatchHeight = reader.ReadInt32();
	}
    
	public bool IsAtlasSprite {
		// True when AtlasPath is non-empty, so the empty default makes it false.
		get { return AtlasPath.Length > 0; }
	}
	
	/// <summary>
	/// LeObject.Save writes the id and tag before calling this, so no base call is needed here.
	/// </summary>
	protected override void _Save(BinaryWriter writer) {
		writer.Write(AtlasPath);
		writer.Write(AtlasCount);
		writer.Write(defaultWidth);
        writer.Write(defaultHeight);
		writer.Write(defaultRed);
        writer.Write(defaultGreen);
        writer.Write(defaultBlue);
        writer.Write(defaultAlpha);
		writer.Write(defaultNinepatchWidth);
        writer.Write(defaultNinepatchHeight);
	}
}
