/*
 * Keeps every LeDrawable by name in one dictionary and is registered as helper 9. It saves the
 * dictionary as a count followed by name/drawable pairs, and Load adds them back. GetLeDrawable
 * creates and registers a drawable on first request, while TryGetLeDrawable only looks one up.
 * SetNull sets visible drawables that are not text windows to GONE, for all layers or for the
 * named ones, and returns their IDs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
//Save
public class LeDrawableSaveHelper : SaveHelper
{
    private Dictionary<String, LeDrawable> drawableDIctionary;
    private LeSaveManager saveManager;
    public LeDrawableSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;

        drawableDIctionary = new Dictionary<String, LeDrawable>();
    }
    public override int helperID
    {
        get
        {
            return 9;
        }
    }

    /// <summary>
    /// Goes through LeSaveManager.Instance, so it always returns the helper the manager currently
    /// holds.
    /// </summary>
    public static LeDrawableSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.DrawableSaveHelper;
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        int sizeContainer = drawableDIctionary.Count;
        writer.Write(sizeContainer);

        foreach (String key in drawableDIctionary.Keys)
        {
            writer.Write(key);
            drawableDIctionary[key].Save(writer);
        }
    }
    /// <summary>
    /// Adds to the existing entries without clearing them. Dictionary.Add throws ArgumentException
    /// for a name already present, so Reset should come first.
    /// </summary>
    public override void Load(BinaryReader reader, int version)
    {
        int sizeContainer = reader.ReadInt32();
        for (int i = 0; i < sizeContainer; i++)
        {
            String key = reader.ReadString();
            LeDrawable drawable = new LeDrawable(reader, version);
            drawableDIctionary.Add(key, drawable);
        }
    }

    public override void Reset()
    {
        drawableDIctionary.Clear();
    }

    /// <summary>
    /// A null or empty list affects every layer. Drawables already GONE are skipped, so a repeated
    /// layer ID adds nothing to the result. In the named branch each drawable must resolve to a
    /// layer, since Layer.ID is read directly.
    /// </summary>
    public String[] SetNull(params String[] layerIDList)
    {
        List<String> list = new List<string>();
        if (layerIDList == null || layerIDList.Length == 0)
        {
            foreach (LeDrawable drawable in drawableDIctionary.Values)
            {
                if (drawable.Visibility != LeVisibility.GONE && (drawable.obj is LeTextWindow) == false)
                {
                    drawable.Visibility = LeVisibility.GONE;
                    list.Add(drawable.ID);
                }
            }
        }
        else
        {
            foreach (String idName in layerIDList)
            {
                foreach (LeDrawable drawable in drawableDIctionary.Values)
                {
                    if (drawable.Layer.ID == idName && drawable.Visibility != LeVisibility.GONE && (drawable.obj is LeTextWindow) == false)
                    {
                        drawable.Visibility = LeVisibility.GONE;
                        list.Add(drawable.ID);
                    }
                }
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Returns null when the name is absent, after logging every key that starts with "UI".
    /// </summary>
    public LeDrawable TryGetLeDrawable(String name)
    {
        if (drawableDIctionary.ContainsKey(name))
        {
            return drawableDIctionary[name];
        }
        foreach (String key in drawableDIctionary.Keys)
        {
            if (key.StartsWith("UI"))
            {
                Debug.Log("key : " + key);
            }
        }
        return null;

    }

    /// <summary>
    /// Never returns null, because a missing name gets a fresh drawable that is stored under that
    /// name.
    /// </summary>
    public LeDrawable GetLeDrawable(String name)
    {
        if (drawableDIctionary.ContainsKey(name))
        {
            return drawableDIctionary[name];
        }
        LeDrawable drawable = new LeDrawable(name);
        drawableDIctionary.Add(name, drawable);
        return drawable;
    }

    /// <summary>
    /// Returns a snapshot of the keys, so later changes to the dictionary do not affect the array.
    /// </summary>
    public String[] NameList()
    {
        List<String> list = new List<string>();
        foreach (String key in drawableDIctionary.Keys)
        {
            list.Add(key);
        }
        return list.ToArray();
    }
}
