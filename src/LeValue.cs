/*
 * Wraps one optional script string, kept raw and converted on every read through the
 * conversion-string helper. It offers typed accessors and a null-aware binary format: a presence
 * flag followed by the string.
 */
using System;

public class LeValue
{
    string str;

    public LeValue(string str)
    {
        this.str = str;
    }

    public LeValue(System.IO.BinaryReader reader)
    {
        // A false flag leaves str null, matching what Save writes for a null value.
        bool isNotNull = reader.ReadBoolean();
        if (isNotNull)
        {
            str = reader.ReadString();
        }
    }

    public string String
    {
        get
        {
            return LeConversionStringSaveHelper.Instance.GetConvertableString(str);
        }
    }

    public string RawString
    {
        get { return str; }
    }

    public int Int
    {
        get
        {
            // String is evaluated twice here, so the conversion runs twice; int.Parse throws on
            // non-numeric text.
            if(String==null)
            {
                throw new LeRunTimeError("Null값은 Int형으로 바꿀 수 없습니다.");
            }
            return int.Parse(String);
        }
    }

    public float Float
    {
        get
        {
            if (String == null)
            {
                throw new LeRunTimeError("Null값은 Float형으로 바꿀 수 없습니다.");
            }
            // float.Parse uses the current culture, so the accepted decimal separator depends on
            // it.
            return float.Parse(String);
        }
    }

    public bool Boolean
    {
        get
        {
            // Null reads as false rather than throwing, but any text other than true or false
            // still throws from bool.Parse.
            if (String == null)
            {
                return false;
            }
            return bool.Parse(String);
        }
    }

    public void Save(System.IO.BinaryWriter writer)
    {
        bool isNotNull = str != null;
        writer.Write(isNotNull);
        if (isNotNull)
        {
            writer.Write(str);
        }
    }
}
