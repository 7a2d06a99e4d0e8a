/*
 * Describes a background object that shows one image: a LeDrawableObject plus an image path, built
 * from script values or read from the binary object list, with the path stored after the base
 * fields in both directions.
 */
using UnityEngine;
using System.IO;
using System.Text;


public class LeStage : LeDrawableObject
{
    public string imagePath = string.Empty;


    public LeStage(string id, string tag) : base(id, tag)
    {
    }

    public LeStage(BinaryReader reader) : base(reader)
    {
        this.imagePath = reader.ReadString();
    }
    /// <summary>
    /// Every key list gives the same image path.
    /// </summary>
    public override string GetStandOrImageName(params string[] keys)
    {
        return imagePath;
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine("/////////////////");
        builder.AppendLine("{");
        builder.AppendLine("\t타입 배경");
        builder.Append("\t아이디 ");
        builder.AppendLine(this.ID);
        builder.Append("\t경로 ");
        builder.AppendLine(imagePath);
        builder.AppendLine("}");
        return builder.ToString();
    }

    protected override void _Save(BinaryWriter writer)
    {
        base._Save(writer);
        writer.Write(this.imagePath);
    }

}
