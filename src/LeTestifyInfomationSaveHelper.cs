/*
 * Keeps testimony records keyed by id. The save format is a count followed by id and record pairs,
 * and Load reads back the same layout.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LeTestifyInfomationSaveHelper : SaveHelper {

    private LeSaveManager saveManager;

    private Dictionary<string, LeTestifyInfomation> testifyInfomationDictionary = new Dictionary<string, LeTestifyInfomation>();


    public LeTestifyInfomationSaveHelper(LeSaveManager saveManager) {
        this.saveManager = saveManager;
    }


    public override int helperID {
        get {
            return 17;
        }
    }

    public static LeTestifyInfomationSaveHelper Instance {
        get {
            return LeSaveManager.Instance.TestifyInfomationSaveHelper;
        }
    }

    
    /// <summary>
    /// Load does not clear the dictionary itself, so this should run before loading again.
    /// </summary>
    public override void Reset() {
        testifyInfomationDictionary.Clear();
    }

    /// <summary>
    /// A duplicate id, whether repeated in the stream or already present, makes Dictionary.Add
    /// throw ArgumentException.
    /// </summary>
    public override void Load(BinaryReader reader, int version) {
        int count = reader.ReadInt32();
        for (int i = 0; i < count; ++i) {
            string id = reader.ReadString();
            LeTestifyInfomation obj = new LeTestifyInfomation(reader);
            testifyInfomationDictionary.Add(id, obj);
        }
    }

    protected override void _Save(BinaryWriter writer) {
        int count = testifyInfomationDictionary.Count;
        writer.Write(count);
        foreach (string id in testifyInfomationDictionary.Keys) {
            writer.Write(id);
            testifyInfomationDictionary[id].Save(writer);
        }
    }


    /// <summary>
    /// Never returns null: an unknown id creates an empty record and stores it, so a lookup also
    /// adds to what _Save writes.
    /// </summary>
    public LeTestifyInfomation GetTestifyInfomation(string id) {
        if (testifyInfomationDictionary.ContainsKey(id)) {
            return testifyInfomationDictionary[id];
        }
        LeTestifyInfomation obj = new LeTestifyInfomation(id);
        testifyInfomationDictionary.Add(id, obj);
        return obj;
    }

    /// <summary>
    /// Ids come out in the dictionary's enumeration order, which is not sorted.
    /// </summary>
    public string[] GetTestifyIdList() {
        List<string> list = new List<string>();
        foreach (string name in testifyInfomationDictionary.Keys) {
            list.Add(name);
        }
        return list.ToArray();
    }

}
