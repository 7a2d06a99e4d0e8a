using System.IO;

/// <summary>
/// self object.
/// 해당 클래스의 하위 객체들은 client에서 로딩되어야한다. resources폴더 내부에 objects폴더를 가진다.
/// </summary>
public abstract class LeObject {
	/// <summary>
	/// 객체의 종류.
	/// </summary>
    private string mId, mTag;
	
	/// <summary>
	/// 객체의 식별자를 가져온다.
	/// </summary>
	public string ID {
		get { return mId; }
	}
	
	/// <summary>
	/// 객체의 종류 식별자를 가져온다.
	/// </summary>
	public string TAG {
		get { return mTag; }
	}
	
	public LeObjectKey GetKey() {
		return new LeObjectKey(new LeValue(mTag), new LeValue(mId));
	}

	public LeObject(string id, string tag) {
		mId = id;
		mTag = tag;
	}
	
	protected LeObject(BinaryReader reader) {
		mId = reader.ReadString();
		mTag = reader.ReadString();
	}
	
	protected abstract void _Save(BinaryWriter writer);
	
	/// <summary>
	/// The id and tag are always written first, so every subclass reader must call base(reader)
	/// before it reads its own fields.
	/// </summary>
	public void Save(BinaryWriter writer) {
		writer.Write(mId);
		writer.Write(mTag);
		_Save(writer);
	}
}
