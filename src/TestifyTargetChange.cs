/*
 * A testimony change that sets the target object key. The key is saved as a presence flag,
 * followed by the key data when the key is non-null.
 */
using UnityEngine;
using System;
using System.IO;

public class TestifyTargetChange : TestifyChange {

    private LeObjectKey targetKey;

    
    public TestifyTargetChange(BinaryReader reader) {
        Load(reader);
    }

    public TestifyTargetChange(LeObjectKey targetKey) {
        this.targetKey = targetKey;
    }


    public override int Index {
        get {
            return 9;
        }
    }

    /// <summary>
    /// A null key is assigned as it is and clears any earlier target.
    /// </summary>
    public override void OnChange(LeTestifyInfomation testifyInfomation) {
        testifyInfomation.ObjectKey = targetKey;
    }

    protected override void _Save(System.IO.BinaryWriter writer) {
        bool hasTarget = (targetKey != null);
        writer.Write(hasTarget);
        
        if (hasTarget) {
            targetKey.Save(writer);
        }
    }

    public override void Load(BinaryReader reader) {
        bool hasTarget = reader.ReadBoolean();
        if (hasTarget) {
            targetKey = new LeObjectKey(reader);
        }
    }

    /// <summary>
    /// Produces "대상", the tag and the raw id; with a null targetKey this line throws
    /// NullReferenceException.
    /// </summary>
    public override string ToString(int depth)
    {
        return "대상 " + targetKey.Tag + " " + targetKey.RAW_ID;
    }
}
