/*
 * A stage change that sets the stage's location rectangle. The rectangle is kept as four LeValues,
 * saved unflagged in the order x, y, width, height. Load reads them back in the same order.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class StageLocationChange : StageChange {

    private LeValue x;
    private LeValue y;
    private LeValue width;
    private LeValue height;

    public StageLocationChange(BinaryReader reader) {
        Load(reader);
    }

    public StageLocationChange(LeValue x, LeValue y, LeValue width, LeValue height) {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }


    /// <summary>
    /// Rebuilt from the current float values on each read, so OnChange always applies the latest
    /// numbers.
    /// </summary>
    private LeRect Location {
        get {
            return new LeRect(x.Float, y.Float, width.Float, height.Float);
        }
    }


    public override int Index {
        get {
            return 10;
        }
    }

    public override void OnChange(LeStageInfomation stageInfomation) {
        stageInfomation.Location = Location;
    }

    /// <summary>
    /// The values carry no presence flags, so all four must be non-null to save.
    /// </summary>
    protected override void _Save(BinaryWriter writer) {
        x.Save(writer);
        y.Save(writer);
        width.Save(writer);
        height.Save(writer);
    }

    public override void Load(BinaryReader reader) {
        x = new LeValue(reader);
        y = new LeValue(reader);
        width = new LeValue(reader);
        height = new LeValue(reader);
    }


    /// <summary>
    /// Produces the keyword and the four raw values separated by spaces, such as "장소위치 0 0 100 50".
    /// </summary>
    public override string ToString(int depth) {
        StringBuilder sb = new StringBuilder();
        sb.Append("장소위치 ").Append(x.RawString).Append(' ').Append(y.RawString).Append(' ').Append(width.RawString).Append(' ').Append(height.RawString);

        return sb.ToString();
    }
}
