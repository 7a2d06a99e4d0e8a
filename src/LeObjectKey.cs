using System;
using System.IO;
using System.Text;

/// <summary>
/// clientA에서 clientB로 로딩완료를 보낼 때, LeObject의 종류와 식별자를 보내줄 때, LeObjectKey를 사용한다.
/// </summary>
public sealed class LeObjectKey : LeIOInterface {
	
    private LeValue tag, id;
	
	/// <summary>
	/// 객체의 종류를 나타내는 식별자를 리턴한다.
	/// </summary>
	public string Tag {
		get { return tag.String;  }
	}
	
	/// <summary>
	/// 객체의 식별자를 리턴한다.
	/// </summary>
	public string ID {
		get { return id.String;  }
	}
	
	public string RAW_ID {
		get { return id.RawString; }
	}

	public LeObjectKey( LeValue tag, LeValue id) {
        this.tag = tag;
        this.id = id;
	}

	public LeObjectKey( BinaryReader reader) {
		tag = new LeValue( reader );
		id = new LeValue( reader );
	}
	
	public void Save( BinaryWriter writer) {
		tag.Save( writer );
		id.Save( writer );
	}
	
	public override bool Equals(object obj)
	{
		if( obj is LeObjectKey ) {
			LeObjectKey converted = obj as LeObjectKey;
			// Compares the resolved Tag and ID strings, not RAW_ID.
			return converted.ID == this.ID && converted.Tag == this.Tag;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Must stay consistent with Equals and hash the same Tag and ID strings. For example 13*7 +
	/// h(Tag), then times 7 plus h(ID).
	/// </summary>
	public override int GetHashCode() {
	    int result = 13;
	    result = result * 7 + Tag.GetHashCode();
		result = result * 7 + ID.GetHashCode();
		return result;
	}
	
	public override string ToString ()
	{
		return new StringBuilder().Append("LeObjectKey")
			.AppendLine("TAG : ").Append(Tag).AppendLine("ID : ").Append(ID).ToString(); 
	}


}
