/*
 * Stores string pairs by name for the save system, as save helper 8, with lookups that return a
 * string or a boolean. Save writes the count and then each key and value, and Load reads them back
 * in that order.
 */
using System.IO;
using System.Collections.Generic;

public class LeDictionarySaveHelper : SaveHelper
{
	Dictionary<string, string> dict;
	
	public LeDictionarySaveHelper(LeSaveManager saveManager)
	{
		dict = new Dictionary<string, string>();
	}
    public override int helperID
    {
        get { return 8; }
    }
	
	public static LeDictionarySaveHelper Instance
	{
		get
		{
			return LeSaveManager.Instance.DictionarySaveHelper;
		}
	}
	
	public override void Reset()
	{
		dict.Clear();
	}

    /// <summary>
    /// Load adds to the existing entries, so a key already present makes Dictionary.Add throw
    /// unless Reset has cleared the store.
    /// </summary>
    public override void Load(BinaryReader reader, int version)
    {
        int count = reader.ReadInt32();
        for(int i = 0; i < count; ++i)
        {
            string key = reader.ReadString();
            string value = reader.ReadString();
            dict.Add(key, value);
        }
    }
	
	protected override void _Save(BinaryWriter writer)
	{
		int count = dict.Count;
		writer.Write(count);
		foreach(string key in dict.Keys)
		{
			writer.Write(key);
			writer.Write(dict[key]);
		}
	}
	
	/// <summary>
	/// A name that is not stored gives null rather than throwing.
	/// </summary>
	public string GetStringValue(string name)
	{
		if( dict.ContainsKey(name))
		{
			return dict[name];
		}
		return null;
	}
	
	/// <summary>
	/// Returns true only when the stored text parses as a boolean true, such as "True" or "true"; a
	/// missing name, "False" or text that does not parse all give false.
	/// </summary>
	public bool GetBoolValue(string name)
	{
		string value = GetStringValue(name);
		if (value != null)
		{
			bool output = false;
			if(bool.TryParse(value, out output) && output)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Inserts a new name or overwrites an existing one, so unlike Load a repeated name never
	/// throws.
	/// </summary>
	public void SetValue(string name, string value)
	{
		if( dict.ContainsKey(name))
		{
			dict[name] = value;
		}
		else
		{
			dict.Add(name, value);
		}
	}
}
