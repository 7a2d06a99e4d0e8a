/*
 * Keeps the game's settings and the per-chapter lists of CGs and endings, with their unlocked
 * flags, in one lazily created shared instance. On construction it registers script handlers and
 * calls Load. Load reads the saved binary file, parses the environment script from Resources to
 * merge in CG and ending definitions, then migrates a legacy save file if one exists. Every setter
 * and every unlock calls Save, which rewrites the whole file under a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class LeEnvironment {
	/// <summary>
	/// Save writes this version number first; Load accepts version 2 and version 3 files.
	/// </summary>
	public const int LAST_VERSION = 3;
	public const string DEFAULT_SAVED_FILE = "environment";
	public const string DEFAULT_SAVED_PATH = "objects/environment";
	public const string DEFAULT_SAVED_FILE_VER_2 = "environment_3";

	public const string folderName = "env";
	public const string startFileName = "environment";
	
	/// <summary>
	/// The volatile field and the second null check inside the lock make double-checked creation
	/// hand a fully built instance to other threads.
	/// </summary>
	private static volatile LeEnvironment instance;
	private static object syncObj = new object();
	
	public static LeEnvironment Instance {
		get {
			if (instance == null) {
				lock (syncObj) {
					if (instance == null) {
						instance = new LeEnvironment();
					}
				}
			}
			return instance;
		}
	}
	
	private LeEnvironment() {
		// Handlers must be registered before Load, because Load's Parse dispatches each script
		// action through envMakerDict by name.
		envMakerDict.Add(CreateCGName, new EnvironmentCreateHandler(CreateCG));
		envMakerDict.Add(CreateEndingName, new EnvironmentCreateHandler(CreateEnding));
		envMakerDict.Add(InsertName, new EnvironmentCreateHandler(Insert));
		// Load runs only when a file exists at this relative path; otherwise the settings keep
		// their field defaults and no chapters are defined.
		string path = folderName + "/" + startFileName;
		if(File.Exists(path))
			Load();
	}
	private Dictionary<int, ChapterInfo> chapterInfoDict = new Dictionary<int, LeEnvironment.ChapterInfo>();
	
	private float musicVolume = 1f;
	public float MusicVolume {
		get { return musicVolume; }
		set {
			// Each change is written to disk at once; saves are not batched.
			musicVolume = value;
			Save();
		}
	}

	private float effectVolume = 1f;
	public float EffectVolume {
		get { return effectVolume; }
		set {
			effectVolume = value;
			Save();
		}
	}
	
	private bool isFirstStart = true;
	public bool IsFirstStart {
		get {
			// Returns true on the first read only: the flag is cleared and saved, so any later
			// call, even after a restart, returns false.
			if(isFirstStart) {
				isFirstStart = false;
				Save();
				return true;
			}
			return false;
		}
	}

	private bool isSkipOpening = false;
	public bool IsSkipOpening {
		get { return isSkipOpening; }
		set {
			// Only true is stored; assigning false is ignored, so this setter cannot clear the
			// flag.
			if (value == true) {
				isSkipOpening = value;
				Save();
			}					
		}
	}
	
	private float lineSpeed = .05f;
	public float LineSpeed {
		get { return lineSpeed; }
		set {
			lineSpeed = value;
			Save();	
		}
	}
	
	private float autoSpeed = 2.0f;
	public float AutoSpeed {
		get { return autoSpeed; } 
		set {
			autoSpeed = value;
			Save();
		}
	}
	
	/// <summary>
	/// Serializes Save calls so that two threads do not create the file at the same time.
	/// </summary>
	private object lockThis = new object();
	
	public void Load() {
		string beforePath = pathForDocumentsFile("environment.bytes");
		string afterPath = pathForDocumentsFile("environment_3.bytes");
		BinaryReader reader = null;
		Debug.Log("beforePath : " + beforePath + ", File.Exists (beforePath) : " + File.Exists(beforePath));
		Debug.Log("afterPath : " + afterPath + ", File.Exists (afterPath) : " + File.Exists(afterPath));
		
		// The save file is read before the script is parsed, so saved chapters and their isOpen
		// flags are in place first. AddCg then skips existing names, and AddEnding copies only the
		// text fields, so the saved unlock state is kept.
		if(File.Exists(afterPath)) {
			FileStream fstream = new FileStream(afterPath, FileMode.Open);
			reader = new BinaryReader(fstream);

			int version = reader.ReadInt32();
			// Version 2 has no skip-opening flag, while version 3 reads it between isFirstStart
			// and lineSpeed. Any other version reads nothing further.
			if (version == 2) {
				musicVolume = reader.ReadSingle();
				effectVolume = reader.ReadSingle();
				isFirstStart = reader.ReadBoolean();
				lineSpeed = reader.ReadSingle();
				autoSpeed = reader.ReadSingle();
				int count = reader.ReadInt32();
				for(int i=0; i<count; i++) {
					int chapter = reader.ReadInt32();
					// false selects the versioned ChapterInfo layout, where each chapter, CG and
					// ending starts with its own version number.
					ChapterInfo info = new ChapterInfo(reader, false);
					chapterInfoDict.Add(chapter, info);
				}
			} else if (version == 3) {
				Debug.Log("version : " + version);
				musicVolume = reader.ReadSingle();
				effectVolume = reader.ReadSingle();
				isFirstStart = reader.ReadBoolean();
				isSkipOpening = reader.ReadBoolean();
				lineSpeed = reader.ReadSingle();
				autoSpeed = reader.ReadSingle();
				int count = reader.ReadInt32();
				for(int i=0; i<count; i++) {
					int chapter = reader.ReadInt32();
					ChapterInfo info = new ChapterInfo(reader, false);
					chapterInfoDict.Add(chapter, info);
				}
			}
			reader.Close();
		}
		
		string path = folderName + "/" + startFileName;
		Debug.Log("path : " + path);
		
		// Merges the script's CG and ending definitions into the chapters loaded above and creates
		// any chapter that is not yet present.
		Parse(path);

		//ver.1 에서 이전
		if(File.Exists(beforePath)) {
			// The legacy file has no leading version and uses the unversioned layout. Its unlock
			// flags are copied onto the parsed chapters, then the file is deleted and the data is
			// saved in the current format, so this migration runs once.
			FileStream fstream = new FileStream(beforePath, FileMode.Open);
			reader = new BinaryReader(fstream);
			if(reader == null) return;
			
			musicVolume = reader.ReadSingle();
			effectVolume = reader.ReadSingle();
			isFirstStart = reader.ReadBoolean();
			lineSpeed = reader.ReadSingle();
			autoSpeed = reader.ReadSingle();
			
			int count = reader.ReadInt32();
			for(int i=0; i<count; i++) {
				int chapter = reader.ReadInt32();
				ChapterInfo info = new ChapterInfo(reader, true);
				// Uses the indexer, so a legacy chapter that the script does not define throws
				// KeyNotFoundException.
				ChapterInfo now = chapterInfoDict[chapter];
				now.CopyOpen(info);
			}
			reader.Close();
			File.Delete(beforePath);
			Save();
		}
		
		//모종의 이유로 플래쉬와 순서가 다르다 ㅠㅠ
		ChapterInfo cInfo = chapterInfoDict[5];
		cInfo.RemoveCG("D_의자_앉음");
		cInfo.RemoveCG("D_가면벗음_장면1");
	}
	
	private void Save() {
		lock(lockThis) {
			string path = pathForDocumentsFile("environment_3.bytes");
			Save(path);
		}
	}
	
	private void Save(string path) {
		// FileMode.Create truncates an existing file, so every save rewrites all settings and
		// chapters in the version 3 order Load reads.
		FileStream fstream = new FileStream(path, FileMode.Create);
		BinaryWriter writer = new BinaryWriter(fstream, Encoding.UTF8);
		
		writer.Write(LAST_VERSION);
		
		writer.Write(musicVolume);
		writer.Write(effectVolume);
		writer.Write(isFirstStart);
		writer.Write(isSkipOpening);
		writer.Write(lineSpeed);
		writer.Write(autoSpeed);
		
		int chapterCount = chapterInfoDict.Count;
		writer.Write(chapterCount);
		foreach(int chapter in chapterInfoDict.Keys) {
			writer.Write(chapter);
			chapterInfoDict[chapter].Save(writer);
		}
		
		writer.Close();
	}
	
	public void CreateFile() {
		chapterInfoDict.Clear();
		string path = folderName + "/" + startFileName;
		Parse(path);
		// Writes into the Resources folder under Application.dataPath as objects/environment.bytes
		// rather than to the per-device save path. Because it starts from an empty dictionary, no
		// unlock state is included.
		string resultPath = System.IO.Path.Combine(Application.dataPath + "/Resources", DEFAULT_SAVED_PATH + ".bytes");
		Debug.Log("resultPath : " + resultPath);
		Save(resultPath);
	}
	
	public class ChapterInfo {
		public const int CURRENT_VERSION = 2;
		/// <summary>
		/// ver1 reads the legacy layout, which starts directly with the CG count. Otherwise a
		/// leading version must equal 2; any other value reads nothing more, leaving both tables
		/// empty.
		/// </summary>
		public ChapterInfo(BinaryReader reader, bool ver1) {
			if (ver1) {
				int cgCount = reader.ReadInt32();
				for(int i=0; i<cgCount; i++) {
					string name = reader.ReadString();
					CgInfo cg = new CgInfo(reader, ver1);
					cgInfoDict.Add(name, cg);
				}
				int endingCount = reader.ReadInt32();
				for(int i=0; i<endingCount; i++) {
					int endingNumber = reader.ReadInt32();
					EndingInfo ending = new EndingInfo(reader, ver1);
					endingInfoDict.Add(endingNumber, ending);
				}
			} else {
				int version = reader.ReadInt32();
				if(version == CURRENT_VERSION) {
					int cgCount = reader.ReadInt32();
					for(int i=0; i<cgCount; i++) {
						string name = reader.ReadString();
						CgInfo cg = new CgInfo(reader, ver1);
						cgInfoDict.Add(name, cg);
					}
					int endingCount = reader.ReadInt32();
					for(int i=0; i<endingCount; i++) {
						int endingNumber = reader.ReadInt32();
						EndingInfo ending = new EndingInfo(reader, ver1);
						endingInfoDict.Add(endingNumber, ending);
					}
				}
			}
		}
		
		public ChapterInfo() {}
		
		private Dictionary<string, CgInfo> cgInfoDict = new Dictionary<string, LeEnvironment.CgInfo>();
		private Dictionary<int, EndingInfo> endingInfoDict = new Dictionary<int, LeEnvironment.EndingInfo>();
		
		public void RemoveCG(string name) {
			if (cgInfoDict.ContainsKey(name))
				cgInfoDict.Remove(name);
		}
		
		/// <summary>
		/// Copies only isOpen, and only for names and ending numbers present in both objects;
		/// entries found only in the argument are ignored.
		/// </summary>
		public void CopyOpen(ChapterInfo info) {
			foreach(string name in cgInfoDict.Keys) {			
				if(info.cgInfoDict.ContainsKey(name)) {
					cgInfoDict[name].isOpen = info.cgInfoDict[name].isOpen;
				}
			}
			
			foreach(int endingNumber in endingInfoDict.Keys) {
				if(info.endingInfoDict.ContainsKey(endingNumber)) {
					endingInfoDict[endingNumber].isOpen = info.endingInfoDict[endingNumber].isOpen;
				}
			}
		}
		
		/// <summary>
		/// Layout: version, CG count, then a name and CgInfo for each CG, then the ending count,
		/// then a number and EndingInfo for each ending. This matches the non-ver1 reader branch.
		/// </summary>
		public void Save(BinaryWriter writer) {
			writer.Write(CURRENT_VERSION);
			int cgCount = cgInfoDict.Count;
			writer.Write(cgCount);
			foreach(string name in cgInfoDict.Keys) {
				writer.Write(name);
				cgInfoDict[name].Save(writer);
			}
			int endingCount = endingInfoDict.Count;
			writer.Write(endingCount);
			foreach(int endingNumber in endingInfoDict.Keys) {
				writer.Write(endingNumber);
				endingInfoDict[endingNumber].Save(writer);
			}
		}
		
		public void AddCg(string cgName, CgInfo cgInfo) {
			// A duplicate name keeps the first CgInfo, including its isOpen flag.
			if (!cgInfoDict.ContainsKey(cgName))
				cgInfoDict.Add(cgName, cgInfo);
		}
		
		public void AddEnding(int endingNumber, EndingInfo endingInfo) {
			// A duplicate number keeps the existing object and its isOpen flag but takes the new
			// text fields through Copy.
			if (!endingInfoDict.ContainsKey(endingNumber)) {
				endingInfoDict.Add(endingNumber, endingInfo);
			} else {
				EndingInfo existInfo = endingInfoDict[endingNumber];
				existInfo.Copy(endingInfo);
			}
		}
		
		public string[] GetCgNameList() {
			List<string> list = new List<string>();
			foreach( string name in cgInfoDict.Keys ) {
				list.Add(name);
			}
			return list.ToArray();
		}

		public int[] GetEndingNumberList() {
			List<int> list = new List<int>();
			foreach( int endingNumber in endingInfoDict.Keys ) {
				list.Add(endingNumber);
			}
			return list.ToArray();
		}
		
		public CgInfo GetCgInfo(string cgName) {
			if(cgInfoDict.ContainsKey(cgName))
				return cgInfoDict[cgName];
			return null;
		}
		
		public EndingInfo GetEndingInfo(int endingNumber) {
			if(endingInfoDict.ContainsKey(endingNumber))
				return endingInfoDict[endingNumber];
			return null;
		}
	}
	
	public class EndingInfo {
		public const int CURRENT_VERSION = 2;

		public EndingInfo(int endingNum, string endingName, string desc, string endingPath, string nextString) {
		    this.endingNum = endingNum;
			this.endingName = endingName;
			this.desc = desc;
			this.endingPath = endingPath;
			this.nextString = nextString;
		}
		
		/// <summary>
		/// The ver1 layout has no version number. A versioned record whose version is not 2 leaves
		/// every field at its default.
		/// </summary>
		public EndingInfo(BinaryReader reader, bool ver1) {
			if (ver1) {
				isOpen = reader.ReadBoolean();
				endingNum = reader.ReadInt32();
				endingName = reader.ReadString();
				desc = reader.ReadString();
				endingPath = reader.ReadString();
				nextString = reader.ReadString();
			} else {
				int version = reader.ReadInt32();
				if(version == CURRENT_VERSION) {
					isOpen = reader.ReadBoolean();
					endingNum = reader.ReadInt32();
					endingName = reader.ReadString();
					desc = reader.ReadString();
					endingPath = reader.ReadString();
					nextString = reader.ReadString();
				}
			}
		}
		
		public bool isOpen = false;
		
		private string desc;
		public string Description { get { return desc; } }
		
		private int endingNum;
		public int EndingNumber { get { return endingNum; } }
		
		private string endingPath;
		public string EndingName { get { return endingName; } }
		
		private string endingName;
		public string EndingPath { get { return endingPath; } }
		
		private string nextString;
		public string NextString { get { return nextString; } }
		
		/// <summary>
		/// Replaces every field except isOpen, so a re-parsed definition keeps the saved unlock
		/// state.
		/// </summary>
		public void Copy(EndingInfo info) {
			this.desc = info.desc;
			this.endingNum = info.endingNum;
			this.endingPath = info.endingPath;
			this.endingName = info.endingName;
			this.nextString = info.nextString;
		}
		
		public void Save(BinaryWriter writer) {
			writer.Write(CURRENT_VERSION);
			writer.Write(this.isOpen);
			writer.Write(this.endingNum);
			writer.Write(this.endingName);
			writer.Write(this.desc);
			// The ending path and the next step are optional in the environment script.
			writer.Write(this.endingPath ?? string.Empty);
			writer.Write(this.nextString ?? string.Empty);
		}
	}

	public class CgInfo {
		public const int CURRENT_VERSION = 2;
		
		public bool isOpen = false;

		public CgInfo(string path, string atlasPath, int atlasCount) {
			this.path = path;
			this.atlasPath = atlasPath;
			this.atlasCount = atlasCount;
		}

		/// <summary>
		/// A ver1 record has only isOpen and path, so atlasPath stays null and atlasCount keeps its
		/// default of 1.
		/// </summary>
		public CgInfo(BinaryReader reader, bool ver1) {
			if (ver1) {
				isOpen = reader.ReadBoolean();
				path = reader.ReadString();
			} else {
				int version = reader.ReadInt32();
				if(version == CURRENT_VERSION) {
					isOpen = reader.ReadBoolean();
					path = reader.ReadString();
					atlasPath = reader.ReadString();
					atlasCount = reader.ReadInt32();
				}
			}
		}
		
		private string path;
		public string Path { get { return path; } }
		
		private string atlasPath;
		public string AtlasPath { get { return atlasPath; } }
		
		private int atlasCount = 1;
		public int AtlasCount { get { return atlasCount; } }
		
		public void Save(BinaryWriter writer) {
			writer.Write(CURRENT_VERSION);
			writer.Write(this.isOpen);
			writer.Write(this.path);
			// A CG may be listed without an atlas.
			writer.Write(this.atlasPath ?? string.Empty);
			writer.Write(this.atlasCount);
		}
	}
	
	private void Parse(string path) {
		// Resources.Load resolves the path without an extension. A missing asset returns null, and
		// reading its text then throws.
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		StringReader reader = new StringReader(textAsset.text);
		
		ActionStruct[] actionStructArr = LeScriptCompiler.Instance.Parse(reader);
		
		foreach(ActionStruct actionStruct in actionStructArr) {
			string name = actionStruct.name;
			// Each action name must be a key registered in the constructor; any other name makes
			// the Dictionary indexer throw KeyNotFoundException.
			envMakerDict[name](actionStruct);
		}
		reader.Close();
	}
	
	private delegate void EnvironmentCreateHandler(ActionStruct actionStruct);
	/// <summary>
	/// Maps script action names to the handlers that build CG entries, build ending entries or load
	/// another script file.
	/// </summary>
	private Dictionary<string, EnvironmentCreateHandler> envMakerDict = new Dictionary<string, EnvironmentCreateHandler>();
	private static readonly string CreateCGName = "CG";
	private static readonly string CreateEndingName = "엔딩";
	private static readonly string InsertName = "삽입";
	
	private void CreateCG(ActionStruct actionStruct) {
		// The first outer argument is the CG name. Inner arguments are keyword lines whose first
		// token picks the field; e.g. a chapter line whose tokens[1] is "3" sets chapter 3.
		string cgName = actionStruct.outerArgList[0];
		int chapter = -1;
		string path = null;
		string atlasPath = null;
		int atlasCount = 1;
		
		
		foreach(ArgumentStruct argumentStruct in actionStruct.innerArgList) {
			if(argumentStruct.tokens != null && argumentStruct.tokens.Count > 0) {
				string token0 = argumentStruct.tokens[0];
				if(token0 == "챕터") {
					chapter = int.Parse(argumentStruct.tokens[1]);
				} else if(token0 == "경로") {
					path = argumentStruct.tokens[1];
				} else if(token0 == "아틀라스") {
					atlasPath = argumentStruct.tokens[1];
					atlasCount = int.Parse(argumentStruct.tokens[2]);
				}
			}
		}
		
		// -1 and null mark unset values; a CG without a chapter or a path stops parsing with
		// LeParseError.
		if(chapter == -1 || path == null) {
			throw new LeParseError("챕터나 경로가 설정되어있지 않습니다.");
		}
		
		CgInfo cgInfo = new CgInfo(path, atlasPath, atlasCount);
		ChapterInfo chapterInfo = null;
		if(chapterInfoDict.ContainsKey(chapter)) {
			chapterInfo = chapterInfoDict[chapter];
		} else {
			chapterInfo = new ChapterInfo();
			chapterInfoDict.Add(chapter, chapterInfo);
		}
		
		chapterInfo.AddCg(cgName, cgInfo);
	}
	
	private void CreateEnding(ActionStruct actionStruct) {
		// Underscores become spaces, e.g. an argument written as A_B is stored under the name "A
		// B".
		string name = actionStruct.fullOuterArgument.ToString().Replace('_',' ');
		string endingPath = null;
		int endingNumber = -1;
		int chapter = -1;
		string desc = null;
		string nextString = null;
		
		foreach(ArgumentStruct argumentStruct in actionStruct.innerArgList) {
			if(argumentStruct.tokens != null && argumentStruct.tokens.Count > 0) {
				string token0 = argumentStruct.tokens[0];
				if(token0 == "챕터") {
					chapter = int.Parse(argumentStruct.tokens[1]);
				} else if(token0 == "엔딩경로") {
					endingPath = argumentStruct.tokens[1];
				} else if(token0 == "엔딩번호") {
					endingNumber = int.Parse(argumentStruct.tokens[1]);
				} else if(token0 == "다음") {
					nextString = argumentStruct.tokens[1];
				} else if(token0 == "설명") {
					// The description is the full outer argument of each nested action, one per
					// line, so it ends with a line break.
					StringBuilder sb = new StringBuilder();
					foreach(ActionStruct incActionStruct in argumentStruct.actionList) {
						sb.AppendLine(incActionStruct.fullOuterArgument.ToString());
					}
					desc = sb.ToString();
				}
			}
		}
		
		if(chapter == -1 || desc == null) {
			throw new LeParseError("챕터나 경로가 설정되어있지 않습니다.");
		}
		
		EndingInfo endingInfo = new EndingInfo(endingNumber, name, desc, endingPath, nextString);
		
		ChapterInfo chapterInfo = null;
		
		if(chapterInfoDict.ContainsKey(chapter)) {
			chapterInfo = chapterInfoDict[chapter];
		} else {
			chapterInfo = new ChapterInfo();
			chapterInfoDict.Add(chapter, chapterInfo);
		}
		
		chapterInfo.AddEnding(endingNumber, endingInfo);
	}
	
	private void Insert(ActionStruct actionStruct) {
		// Parses env/<name> with the same handlers, so an included file adds to the same chapters
		// and may include further files.
		string name = actionStruct.outerArgList[0];
		string path = folderName + "/"+ name;
		
		Parse(path);
	}
	
	public void OpenCGForPath(int chapter, string path) {
		if(chapterInfoDict.ContainsKey(chapter)) {
			ChapterInfo chapterInfo = chapterInfoDict[chapter];
			string[] names = chapterInfo.GetCgNameList();
			foreach(string name in names) {
				CgInfo cgInfo = chapterInfo.GetCgInfo(name);
				// Opens only the first unopened CG whose path matches, then saves once. Already
				// opened CGs are skipped, so repeated calls open further CGs that share the path.
				if(cgInfo.isOpen == false && cgInfo.Path.Equals(path)) {
					cgInfo.isOpen = true;
					Save();
					break;
				}
			}
		}
	}

	public void OpenCG(int chapter, string cgName) {
		if(chapterInfoDict.ContainsKey(chapter)) {
			ChapterInfo chapterInfo = chapterInfoDict[chapter];
			CgInfo cgInfo = chapterInfo.GetCgInfo(cgName);
			if(cgInfo != null) {
				cgInfo.isOpen = true;
				Save();
				return;
			}
		}
		
		// When the chapter lacks the CG, the same name is tried in chapter 1001; if neither has
		// it, nothing changes and nothing is saved.
		if(chapterInfoDict.ContainsKey(1001)) { //아무데서나
			ChapterInfo chapterInfo = chapterInfoDict[1001];
			CgInfo cgInfo = chapterInfo.GetCgInfo(cgName);
			if(cgInfo != null) {
				cgInfo.isOpen = true;
				Save();
				return;
			}
		}
	}

	public void OpenEnding(int chapter, int endingNumber) {
		// Unlike OpenCG, there is no fallback chapter; an unknown chapter or number is ignored
		// without saving.
		if(chapterInfoDict.ContainsKey(chapter)) {
			ChapterInfo chapterInfo = chapterInfoDict[chapter];
			EndingInfo endingInfo = chapterInfo.GetEndingInfo(endingNumber);
			if(endingInfo != null) {
				endingInfo.isOpen = true;
				Save();
			}
		}
	}
	
	public ChapterInfo GetChapterInfo(int chapter) {
		if(!chapterInfoDict.ContainsKey(chapter))
			return null;
		return chapterInfoDict[chapter];
	}
	
	public int[] GetChapterIndexList() {
		List<int> list = new List<int>();
		foreach(int chapter in chapterInfoDict.Keys) {
			list.Add(chapter);
		}
		return list.ToArray();
	}
    
	/// <summary>
	/// 기본 파일의 경로를 구한다.
	/// </summary>
	/// <param name="filename"></param>
	/// <returns>디바이스 기준 파일 경로</returns>
	public string pathForDocumentsFile(string filename) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return Path.Combine(Application.persistentDataPath, filename);
		} else if (Application.platform == RuntimePlatform.Android) {
			string path = Application.persistentDataPath; 
			// Android drops the last path segment, e.g. /a/b/files becomes /a/b, so the file sits
			// next to persistentDataPath rather than inside it.
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(path, filename);
		} else {
			string path = Application.dataPath;
			path += "/Resources";
			return Path.Combine(path, filename);
		}
	}
}
