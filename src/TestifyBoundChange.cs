/*
 * A testimony change that sets the record's bound rectangle. The rectangle is kept as four
 * LeValues, saved unflagged in the order x, y, width, height. Load reads them back in that order.
 */
using UnityEngine;
using System;
using System.IO;

public class TestifyBoundChange : TestifyChange {

    private LeValue x;
    private LeValue y;
    private LeValue width;
    private LeValue height;


    public TestifyBoundChange(BinaryReader reader) {
        Load(reader);
    }

    public TestifyBoundChange(LeValue x, LeValue y, LeValue width, LeValue height) {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }


    /// <summary>
    /// Rebuilt from the float values on each read, so OnChange applies the current numbers.
    /// </summary>
    private LeRect Bound {
        get {
            return new LeRect(x.Float, y.Float, width.Float, height.Float);
        }
    }


    public override int Index {
        get {
            return 5;
        }
    }

    public override void OnChange(LeTestifyInfomation testifyInfomation) {
        testifyInfomation.Bound = Bound;
    }

    /// <summary>
    /// The values carry no presence flags, so all four must be non-null to save.
    /// </summary>
    protected override void _Save(System.IO.BinaryWriter writer) {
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
    /// Produces "크기" followed by the four raw values separated by spaces, such as "크기 0 0 10 20".
    /// </summary>
    public override string ToString(int depth)
    {
        return "크기 " + x.RawString + " " + y.RawString + " " + width.RawString + " " + height.RawString;
    }
}
