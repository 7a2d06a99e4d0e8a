/*
 * Keeps triggers keyed by name. The save format is a count followed by name and trigger pairs, and
 * Load passes its version through to each trigger. GetTriggerList selects triggers by the Index of
 * their condition.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class LeTriggerSaveHelper : SaveHelper {

    private LeSaveManager saveManager;

    private Dictionary<string, LeTrigger> triggerDictionary = new Dictionary<string, LeTrigger>();


    public LeTriggerSaveHelper(LeSaveManager saveManager) {
        this.saveManager = saveManager;
    }


    public override int helperID {
        get {
            return 18;
        }
    }

    public static LeTriggerSaveHelper Instance {
        get {
            return LeSaveManager.Instance.TriggerSaveHelper;
        }
    }


    /// <summary>
    /// Load adds without clearing, so call this before reloading.
    /// </summary>
    public override void Reset() {
        triggerDictionary.Clear();
    }

    /// <summary>
    /// A name repeated in the stream, or already loaded, makes Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    public override void Load(BinaryReader reader, int version) {
        int count = reader.ReadInt32();
        for (int i = 0; i < count; ++i) {
            string name = reader.ReadString();
            LeTrigger obj = new LeTrigger(reader, version);
            triggerDictionary.Add(name, obj);
        }
    }

    protected override void _Save(BinaryWriter writer) {
        int count = triggerDictionary.Count;
        writer.Write(count);

        foreach (string name in triggerDictionary.Keys) {
            writer.Write(name);
            triggerDictionary[name].Save(writer);
        }
    }


    /// <summary>
    /// The first trigger stored under a name wins: adding again with the same name is ignored
    /// silently and does not replace it.
    /// </summary>
    public void AddTrigger(string name, LeTrigger obj) {
        if (triggerDictionary.ContainsKey(name)) {
            return;
        }
        triggerDictionary.Add(name, obj);
    }

    public void RemoveTrigger(string name) {
        if (triggerDictionary.ContainsKey(name)) {
            triggerDictionary.Remove(name);
        }
    }

    /// <summary>
    /// Returns null for an unknown name instead of throwing.
    /// </summary>
    public LeTrigger GetTrigger(string name) {
        if (triggerDictionary.ContainsKey(name)) {
            return triggerDictionary[name];
        }
        return null;
    }

    public bool TriggerFire(int triggerConditionType, int scriptIndex, params object[] param) {
        LeTrigger[] trigList = GetTriggerList(triggerConditionType);
        return false;
    }


    /// <summary>
    /// Matches on the condition's Index, so passing LeCondition.CONDITION_MINIMAP (2) returns every
    /// trigger with a minimap condition. A trigger whose Condition is null throws
    /// NullReferenceException here.
    /// </summary>
    public LeTrigger[] GetTriggerList(int triggerConditionType) {
        List<LeTrigger> result = new List<LeTrigger>();
        foreach (LeTrigger trigger in triggerDictionary.Values) {
            if (trigger.Condition.Index == triggerConditionType) {
                result.Add(trigger);
            }
        }
        return result.ToArray();
    }

    public string[] GetTriggerNameList() {
        List<string> list = new List<string>();
        foreach (string name in triggerDictionary.Keys) {
            list.Add(name);
        }
        return list.ToArray();
    }

}
