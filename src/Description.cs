/*
 * Stores description texts by name, each with a visibility value, and serializes them for the save
 * system. LeDescriptionSaveHelper returns null for a missing name and offers an upsert. It writes
 * a count followed by name and record pairs. Load appends to the dictionary, so Reset must run
 * before reloading into a helper that already has entries.
 */
using System;
using System.IO;
using System.Collections.Generic;

public class LeDescription : LeIOInterface
{
    private string desc;
    /// <summary>
    /// A new description starts as GONE until Visibility is set; the reader constructor overwrites
    /// this with the saved value.
    /// </summary>
    private int visibility = LeVisibility.GONE;

    public LeDescription(string desc)
    {
        this.desc = desc;
    }

    public LeDescription(BinaryReader reader)
    {
        desc = reader.ReadString();
        visibility = reader.ReadInt32();
    }

    public string Description
    {
        get{ return desc; }
    }

    public int Visibility
    {
        get{ return visibility; }
        set{ visibility = value; }
    }

    public void Save(BinaryWriter writer)
    {
        // Text and then visibility, the order the reader constructor expects.
        writer.Write(desc);
        writer.Write(visibility);
    }
}

public class LeDescriptionSaveHelper : SaveHelper
{
    private Dictionary<string, LeDescription> descriptionDictionary;
    private LeSaveManager saveManager;

    public LeDescriptionSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;
        descriptionDictionary = new Dictionary<string, LeDescription>();
    }

    public override int helperID
    {
        get {
            return 6;
        }
    }

    public static LeDescriptionSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.DescriptionSaveHelper;
        }
    }

    public override void Reset()
    {
        descriptionDictionary.Clear();
    }

    public override void Load(BinaryReader reader, int version)
    {
        int size = reader.ReadInt32();
        for(int i = 0 ; i < size ; i++)
        {
            string id = reader.ReadString();
            LeDescription description = new LeDescription(reader);
            descriptionDictionary.Add(id,description);
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        int size = descriptionDictionary.Count;
        writer.Write(size);
        foreach(string key in descriptionDictionary.Keys)
        {
            writer.Write(key);
            descriptionDictionary[key].Save(writer);
        }
    }


    /// <summary>
    /// Unlike the clue and case helpers, a missing name returns null instead of creating an entry.
    /// </summary>
    public LeDescription GetDescription(String name)
    {
        if(descriptionDictionary.ContainsKey(name))
        {
            return descriptionDictionary[name];
        }
        else
        {
            return null;
        }
    }

    public void SetDescription(String name, LeDescription desc)
    {
        // Upsert: replaces the record stored under an existing name, or adds a new one.
        if(descriptionDictionary.ContainsKey(name))
        {
            descriptionDictionary[name] = desc;
        }
        else
        {
            descriptionDictionary.Add(name,desc);
        }
    }
}
