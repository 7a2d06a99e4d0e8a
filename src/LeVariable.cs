/*
 * A variable kept as a string and saved as a single string. IntValue parses on each read and
 * throws FormatException for text like "abc". StringValue turns underscores into spaces, so "a_b"
 * reads as "a b".
 */
using System.IO;


public class LeVariable {

    public string value;


    public LeVariable(string value) {
        this.value = value;
    }

    public LeVariable(BinaryReader reader) {
        this.value = reader.ReadString();
    }


    public void Save(BinaryWriter writer) {
        writer.Write(value);
    }

    public int IntValue {
        get {
            return int.Parse(value);
        }
    }

    public string StringValue {
        get {
            return value.Replace('_', ' ');
        }
    }

}
