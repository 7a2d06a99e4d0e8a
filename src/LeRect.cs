/*
 * An axis-aligned rectangle given by its corner x, y and its width and height, with value equality
 * so it can serve as a dictionary key. The reader constructor and Save share one layout of four
 * floats in the order x, y, width, height.
 */
using System.IO;
using System.Text;

using UnityEngine;

public class LeRect : LeIOInterface
{
    public float x;
    public float y;
    public float width;
    public float height;

    public LeRect()
    {
        x = 0;
        y = 0;
        width = 0;
        height = 0;
    }

    public LeRect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    public LeRect(BinaryReader reader)
    {
        x = reader.ReadSingle();
        y = reader.ReadSingle();

        width = reader.ReadSingle();
        height = reader.ReadSingle();
    }

    public LeRect(LeRect rect)
    {
        x = rect.x;
        y = rect.y;

        width = rect.width;
        height = rect.height;
    }

    public bool IsEmpty
    {
        get
        {
            // Only an exact zero counts as empty; a negative width or height does not.
            return width == 0 || height == 0;
        }
    }

    public bool Contain(float x, float y)
    {
        float left = this.x;
        float upper = this.y;
        float right = left + width;
        float bottom = upper + height;

        // Strict comparisons leave the edges out. For x 0, y 0, width 10, height 10, the point (5,
        // 5) is inside, but (0, 5) and (10, 5) are not.
        return x > left && x < right &&
                y > upper && y < bottom;
    }

    public void Save(BinaryWriter writer)
    {
        writer.Write(x);
        writer.Write(y);

        writer.Write(width);
        writer.Write(height);
    }

    public override bool Equals(object obj)
    {
        // Requires the exact same runtime type, so a subclass instance never equals a plain
        // LeRect.
        if (obj != null && obj.GetType() == this.GetType())
        {
            var rect = obj as LeRect;
            return x == rect.x && y == rect.y &&
                width == rect.width &&
                height == rect.height;
        }
        return false;
    }

    public override int GetHashCode()
    {
        // Folds each field as hash * 7 + fieldHash, starting from 13. For a rect whose fields are
        // all 0 this gives 13 * 7^4 = 31213; larger values wrap around in unchecked int
        // arithmetic.
        int hash = 13;
        hash = (hash * 7) + x.GetHashCode();
        hash = (hash * 7) + y.GetHashCode();
        hash = (hash * 7) + width.GetHashCode();
        hash = (hash * 7) + height.GetHashCode();
        return hash;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("x : ").Append(x).Append(", y : ").Append(y).Append(", width : ").Append(width).Append(", height : ").Append(height);
        return builder.ToString();
    }
}
