/*
 * Keeps detective points by name for the save system, as save helper 7. GetDetectivePoint creates
 * points on demand. Save writes a count followed by name and point pairs, Load reads them back in
 * the same form, and Reset empties the store.
 */
using System.IO;
using System.Collections.Generic;

public class LeDetectivePointSaveHelper : SaveHelper
{
    private Dictionary<string, DetectivePoint> pointDictionary;
    private LeSaveManager saveManager;

    public LeDetectivePointSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;
        pointDictionary = new Dictionary<string, DetectivePoint>();
    }
    public override int helperID
    {
        get { return 7; }
    }

    public static LeDetectivePointSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.DetectivePointSaveHelper;
        }
    }

    public override void Reset()
    {
        pointDictionary.Clear();
    }

    /// <summary>
    /// Load adds to whatever is already stored, so a name that is already present makes
    /// Dictionary.Add throw; calling Reset beforehand avoids this.
    /// </summary>
    public override void Load(BinaryReader reader, int version)
    {
        int pointCount = reader.ReadInt32();
        for (int i = 0; i < pointCount; ++i)
        {
            string name = reader.ReadString();
            DetectivePoint point = new DetectivePoint(reader);
            pointDictionary.Add(name, point);
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        int pointCount = pointDictionary.Count;
        writer.Write(pointCount);
        // Each point's name comes just before its data, which is the order Load expects.
        foreach(string key in pointDictionary.Keys)
        {
            writer.Write(key);
            pointDictionary[key].Save(writer);
        }
    }

    /// <summary>
    /// A missing name creates and stores an empty point, so a lookup by itself adds an entry that
    /// the next save will write.
    /// </summary>
    public DetectivePoint GetDetectivePoint(string name)
    {
        if (pointDictionary.ContainsKey(name))
        {
            return pointDictionary[name];
        }
        DetectivePoint newPoint = new DetectivePoint();
        pointDictionary.Add(name, newPoint);
        return newPoint;
    }
}
