/*
 * Keeps a table of replacement strings and substitutes them for placeholders written as <<key>>.
 * Keys are stored without the angle brackets. The table is saved as a count followed by key and
 * value pairs.
 */
using System;
using System.IO;
using System.Collections.Generic;

public class LeConversionStringSaveHelper : SaveHelper
{
    private Dictionary<string, string> convertDictionary = new Dictionary<string, string>();

    private LeSaveManager saveManager;

    public LeConversionStringSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;
    }

    public override int helperID
    {
        get
        {
            return 5;
        }
    }

    public static LeConversionStringSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.ConversionStringSaveHelper;
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        int size = convertDictionary.Count;
        writer.Write(size);
        foreach(string key in convertDictionary.Keys)
        {
            string value = convertDictionary[key];
            writer.Write(key);
            writer.Write(value);
        }
    }

    public override void Load(BinaryReader reader, int version)
    {
        int size = reader.ReadInt32();
        for(int i = 0; i < size; i++)
        {
            string key = reader.ReadString();
            string value = reader.ReadString();
            convertDictionary.Add(key, value);
        }
    }

    public override void Reset()
    {
        convertDictionary.Clear();
    }

    public void SetConversionString(string beforeString, string afterString)
    {
        if(convertDictionary.ContainsKey(beforeString))
        {
            convertDictionary[beforeString] = afterString;
            return;
        }

        convertDictionary.Add(beforeString, afterString);
    }

    /// <summary>
    /// Trims the input and, when it is wrapped in &lt;&lt; and &gt;&gt;, strips two characters from
    /// each end and looks up the inner key. For "  &lt;&lt;hero&gt;&gt; " the trimmed length is 8,
    /// so Substring(2, 4) gives "hero". An unknown key returns the stripped key itself, and input
    /// that is not wrapped comes back trimmed.
    /// </summary>
    public string GetConvertableString(string beforeString)
    {
        if(beforeString == null) return null;
        beforeString = beforeString.Trim();
        if(IsConvertableString(beforeString))
        {
            // A qualifying string has at least four characters, because a three-character string
            // cannot both start with << and end with >>. So this length is never negative.
            int length = beforeString.Length - 4;
            beforeString = beforeString.Substring(2, length);
            if(convertDictionary.ContainsKey(beforeString))
            {
                return convertDictionary[beforeString];
            }
        }

        return beforeString;
    }

    private bool IsConvertableString(string str)
    {
        str = str.Trim();
        return str.StartsWith("<<") && str.EndsWith(">>");
    }
}
