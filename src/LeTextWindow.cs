using UnityEngine;
using System.IO;
using System.Text;

/// <summary>
/// Text-window object whose only serialized data beyond the base class is imagePath. Align and the
/// window/text metrics are not saved by _Save.
/// </summary>
public class LeTextWindow : LeDrawableObject
{
    public LeTextWindow.TextWindowAlign Align; // 정렬 방향
    public int CharacterSpace; // 자간 간격
    public float WindowLeft;
    public float WindowTop; // 텍스트 위치한 줄의 상단 코드.
    public float WindowWidth; // 텍스트 한 줄의 최대 가로 길이.
    public float WindowHeight; // 텍스트 한 줄의 최대 세로 길이.
    public float TextLeft; // 텍스트 좌촉 코드
    public float TextTop;
    public float TextWidth; // 텍스트 최대 가로 길이
    public float TextHeight; // 텍스트 최대 세로 길이

    public enum TextWindowAlign
    {
        LEFT,
        CENTER,
        RIGHT
    }

    public string imagePath = string.Empty;

    public LeTextWindow(string id, string tag)
        : base(id, tag)
    {
        Align = TextWindowAlign.LEFT;
    }

    /// <summary>
    /// Must read in the same order as _Save: the base fields first, then imagePath.
    /// </summary>
    public LeTextWindow(BinaryReader reader)
        : base(reader)
    {
        imagePath = reader.ReadString();
    }

    public override string GetStandOrImageName(params string[] keys)
    {
        Debug.Log("GetStandOrImagePath : " + imagePath);
        return imagePath;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine("/////////////////");
        builder.AppendLine("{");
        builder.AppendLine("\t타입 텍스트윈도우");
        builder.Append("\t아이디 ");
        builder.AppendLine(ID);
        builder.Append("\t경로 ");
        builder.AppendLine(imagePath);
        builder.AppendLine("}");
        return builder.ToString();
    }

    protected override void _Save(BinaryWriter writer)
    {
        base._Save(writer);
        writer.Write(imagePath);
    }

}
