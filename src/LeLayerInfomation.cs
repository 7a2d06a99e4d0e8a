/*
 * Stores an x/y float position for each layer, keyed by layer name. LeLayerInfomationSaveHelper,
 * helper 11, saves them as a count followed by name/record pairs and reads them back the same way.
 * LayerPositionChange.OnChange uses GetLayerInfomation and SetLayerInfomation to create or update
 * a layer's record.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
//save

public class LeLayerInfomation
{
    public float x;
    public float y;

    /// <summary>
    /// A record with no stored position sits at (0, 0).
    /// </summary>
    public LeLayerInfomation()
    {
        this.x = 0.0f;
        this.y = 0.0f;
    }
    public LeLayerInfomation(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Reads x and then y, the order Save writes them.
    /// </summary>
    public LeLayerInfomation(BinaryReader reader)
    {
        x = reader.ReadSingle();
        y = reader.ReadSingle();
    }

    public void Save(BinaryWriter writer)
    {
        writer.Write(x);
        writer.Write(y);
    }
}
public class LeLayerInfomationSaveHelper : SaveHelper
{
    private Dictionary<String, LeLayerInfomation> layerInfomationDictionary;

    private LeSaveManager saveManager;

    public LeLayerInfomationSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;

        layerInfomationDictionary = new Dictionary<String, LeLayerInfomation>();
    }
    public override int helperID
    {
        get
        {
            return 11;
        }
    }

    public static LeLayerInfomationSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.LayerInfomationSaveHelper;
        }
    }

    public override void Reset()
    {
        layerInfomationDictionary.Clear();
    }
    /// <summary>
    /// Adds to existing entries. Dictionary.Add throws ArgumentException if a name is already
    /// present, so call Reset before a fresh load.
    /// </summary>
    public override void Load(BinaryReader reader, int version)
    {
        int containerSize = reader.ReadInt32();
        for (int i = 0; i < containerSize; i++)
        {
            String key = reader.ReadString();
            LeLayerInfomation layerInfomation = new LeLayerInfomation(reader);
            layerInfomationDictionary.Add(key, layerInfomation);
        }
    }

    /// <summary>
    /// Writes the layout Load expects: a count, then each name followed by its two floats.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        int layerInfomationCount = layerInfomationDictionary.Count;

        writer.Write(layerInfomationCount);

        foreach (String key in layerInfomationDictionary.Keys)
        {
            writer.Write(key);
            layerInfomationDictionary[key].Save(writer);
        }
    }

    /// <summary>
    /// Returns null for an unknown name and does not create a record, so callers decide whether to
    /// add one.
    /// </summary>
    public LeLayerInfomation GetLayerInfomation(String name)
    {
        if (layerInfomationDictionary.ContainsKey(name))
        {
            return layerInfomationDictionary[name];
        }
        return null;
    }

    /// <summary>
    /// Replaces the record for an existing name, or adds one for a new name.
    /// </summary>
    public void SetLayerInfomation(String name, LeLayerInfomation layerInfomation)
    {
        if (layerInfomationDictionary.ContainsKey(name))
        {
            layerInfomationDictionary[name] = layerInfomation;
            return;
        }

        layerInfomationDictionary.Add(name, layerInfomation);
    }
}
