/*
 * Save helper with id 12 that keeps person records by id. Load reads a count and then id and
 * record pairs into the dictionary, and _Save writes the same layout. GetPersonInfomation creates
 * a record on first request, so lookups never come back empty.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class LePersonInfomationSaveHelper : SaveHelper
{
	/// <summary>
	/// LeSaveManager compares this with the id read at the head of each block to route that block
	/// here.
	/// </summary>
	public const int HELPERID = 12;

	private Dictionary<string, LePersonInfomation> personInfomationDictionary = new Dictionary<string, LePersonInfomation>();
	private LeSaveManager saveManager;

	public LePersonInfomationSaveHelper(LeSaveManager saveManager)
	{
		this.saveManager = saveManager;
	}

	public override int helperID
	{
		get
		{
			return HELPERID;
		}
	}

	/// <summary>
	/// Resolves through the LeSaveManager singleton, so the first access builds the whole manager.
	/// </summary>
	public static LePersonInfomationSaveHelper Instance
	{
		get
		{
			return LeSaveManager.Instance.PersonInfomationSaveHelper;
		}
	}

	public override void Reset()
	{
		personInfomationDictionary.Clear();
	}

	public override void Load(BinaryReader reader, int version)
	{
		int infomationCount = reader.ReadInt32();
		for (int n = 0; n < infomationCount; n++)
		{
			string id = reader.ReadString();
			LePersonInfomation info = new LePersonInfomation(reader);
			// Dictionary.Add throws on a repeated id; LeSaveManager resets the helper before each
			// Load.
			personInfomationDictionary.Add(id, info);
		}
	}

	protected override void _Save(BinaryWriter writer)
	{
		int infomationCount = personInfomationDictionary.Count;                           
		writer.Write(infomationCount);                                                    
		
		// Each record is preceded by its id, the same pairing Load expects.
		foreach (string id in personInfomationDictionary.Keys)
		{
			writer.Write(id);
			personInfomationDictionary[id].Save(writer);
		}
	}

	public LePersonInfomation GetPersonInfomation(string id)
	{
		if (personInfomationDictionary.ContainsKey(id)) {
			return personInfomationDictionary [id];
		}
		
		// A missing id gets a new record that is kept in the dictionary and written on the next
		// save.
		LePersonInfomation info = new LePersonInfomation(id);
		personInfomationDictionary.Add(id, info);											
		return info;
	}
	
	public string[] GetPersonIDList()
	{
		// Order follows the dictionary's enumeration order.
		List<string> keyList = new List<string>();
		foreach (string key in personInfomationDictionary.Keys)
		{
			keyList.Add(key);
		}
		return keyList.ToArray();
	}

}
