/*
 * Stores a character's poses: each pose name maps to a Stand that holds a base image path and a
 * table from face names to face image paths. Binary loading and saving chain through LeObject and
 * LeDrawableObject, so the reader constructor and _Save must handle the same fields in the same
 * order. ToString renders the same data as script text, and GetStandOrImageName resolves one or
 * two keys to a path.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;

public class LeCharacter : LeDrawableObject {
	class Stand {
		string standPath = string.Empty;
		Dictionary<string, string> faceDict = new Dictionary<string, string>();
		
		public Stand(string path) {
			this.standPath = path;
		}
		
		/// <summary>
		/// Reads the layout Save writes: the pose path, an Int32 face count, then that many name
		/// and path string pairs; a repeated face name makes Add throw.
		/// </summary>
		public Stand(BinaryReader reader) {
			this.standPath = reader.ReadString();
			int size = reader.ReadInt32();
			for(int i=0; i<size; i++) {
				string faceName = reader.ReadString();
				string facePath = reader.ReadString();
				faceDict.Add(faceName, facePath);
			}
		}
		
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			foreach(string faceName in faceDict.Keys) {
				sb.Append("\t\t");
				sb.Append(faceName).Append(' ').AppendLine(faceDict[faceName]);
			}
			return sb.ToString();
		}
		
		public string PATH {
			get { return standPath; }
		}
		
		/// <summary>
		/// The setter overwrites an existing face, unlike AddFace, which keeps the first path; the
		/// getter throws KeyNotFoundException for an unknown face.
		/// </summary>
		public string this[string name] {
			get { return faceDict[name]; }
			set { faceDict[name] = value; }
		}
		
		public void Save(BinaryWriter writer) {
			writer.Write(standPath);
			int size = faceDict.Count;
			writer.Write(size);
			foreach( string faceName in faceDict.Keys ) {
				writer.Write(faceName);
				writer.Write(faceDict[faceName]);
			}
		}
		
		public void AddFace(string faceName, string facePath) {
			if(!faceDict.ContainsKey(faceName)) {
				faceDict.Add(faceName, facePath);
			}
		}
		
	}
	
	Dictionary<string, Stand> standDict = new Dictionary<string, Stand>();
	
	public LeCharacter(string id, string tag) : base(id, tag) { }
	/// <summary>
	/// The base constructors consume the id, tag and drawable fields first; then come an Int32 pose
	/// count and, for each pose, its key followed by a Stand block.
	/// </summary>
	public LeCharacter(BinaryReader reader) : base(reader) {
		int size = reader.ReadInt32();
		for( int i = 0; i<size; i++ ) {
			string key = reader.ReadString();
			Stand stand = new Stand(reader);
			standDict.Add(key, stand);
		}
	}
	
	protected override void _Save(BinaryWriter writer) {
		// Writes the drawable fields before the poses so the byte order matches the reader
		// constructor chain.
		base._Save(writer);
		int size = standDict.Count;
		writer.Write(size);
		foreach( string key in standDict.Keys ) {
			writer.Write(key);
			Stand stand = standDict[key];
			stand.Save(writer);
		}
	}
	
	public override string ToString() {
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("/오브젝트");
		sb.AppendLine("{");
		sb.AppendLine("\t종류 캐릭터");
		sb.Append("\t아이디 ").AppendLine(ID);
		
		foreach(string key in standDict.Keys) {
			Stand stand = standDict[key];
			
			sb.Append("\t포즈 ").Append(key).Append(' ').AppendLine(stand.PATH);
			sb.AppendLine("\t{");
			sb.Append(stand.ToString());
			sb.AppendLine("\t}");
		}
		sb.AppendLine("}");
		return sb.ToString();
	}
	
	public override string GetStandOrImageName (params string[] keys)
	{
		// Two keys yield a face path, e.g. ("pose", "face") gives standDict["pose"]["face"]; one
		// key yields the pose's base path; any other count returns null. Unknown keys throw
		// KeyNotFoundException.
		if(keys.Length == 2) {
			string standName = keys[0];
			string faceName = keys[1];
			return standDict[standName][faceName];
		} else if(keys.Length == 1){
			string standName = keys[0];
			return standDict[standName].PATH;
		}
		return null;
	}
	
	
	public void AddStand(string standName, string standPath) {
		// A pose name that is already present is left unchanged.
		if (!standDict.ContainsKey(standName)) {
			Stand stand = new Stand(standPath);
			standDict.Add(standName, stand);
		}
	}
	
	public void AddFace(string standName, string faceName, string facePath) {
		// Faces for an unknown pose are dropped without error, so the pose must be added first.
		if(standDict.ContainsKey(standName)) {
			Stand stand = standDict[standName];
			stand.AddFace(faceName, facePath);
		}
	}
}
