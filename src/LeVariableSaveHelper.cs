/*
 * Keeps named string variables. The save format is a count followed by name and value pairs. Names
 * are trimmed on both lookup and insert, so " hp" and "hp" refer to the same entry.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class LeVariableSaveHelper : SaveHelper {

    private Dictionary<string, LeVariable> variableDictionary;

    private LeSaveManager saveManager;


    public LeVariableSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;
        variableDictionary = new Dictionary<string, LeVariable>();
    }

    public override int helperID
    {
        get
        {
            return 19;
        }
    }

    public static LeVariableSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.VariableSaveHelper;
        }
    }


    public override void Reset()
    {
        variableDictionary.Clear();
    }

    /// <summary>
    /// Adds without clearing, so a name already present or repeated in the stream throws
    /// ArgumentException; call Reset first.
    /// </summary>
    public override void Load(BinaryReader reader, int version)
    {
        int count = reader.ReadInt32();
        for (int i = 0; i < count; ++i)
        {
            string id = reader.ReadString();
            LeVariable obj = new LeVariable(reader);
            variableDictionary.Add(id, obj);
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        int count = variableDictionary.Count;
        writer.Write(count);
        foreach (string id in variableDictionary.Keys)
        {
            writer.Write(id);
            variableDictionary[id].Save(writer);
        }
    }


    /// <summary>
    /// A null name or an unknown name returns null.
    /// </summary>
    public LeVariable GetValue(string name) {
        if (name != null) {
            name = name.Trim();
            if (variableDictionary.ContainsKey(name)) {
                return variableDictionary[name];
            }
        }
        return null;
    }

    /// <summary>
    /// Trims both parts, so (" hp ", "10 ") stores "10" under "hp". An existing entry is updated in
    /// place, so any LeVariable already handed out sees the new value. A null name or value throws
    /// NullReferenceException.
    /// </summary>
    public void AddValue(string name, string value) {
        name = name.Trim();
        value = value.Trim();

        if (variableDictionary.ContainsKey(name)) {
            variableDictionary[name].value = value;
            return;
        }

        variableDictionary.Add(name, new LeVariable(value));
    }

}
