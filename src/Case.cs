/*
 * Holds case records keyed by string id, and a change that points a case at a target object.
 * CaseTargetChange stores an optional LeObjectKey, saves it as a presence flag followed by the
 * key, and on OnChange copies it into a LeCaseInfomation's ObjectKey. LeCaseInfomationSaveHelper
 * keeps the records in a dictionary and creates a record on the first lookup of an id. It
 * serializes the records as a count followed by id and record pairs. Load appends to the
 * dictionary, so Reset must run before reloading into a helper that already has entries.
 */
using System;
using System.IO;
using System.Collections.Generic;

public class CaseTargetChange : CaseChange
{
    private LeObjectKey targetKey;

    public CaseTargetChange(BinaryReader reader)
    {
        Load(reader);
    }

    public CaseTargetChange(LeObjectKey targetKey)
    {
        this.targetKey = targetKey;
    }

    public override int Index
    {
        get
        {
            return 9;
        }
    }

    public override void OnChange(LeCaseInfomation caseInfomation)
    {
        // Overwrites the key every time, including with null when the change was loaded with its
        // flag false.
        caseInfomation.ObjectKey = targetKey;
    }

    protected override void _Save(BinaryWriter writer)
    {
        // The boolean flag lets a null key round-trip. Load reads the same flag before deciding
        // whether to build a key, so the two methods must stay in step.
        bool hasTarget = (targetKey != null);
        writer.Write(hasTarget);
        if(hasTarget) targetKey.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
        bool hasTarget = reader.ReadBoolean();
        if(hasTarget) targetKey = new LeObjectKey(reader);
    }

    public override string ToString(int depth)
    {
        return "대상 " + targetKey.Tag + " " + targetKey.RAW_ID;
    }
}


public class LeCaseInfomation : LeAbstractInfomation
{
    private int caseNumber = 0;

    public LeCaseInfomation(string id) : base(id)
    {
    }

    public LeCaseInfomation(BinaryReader reader) : base(reader)
    {
        // Base fields are read first, matching Save, which writes the base part before caseNumber.
        caseNumber = reader.ReadInt32();
    }

    public int CaseNumber
    {
        get{ return caseNumber; }
        set{ caseNumber = value; }
    }

    public override void Save(BinaryWriter writer)
    {
        base.Save(writer);
        writer.Write(caseNumber);
    }
}

public class LeCaseInfomationSaveHelper : SaveHelper
{
    private Dictionary<string, LeCaseInfomation> caseInfomationDictionary = new Dictionary<string, LeCaseInfomation>();
    private LeSaveManager saveManager;

    public LeCaseInfomationSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;
    }

    public override int helperID
    {
        get
        {
            return 2;
        }
    }

    public static LeCaseInfomationSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.CaseInfomationSaveHelper;
        }
    }

    public override void Reset()
    {
        caseInfomationDictionary.Clear();
    }

    public override void Load(BinaryReader reader, int version)
    {
        int size = reader.ReadInt32();
        for(int i = 0; i < size; i++)
        {
            string id = reader.ReadString();
            LeCaseInfomation caseInfomation = new LeCaseInfomation(reader);
            caseInfomationDictionary.Add(id, caseInfomation);
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        int size = caseInfomationDictionary.Count;
        writer.Write(size);
        foreach(string keyString in caseInfomationDictionary.Keys)
        {
            writer.Write(keyString);
            caseInfomationDictionary[keyString].Save(writer);
        }
    }

    /// <summary>
    /// Get-or-create: an unknown id gets a new record that is stored at once, so the next save also
    /// writes it.
    /// </summary>
    public LeCaseInfomation GetCaseInfomation(string id)
    {
        if(caseInfomationDictionary.ContainsKey(id))
        {
            return caseInfomationDictionary[id];
        }
        else
        {
            LeCaseInfomation caseInfomation = new LeCaseInfomation(id);
            caseInfomationDictionary.Add(id, caseInfomation);
            return caseInfomation;
        }
    }

    public string[] GetCaseIDList()
    {
        List<string> idList = new List<string>();
        foreach(string key in caseInfomationDictionary.Keys)
        {
            idList.Add(key);
        }
        return idList.ToArray();
    }
}
