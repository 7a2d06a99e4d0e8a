/*
 * A condition with no data: it writes nothing after its index, its reader constructor reads
 * nothing, and IsCorrect returns true for any arguments.
 */
using UnityEngine;

public class LeStageMoveCondition : LeCondition {

    public LeStageMoveCondition() {
    }

    public LeStageMoveCondition(System.IO.BinaryReader reader) {
    }


    public override int Index {
        get {
            return CONDITION_STAGE_MOVE;
        }
    }

    public override bool IsCorrect(params object[] param) {
        return true;
    }

    protected override void _Save(System.IO.BinaryWriter writer) {
    }
}
