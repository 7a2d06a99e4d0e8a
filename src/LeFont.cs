/*
 * LeFont holds a text style: a font resource path, size, colour, bold flag, shadow colour and
 * shadow offsets. Its reader constructor and Save use the same field order. LeFontSaveHelper,
 * helper 10, holds a single current LeFont and saves it alone. Load replaces that font with a
 * newly read one, and Reset leaves it unchanged.
 */
using System;
using System.IO;
using UnityEngine;
//save
public class LeFont
{
    public String fontPath = "Fonts/NanumMyeongjoExtraBold";
    public Int32 fontSize = 55;
    public Color fontColor = new Color(0, 0, 0, 255);

    public bool fontBold;

    public Color fontShadowColor = new Color(0, 0, 0, 255);
    public int fontShadowX;
    public int fontShadowY;

    public LeFont()
	{
    }

    /// <summary>
    /// Reads path, size, the RGBA colour, bold, the RGBA shadow colour and then the X and Y
    /// offsets. This matches Save.
    /// </summary>
    public LeFont(BinaryReader reader)
    {
        fontPath = reader.ReadString();
        fontSize = reader.ReadInt32();

        fontColor.r = reader.ReadSingle();
        fontColor.g = reader.ReadSingle();
        fontColor.b = reader.ReadSingle();
        fontColor.a = reader.ReadSingle();

        fontBold = reader.ReadBoolean();

        fontShadowColor.r = reader.ReadSingle();
        fontShadowColor.g = reader.ReadSingle();
        fontShadowColor.b = reader.ReadSingle();
        fontShadowColor.a = reader.ReadSingle();
        fontShadowX = reader.ReadInt32();
        fontShadowY = reader.ReadInt32();
    }

    /// <summary>
    /// True when either shadow offset is nonzero.
    /// </summary>
    public bool OnFontShadow
    {
        get
        {
            return !(fontShadowX == 0 && fontShadowY == 0);
        }
    }

    /// <summary>
    /// Any change to this order must be made in the reader constructor as well.
    /// </summary>
    public void Save(BinaryWriter writer)
    {
        writer.Write(fontPath);
        writer.Write(fontSize);

        writer.Write(fontColor.r);
        writer.Write(fontColor.g);
        writer.Write(fontColor.b);
        writer.Write(fontColor.a);

        writer.Write(fontBold);

        writer.Write(fontShadowColor.r);
        writer.Write(fontShadowColor.g);
        writer.Write(fontShadowColor.b);
        writer.Write(fontShadowColor.a);
        writer.Write(fontShadowX);
        writer.Write(fontShadowY);
    }
}
public class LeFontSaveHelper : SaveHelper
{
    private LeFont font;
    private LeSaveManager saveManager;

    public LeFontSaveHelper(LeSaveManager saveManager)
    {
        this.saveManager = saveManager;
        // Starts from the field defaults until Load runs.
        font = new LeFont();
    }
    public override int helperID
    {
        get
        {
            return 10;
        }
    }

    public static LeFontSaveHelper Instance
    {
        get
        {
            return LeSaveManager.Instance.FontSaveHelper;
        }
    }

    public LeFont CurrentFont
    {
        get
        {
            return font;
        }
    }

    protected override void _Save(BinaryWriter writer)
    {
        font.Save(writer);
    }

    /// <summary>
    /// Load makes a new instance, so code still holding the old CurrentFont will not see the loaded
    /// values.
    /// </summary>
    public override void Load(BinaryReader reader, int version)
    {
        font = new LeFont(reader);
    }

    /// <summary>
    /// Nothing to clear, so the current font survives a reset.
    /// </summary>
    public override void Reset()
    {
    }
}
