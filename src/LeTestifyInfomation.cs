/*
 * An information record in the 증언 category; GetMaterialObject pairs that category with the
 * record's Name.
 */
using UnityEngine;
using System.IO;

public class LeTestifyInfomation : LeAbstractInfomation {

    public static readonly string CATEGORY = "증언";


    public LeTestifyInfomation (string id) : base(id) {

    }

    public LeTestifyInfomation (BinaryReader reader) : base(reader) {

    }


    public MaterialObject GetMaterialObject() {
        return new MaterialObject(CATEGORY, Name);
    }
    
}
