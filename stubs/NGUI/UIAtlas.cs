// Stand-in for NGUI's atlas and fonts (not NGUI's code): blank art, as the pictures are not in the
// repo. A sprite's size comes from the frames JSON stored at the atlas's own path where there is
// one (the list WeldeniaJsonKeyCashes reads), and is 100 by 100 otherwise; a font has no glyphs.
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class UIAtlas : Object
{
    JsonData frames;

    public Texture texture { get; } = new Texture2D();

    public UISpriteData GetSprite(string spriteName)
    {
        if (frames == null)
        {
            var json = assetPath == null ? null : Resources.Load<TextAsset>(assetPath);
            frames = json == null ? new JsonData() : JsonMapper.ToObject(json.text)["frames"];
        }
        var data = new UISpriteData { name = spriteName, width = 100, height = 100 };
        foreach (string key in new[] { spriteName, spriteName + ".png" })
        {
            if (!frames.IsObject || !((IDictionary)frames).Contains(key)) continue;
            JsonData frame = frames[key]["frame"];
            data.width = (int)frame["w"];
            data.height = (int)frame["h"];
        }
        return data;
    }
}

public class UISpriteData
{
    public string name;
    public int width;
    public int height;
    public int paddingLeft;
    public int paddingRight;
    public int paddingTop;
    public int paddingBottom;
    public bool rotated;
}

public class BMGlyph
{
    public int index;
}

public class BMFont
{
    public List<BMGlyph> glyphs { get; } = new List<BMGlyph>();
}

public class UIFont : Object
{
    public BMFont bmFont { get; } = new BMFont();
}
