/*
 * Base class for trigger conditions, with a tagged binary format: Save writes the subclass Index
 * as an int, then the subclass data. CreateCondition reads that int and passes the same reader to
 * the matching subclass's reader constructor.
 */
using UnityEngine;
using System.IO;

public abstract class LeCondition {

    /// <summary>
    /// Stored as the leading int of every saved condition, so changing a value stops existing data
    /// from loading.
    /// </summary>
    public static readonly int CONDITION_CAMERA = 1;
    public static readonly int CONDITION_MINIMAP = 2;
    public static readonly int CONDITION_STAGE_MOVE = 3;


    protected LeCondition() {

    }


    protected abstract void _Save(BinaryWriter writer);

    public void Save(BinaryWriter writer) {
        writer.Write(Index);
        _Save(writer);
    }

    /// <summary>
    /// An index with no matching subclass leaves result null and throws LeParseError, so a corrupt
    /// or misaligned stream fails here and does not yield a null condition.
    /// </summary>
    public static LeCondition CreateCondition(BinaryReader reader) {
        int index = reader.ReadInt32();
        LeCondition result = null;

        if(index == CONDITION_CAMERA) {
            result = new LeCameraCondition(reader);
        } else if(index == CONDITION_MINIMAP) {
            result = new LeMinimapCondition(reader);
        } else if(index == CONDITION_STAGE_MOVE) {
            result = new LeStageMoveCondition(reader);
        }

        if (result == null) {
            throw new LeParseError("어딘가 꼬였습니다.");
        }

        return result;
    }


    public abstract int Index {
        get;
    }


    public abstract bool IsCorrect(params object[] param);
}
