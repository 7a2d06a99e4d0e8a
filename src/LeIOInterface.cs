using System.IO;


/// <summary>
/// Three-valued flag for cases where neither true nor false applies.
/// </summary>
public enum LeBool
{
    True,
    False,
    Other,
}


/// <summary>
/// 入出力インターフェース
/// </summary>
public interface LeIOInterface
{
    /// <summary>
    /// セーブ関数
    /// </summary>
    /// <param name="writer"></param>
    void Save(BinaryWriter writer);
}
