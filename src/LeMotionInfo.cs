/*
 * Holds a transform snapshot (position, rotation angle, scale and a size) and round-trips it
 * through binary streams. The reader constructor and Save use the same order: seven floats then
 * two ints, 36 bytes in all. Changing one of them requires the same change in the other.
 */
using System.IO;

using UnityEngine;

public class LeMotionInfo
{
    public Vector3 pos = new Vector3(0, 0, 0);
    public float rot = 0;
    public Vector3 scale = new Vector3(1, 1, 1);
    public int width = -1;
    public int height = -1;

    public LeMotionInfo()
    {
        
    }

    public LeMotionInfo(BinaryReader reader)
    {
        pos.x = reader.ReadSingle();
        pos.y = reader.ReadSingle();
        pos.z = reader.ReadSingle();

        rot = reader.ReadSingle();

        scale.x = reader.ReadSingle();
        scale.y = reader.ReadSingle();
        scale.z = reader.ReadSingle();

        width = reader.ReadInt32();
        height = reader.ReadInt32();
    }

    public void Save(BinaryWriter writer)
    {
        writer.Write(pos.x);
        writer.Write(pos.y);
        writer.Write(pos.z);

        writer.Write(rot);

        writer.Write(scale.x);
        writer.Write(scale.y);
        writer.Write(scale.z);

        writer.Write(width);
        writer.Write(height);
    }
}
