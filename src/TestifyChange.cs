/*
 * Base class for changes applied to a testimony record. Save writes the subclass Index as an int,
 * then the subclass data. CreateChage reads that int and hands the same reader to the matching
 * subclass.
 */
using UnityEngine;
using System;
using System.IO;

public abstract class TestifyChange {

    protected TestifyChange() {

    }
    

    public abstract void OnChange (LeTestifyInfomation testifyInfomation);

    /// <summary>
    /// The change as the line of a 증언설정 body that makes it.
    /// </summary>
    public abstract string ToString(int depth);

    public void Save(BinaryWriter writer) {
        writer.Write(Index);
        _Save(writer);
    }

    protected abstract void _Save(BinaryWriter writer);

    public abstract void Load(BinaryReader reader);

    public abstract int Index {
        get;
    }

    /// <summary>
    /// Known tags are 1, 2, 3, 5 and 9; any other tag throws LeParseError instead of returning
    /// null. Each subclass constructor reads its own data right after the tag.
    /// </summary>
    public static TestifyChange CreateChage(BinaryReader reader) {
        int index = reader.ReadInt32();
        TestifyChange result = null;

        if (index == 1) {
            result = new TestifyImageChange(reader);
        } else if (index == 2) {
            result = new TestifyAccessibleChange(reader);
        } else if (index == 3) {
            result = new TestifyNameChange(reader);
        } else if (index == 5) {
            result = new TestifyBoundChange(reader);
        } else if (index == 9) {
            result = new TestifyTargetChange(reader);
        }

        if (result == null) {
            throw new LeParseError("어딘가 꼬였습니다.");
        }

        return result;
    }
}
