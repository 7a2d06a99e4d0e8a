/*
 * A trigger condition that holds a rectangle as four LeValues and is met when a point falls inside
 * it. IsCorrect takes the point as two boxed floats and tests it against the rectangle. The values
 * are saved and read back in the order x, y, width, height. When saved, they follow the condition
 * index that LeCondition.Save writes.
 */
using UnityEngine;

public class LeCameraCondition : LeCondition {

    private LeValue x;
    private LeValue y;
    private LeValue width;
    private LeValue height;


    public LeCameraCondition(LeValue x, LeValue y, LeValue width, LeValue height) {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Reads the four values in the same order _Save writes them. LeCondition.CreateCondition has
    /// already consumed the leading index before this runs.
    /// </summary>
    public LeCameraCondition(System.IO.BinaryReader reader) {
        this.x = new LeValue(reader);
        this.y = new LeValue(reader);
        this.width = new LeValue(reader);
        this.height = new LeValue(reader);
    }


    /// <summary>
    /// Built anew from the current float values on every read, so IsCorrect tests against whatever
    /// the LeValues hold at that moment.
    /// </summary>
    private LeRect Bound {
        get {
            return new LeRect(x.Float, y.Float, width.Float, height.Float);
        }
    }


    public override int Index {
        get {
            return CONDITION_CAMERA;
        }
    }

    /// <summary>
    /// Needs exactly two arguments, x then y, each a boxed float; any other count gives false.
    /// Unboxing to float fails on a boxed int or double, so passing 3 instead of 3f throws
    /// InvalidCastException rather than returning false.
    /// </summary>
    public override bool IsCorrect(params object[] param) {
        if (param.Length == 2) {
            float x_ = (float)param[0];
            float y_ = (float)param[1];
            return Bound.Contain(x_, y_);
        }
        return false;
    }

    /// <summary>
    /// The condition as the trigger's script line reads it: the keyword, then x, y, width, height.
    /// </summary>
    public override string ToString() {
        return "카메라 " + x.RawString + " " + y.RawString + " " + width.RawString + " " + height.RawString;
    }

    protected override void _Save(System.IO.BinaryWriter writer) {
        x.Save(writer);
        y.Save(writer);
        width.Save(writer);
        height.Save(writer);
    }
}
