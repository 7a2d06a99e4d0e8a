/*
 * Keeps a table of up to 46 save slots, persisted in its own index file, and writes or reads whole
 * game states through an ordered list of save helpers. A slot file is a run of blocks, each
 * beginning with a helper id and a version. Save has each listed helper write its block, and Load
 * hands each block to the helper with the matching id after resetting it. Every Save ends by
 * rewriting the index through SaveThis. If the index cannot be read at startup, the first Instance
 * access rebuilds the table by scanning save0 to save45 with Remake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

// Save 폴더에 저장된 File 인스턴스들들을 옮겨다니며 save와 load를 할 수 있도록 하는 클래스이다.
public class LeSaveManager
{
	/// <summary>
	/// Slot summary handed to callers by GetSaveInfomationList; it carries no file path, so callers
	/// load by slot index.
	/// </summary>
	public class SaveInfomation
	{
		public string thumbPath;
		public System.DateTime time;
		public int chapterIndex;
	}
	/// <summary>
	/// Per-slot record stored in the index file. The saveInfo snapshot is created on first request.
	/// The ThumbPath, ChapterIndex and SaveTime setters copy new values into it, so a snapshot
	/// already handed out stays current.
	/// </summary>
	private class SaveFileInfomation
	{
		private string thumbPath;
		private string filePath;
		/// <summary>
		/// Held as the long from DateTime.ToBinary so it can be written and read as a single Int64.
		/// </summary>
		private long time;
		private int chapterIndex;
		SaveInfomation cachedInfo;

		public SaveFileInfomation (string filePath, string thumbPath, int chapterIndex)
		{
			this.filePath = filePath;
			this.thumbPath = thumbPath;
			this.chapterIndex = chapterIndex;
			// A new record is stamped with the current local time; Remake relies on this for
			// rebuilt slots.
			time = System.DateTime.Now.ToBinary ();
		}

		/// <summary>
		/// Reads fields in the order Save writes them: thumbnail path, file path, chapter index,
		/// time.
		/// </summary>
		public SaveFileInfomation (BinaryReader reader)
		{
			thumbPath = reader.ReadString ();
			filePath = reader.ReadString ();
			chapterIndex = reader.ReadInt32 ();
			time = reader.ReadInt64 ();
		}
		
		public string ThumbPath {
			get {
				return thumbPath;
			}
			set {
				thumbPath = value;

				if (cachedInfo != null) {
					cachedInfo.thumbPath = ThumbPath;
				}
			}
		}
		
		public int ChapterIndex {
			get {
				return chapterIndex;
			}
			set {
				chapterIndex = value;
				if (cachedInfo != null) {
					cachedInfo.chapterIndex = ChapterIndex;
				}
			}
		}
		
		public string SaveFilePath {
			get {
				return filePath;
			}
			// Not mirrored into cachedInfo because SaveInfomation has no path field.
			set {
				filePath = value;
			}
		}

		public System.DateTime SaveTime {
			get {
				return System.DateTime.FromBinary (time);
			}
			set {
				time = value.ToBinary ();
				if (cachedInfo != null) {
					cachedInfo.time = value;
				}
			}
		}

		public SaveInfomation saveInfo {
			get {
				if (cachedInfo == null) {
					cachedInfo = new SaveInfomation ();
					cachedInfo.thumbPath = ThumbPath;
					cachedInfo.time = SaveTime;
					cachedInfo.chapterIndex = chapterIndex;
				}
				return cachedInfo;
			}
		}

		public void Save (BinaryWriter writer)
		{
			writer.Write (thumbPath);
			writer.Write (filePath);
			writer.Write (chapterIndex);
			writer.Write (time);
		}
	}
	
	private static readonly string SAVE_MANAGER_FILE_NAME = "saveManager";
	private static readonly string SAVE_MANAGER_FILE_EXTENSION = ".le";
	private static readonly string SAVE_MANAGER_FILE_FULLNAME = SAVE_MANAGER_FILE_NAME + SAVE_MANAGER_FILE_EXTENSION;
	
	/// <summary>
	/// Slot count; valid slot indices are 0 to 45. The index file, Remake's file names and
	/// GetSaveInfomationList all use this bound.
	/// </summary>
	private static readonly int MAX_SAVE_FILE_COUNT = 46;
	private static volatile LeSaveManager instance;
	private static object syncObj = new object ();
	private LeDictionarySaveHelper dictionarySaveHelper;
	private LeConversionStringSaveHelper conversionStringSaveHelper;
	private LeCompoundInfomationSaveHelper compoundInfomationSaveHelper;
	private LePersonInfomationSaveHelper personInfomationSaveHelper;
	private LeCaseInfomationSaveHelper caseInfomationSaveHelper;
	private LeClueInfomationSaveHelper clueInfomationSaveHelper;
	private LeTestifyInfomationSaveHelper testifyInfomationSaveHelper;
	private LeDescriptionSaveHelper descriptionSaveHelper;
	private LeSoundSaveHelper soundSaveHelper;
	private LeDrawableSaveHelper drawableSaveHelper;
	private LeVariableSaveHelper variableSaveHelper;
	private LeFontSaveHelper fontSaveHelper;
	private LeStageInfomationSaveHelper stageInfomationSaveHelper;
	private LeAreaInfomationSaveHelper areaInfomationSaveHelper;
	private LeLayerInfomationSaveHelper layerInfomationSaveHelper;
	private LeSimpleScriptSaveHelper simpleScriptSaveHelper;
	private LeDetectivePointSaveHelper detectivePointSaveHelper;
	private LeTriggerSaveHelper triggerSaveHelper;
	private LeSceneSaveHelper sceneSaveHelper;

	/// <summary>
	/// Set by the constructor when the index file fails to parse; Instance runs Remake once and
	/// clears it.
	/// </summary>
	private bool needRemake;
	/// <summary>
	/// Order here is the order blocks are written into a slot file by Save. Load and Remake find
	/// helpers by helperID, not by position.
	/// </summary>
	private List<SaveHelper> helperList = new List<SaveHelper> ();
	private SaveFileInfomation[] saveList = new SaveFileInfomation[MAX_SAVE_FILE_COUNT];

	/// <summary>
	/// Serializes writes of the index file in SaveThis.
	/// </summary>
	private object lockThis = new object ();
	
	private LeSaveManager ()
	{
		Debug.Log ("LeSaveManager ()");
		dictionarySaveHelper = new LeDictionarySaveHelper (this);
		conversionStringSaveHelper = new LeConversionStringSaveHelper (this);
		compoundInfomationSaveHelper = new LeCompoundInfomationSaveHelper (this);
		personInfomationSaveHelper = new LePersonInfomationSaveHelper (this);
		caseInfomationSaveHelper = new LeCaseInfomationSaveHelper (this);
		clueInfomationSaveHelper = new LeClueInfomationSaveHelper (this);
		testifyInfomationSaveHelper = new LeTestifyInfomationSaveHelper (this);
		descriptionSaveHelper = new LeDescriptionSaveHelper (this);
		soundSaveHelper = new LeSoundSaveHelper (this);
		drawableSaveHelper = new LeDrawableSaveHelper (this);
		variableSaveHelper = new LeVariableSaveHelper (this);
		fontSaveHelper = new LeFontSaveHelper (this);
		stageInfomationSaveHelper = new LeStageInfomationSaveHelper (this);
		areaInfomationSaveHelper = new LeAreaInfomationSaveHelper (this);
		layerInfomationSaveHelper = new LeLayerInfomationSaveHelper (this);
		simpleScriptSaveHelper = new LeSimpleScriptSaveHelper (this);
		detectivePointSaveHelper = new LeDetectivePointSaveHelper (this);
		triggerSaveHelper = new LeTriggerSaveHelper (this);
		sceneSaveHelper = new LeSceneSaveHelper ();

		helperList.Add (dictionarySaveHelper);
		helperList.Add (conversionStringSaveHelper);
		helperList.Add (personInfomationSaveHelper);
		helperList.Add (caseInfomationSaveHelper);
		helperList.Add (clueInfomationSaveHelper);
		helperList.Add (testifyInfomationSaveHelper);
		helperList.Add (descriptionSaveHelper);
		helperList.Add (soundSaveHelper);
		helperList.Add (drawableSaveHelper);
		helperList.Add (variableSaveHelper);
		helperList.Add (fontSaveHelper);
		helperList.Add (stageInfomationSaveHelper);
		helperList.Add (areaInfomationSaveHelper);
		helperList.Add (layerInfomationSaveHelper);
		helperList.Add (simpleScriptSaveHelper);
		helperList.Add (detectivePointSaveHelper);
		helperList.Add (triggerSaveHelper);
		helperList.Add (sceneSaveHelper);
		
		// Restore
		if (File.Exists (pathForDocumentsFile (SAVE_MANAGER_FILE_FULLNAME))) {
			// The index file holds a slot count followed by that many pairs of slot index and
			// SaveFileInfomation record.
			FileStream fileStream = File.Open (pathForDocumentsFile (SAVE_MANAGER_FILE_FULLNAME), FileMode.Open);
			BinaryReader reader = new BinaryReader (fileStream);

			try {
				int filesCount = reader.ReadInt32 ();
				for (int n = 0; n < filesCount; n++) {
					int j = reader.ReadInt32 ();
					// The stored slot index is used directly. A value outside 0 to 45 throws
					// IndexOutOfRangeException, which the catch below turns into a rebuild.
					saveList [j] = new SaveFileInfomation (reader);
				}
				reader.Close ();
			} catch (System.Exception) {
				// Any read failure, such as a truncated file, marks the table for rebuilding;
				// Remake replaces whatever slots were filled before the failure.
				needRemake = true;
				fileStream.Close ();
			}
		}
	}
	
	public static LeSaveManager Instance {
		get {
			if (instance == null) {
				lock (syncObj) {
					if (instance == null)
						instance = new LeSaveManager ();
				
					// Checked only on the access that constructed the instance, since the outer
					// null test skips this block afterwards.
					if (instance.needRemake == true) {
						instance.Remake ();
						instance.needRemake = false;
					}
				}
			}
			
			return instance;
		}
	}
	
	public LeDictionarySaveHelper DictionarySaveHelper {
		get{
			return dictionarySaveHelper;
		}
	}
	
	public LeConversionStringSaveHelper ConversionStringSaveHelper {
		get{
			return conversionStringSaveHelper;
		}
	}
	
	public LeCompoundInfomationSaveHelper CompoundInfomationSaveHelper {
		get{
			return compoundInfomationSaveHelper;
		}
	}
	
	public LePersonInfomationSaveHelper PersonInfomationSaveHelper {
		get{
			return personInfomationSaveHelper;
		}
	}
	
	public LeCaseInfomationSaveHelper CaseInfomationSaveHelper {
		get{
			return caseInfomationSaveHelper;
		}
	}
	
	public LeClueInfomationSaveHelper ClueInfomationSaveHelper {
		get{
			return clueInfomationSaveHelper;
		}
	}
	
	public LeTestifyInfomationSaveHelper TestifyInfomationSaveHelper {
		get{
			return testifyInfomationSaveHelper;
		}
	}
	
	public LeDescriptionSaveHelper DescriptionSaveHelper {
		get{
			return descriptionSaveHelper;
		}
	}
	
	public LeSoundSaveHelper SoundSaveHelper {
		get{
			return soundSaveHelper;
		}
	}
	
	public LeDrawableSaveHelper DrawableSaveHelper {
		get{
			return drawableSaveHelper;
		}
	}
	
	public LeVariableSaveHelper VariableSaveHelper {
		get{
			return variableSaveHelper;
		}
	}
	
	public LeFontSaveHelper FontSaveHelper {
		get{
			return fontSaveHelper;
		}
	}

	public LeStageInfomationSaveHelper StageInfomationSaveHelper {
		get{
			return stageInfomationSaveHelper;
		}
	}
	
	public LeAreaInfomationSaveHelper AreaInfomationSaveHelper {
		get{
			return areaInfomationSaveHelper;
		}
	}
	
	public LeLayerInfomationSaveHelper LayerInfomationSaveHelper {
		get{
			return layerInfomationSaveHelper;
		}
	}
	
	public LeSimpleScriptSaveHelper SimpleScriptSaveHelper {
		get{
			return simpleScriptSaveHelper;
		}
	}
	
	public LeDetectivePointSaveHelper DetectivePointSaveHelper {
		get{
			return detectivePointSaveHelper;
		}
	}
	
	public LeTriggerSaveHelper TriggerSaveHelper {
		get{
			return triggerSaveHelper;
		}
	}
	
	public LeSceneSaveHelper SceneSaveHelper {
		get{
			return sceneSaveHelper;
		}
	}

	/// <summary>
	/// Rebuilds the slot table from the slot files named save0 to save45, reading each file block
	/// by block. Blocks before the scene block are loaded into their helper only to move the stream
	/// past them, with a Reset before and after so no data remains. At the block handled by the
	/// LeSceneSaveHelper, only the chapter index is read and scanning of that file stops. The index
	/// file is then rewritten.
	/// </summary>
	private void Remake ()
	{
		saveList = new SaveFileInfomation[MAX_SAVE_FILE_COUNT];
		
		for (int i = 0; i < MAX_SAVE_FILE_COUNT; i++) {
			string fileName = "save" + i;
			string filePath = pathForDocumentsFile (fileName);
			if (File.Exists (filePath)) {
				FileStream fileStream = File.Open (filePath, FileMode.Open);
				BinaryReader reader = new BinaryReader (fileStream);

				bool exit = false;
				
				// Stops at end of stream; a file without the scene block leaves its slot null.
				while (reader.BaseStream.Position != reader.BaseStream.Length) {
					int helperID = reader.ReadInt32 ();
					int version = reader.ReadInt32 ();

					foreach (SaveHelper helper in helperList) {
						if (helper.helperID == helperID) {
							helper.Reset ();

							// This id is the block handled by the scene helper cast below.
							if (helperID == 13) {
								LeSceneSaveHelper newHelper = (LeSceneSaveHelper)helper;
								int chapterIndex = newHelper.GetChapterIndex (reader, version);
								// Rebuilt records get an empty thumbnail path and, from the
								// constructor, the current time.
								saveList [i] = new SaveFileInfomation (filePath, string.Empty, chapterIndex);
								exit = true;
							} else {
								helper.Load (reader, version);
							}
							helper.Reset ();
							break;
						}
					}
					
					if (exit == true) {
						break;
					}
				}

				reader.Close ();
			}
		}
		
		SaveThis ();
	}
	
	/// <summary>
	/// Rewrites the index file from scratch; FileMode.Create truncates any old content.
	/// </summary>
	private void SaveThis ()
	{
		lock (lockThis) {
			FileStream fileStream = new FileStream (pathForDocumentsFile (SAVE_MANAGER_FILE_FULLNAME), FileMode.Create);
			BinaryWriter writer = new BinaryWriter (fileStream);

			// 사용되는 슬롯의 개수를 알아낸다.
			int usingFileNum = 0;
			for (int i = 0; i < MAX_SAVE_FILE_COUNT; i++) {
				if (saveList [i] != null) {
					usingFileNum++;
				}
			}

			// 사용되는 슬롯의 개수만큼을 파일에 쓴다.
			writer.Write (usingFileNum);
		
			// 사용되는 슬롯의 개수만큼 반복하여 쓴다.
			for (int i = 0; i < MAX_SAVE_FILE_COUNT; i++) {
				// For example, with slots 0 and 5 in use the file holds 2, then 0 and its record,
				// then 5 and its record.
				if (saveList [i] != null) {
					// 슬롯번호를 기록한다.
					writer.Write (i);
					// 슬롯 정보를 쓴다.
					saveList [i].Save (writer);
				}
			}
			writer.Close ();
		}
	}
	
	/// <summary>
	/// Returns an array of 46 positions aligned with slot indices, null for empty slots. Entries
	/// are the cached snapshot objects, so a later Save to a slot updates an entry already
	/// returned.
	/// </summary>
	public SaveInfomation[] GetSaveInfomationList ()
	{
		SaveInfomation[] infos = new SaveInfomation[MAX_SAVE_FILE_COUNT];

		for (int i = 0; i < MAX_SAVE_FILE_COUNT; i++) {
			if (saveList [i] != null) {
				infos [i] = saveList [i].saveInfo;
			}
		}
		return infos;
	}
	
	public void Save (int index, string path, string thumbPath)
	{
		// The chapter index is taken from the engine at save time and stored in the slot record.
		int chapterIndex = LEngine.Instance.CurrentChapterIndex;

		// An existing record is updated in place so any snapshot handed out reflects the new path,
		// thumbnail, time and chapter. An index outside 0 to 45 throws before any file is written.
		if (saveList [index] != null) {
			saveList [index].SaveFilePath = path;
			saveList [index].ThumbPath = thumbPath;
			saveList [index].SaveTime = System.DateTime.Now;
			saveList [index].ChapterIndex = chapterIndex;
		} else {
			saveList [index] = new SaveFileInfomation (path, thumbPath, chapterIndex);
		}
			
		// path is resolved by pathForDocumentsFile; FileMode.Create overwrites an existing slot
		// file.
		FileStream fileStream = new FileStream (pathForDocumentsFile (path), FileMode.Create);
		BinaryWriter writer = new BinaryWriter (fileStream);
		// Blocks are written in helperList order.
		foreach (SaveHelper helper in helperList) {
			helper.Save (writer);
		}
		writer.Close ();
		
		// The index file is rewritten only after the slot file is closed.
		SaveThis ();
	}

	public void Load (int index)
	{
		// An empty slot has a null record here and throws NullReferenceException.
		FileStream fileStream = new FileStream (pathForDocumentsFile (saveList [index].SaveFilePath), FileMode.Open);
		BinaryReader reader = new BinaryReader (fileStream);
		// Reads until end of stream. The header read here holds only a helper id and version, so
		// each helper's Load must consume exactly its own block for the next header to line up.
		while (reader.BaseStream.Position != reader.BaseStream.Length) {
			int helperID = reader.ReadInt32 ();
			int version = reader.ReadInt32 ();
			foreach (SaveHelper helper in helperList) {
				if (helper.helperID == helperID) {
					helper.Reset ();
					helper.Load (reader, version);
					break;
				}
			}
		}
		reader.Close ();
	}
	
	public void Init ()
	{
		// Clears every helper in helperList without touching slot files or the index.
		foreach (SaveHelper helper in helperList) {
			helper.Reset ();
		}
	}
	
	// 제품 버전에 따른 저장소를 반환하는 함수
	public string pathForDocumentsFile (string filename)
	{
		// iOS uses persistentDataPath itself, Android uses the parent folder of
		// persistentDataPath, and other platforms use the parent of dataPath. For example, a
		// dataPath of /Game/App_Data gives /Game/saveManager.le for the index file.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return Path.Combine (Application.persistentDataPath, filename);
		} else if (Application.platform == RuntimePlatform.Android) {
			string path = Application.persistentDataPath;
			path = path.Substring (0, path.LastIndexOf ('/'));
			return Path.Combine (path, filename);
		} else {
			string path = Application.dataPath;
			path = path.Substring (0, path.LastIndexOf ('/'));
			return Path.Combine (path, filename);
		}
	}
}
