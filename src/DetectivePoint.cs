/*
 * Holds a score source and per-stand positions for one point display, and serializes them. Point
 * reads the score afresh from the variable named by targetVariable on every access. Positions are
 * looked up by stand name, with defaultPosition kept separately, and targetDrawable is optional.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class DetectivePoint : LeIOInterface
{
    public string targetVariable; //실제 점수를 읽을 변수
    public string targetDrawable;
    public Vector2 defaultPosition;
    private Dictionary<string, Vector2> positionDict = new Dictionary<string, Vector2>();

    public DetectivePoint() { }

    /// <summary>
    /// Reads the variable, the position count and pairs, default x and y, then a flag and the
    /// optional drawable name, the same order Save writes. A point saved without a variable comes
    /// back with an empty string rather than null.
    /// </summary>
    public DetectivePoint(BinaryReader reader)
    {
        targetVariable = reader.ReadString();

        int size = reader.ReadInt32();
        for (int i = 0; i < size; i++)
        {
            string stand = reader.ReadString();
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();

            Vector2 pos = new Vector2(x, y);
            positionDict.Add(stand, pos);
        }

        defaultPosition = new Vector2();
        defaultPosition.x = reader.ReadSingle();
        defaultPosition.y = reader.ReadSingle();

        bool hasDrawableValue = reader.ReadBoolean();
        if (hasDrawableValue)
        {
            targetDrawable = reader.ReadString();
        }
    }

    public int Point
    {
        get
        {
            return LeVariableSaveHelper.Instance.GetValue(targetVariable).IntValue;
        }
    }

    public void SetPosition(string stand, Vector2 position)
    {
        if(positionDict.ContainsKey(stand))
        {
            positionDict[stand] = position;
            return;
        }

        positionDict.Add(stand, position);
    }

    public bool HasPosition(string stand)
    {
        return positionDict.ContainsKey(stand);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown stand, so check HasPosition first.
    /// </summary>
    public Vector2 GetPosition(string stand)
    {
        return positionDict[stand];
    }

    public void Save(BinaryWriter writer)
    {
        // A point made for an unknown name has no variable yet.
        writer.Write(targetVariable ?? string.Empty);

        int size = positionDict.Count;
        writer.Write(size);
        foreach (string key in positionDict.Keys)
        {
            writer.Write(key);
            Vector2 position = positionDict[key];
            writer.Write(position.x);
            writer.Write(position.y);
        }

        writer.Write(defaultPosition.x);
        writer.Write(defaultPosition.y);

        bool hasDrawableValue = (targetDrawable != null);
        writer.Write(hasDrawableValue);
        if (hasDrawableValue)
        {
            writer.Write(targetDrawable);
        }
    }
}
