// Stand-in for NGUI's widgets (not NGUI's code): size, depth, colour and pivot as the game sets
// them; a widget's alpha as drawn takes its parent's; ResizeCollider sizes the BoxCollider, and
// MakePixelPerfect takes the size of the atlas sprite. A label's size follows its text: a glyph is
// half the font size wide in ASCII and the full size otherwise, a line is the font size tall.
using System;
using System.Linq;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    internal float finalAlpha
    {
        get
        {
            Transform parent = transform.parent;
            UIRect above = parent == null ? null : NGUITools.FindInParents<UIRect>(parent.gameObject);
            return alpha * (above == null ? 1f : above.finalAlpha);
        }
    }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    int mWidth = 100;
    int mHeight = 100;

    public int depth { get; set; }
    public Color color { get; set; } = new Color(1, 1, 1, 1);
    public Pivot pivot { get; set; } = Pivot.Center;
    public bool autoResizeBoxCollider { get; set; }

    public override float alpha
    {
        get { return color.a; }
        set { color = new Color(color.r, color.g, color.b, value); }
    }

    public virtual int width
    {
        get { return mWidth; }
        set
        {
            mWidth = Math.Max(value, 2);
            if (autoResizeBoxCollider) ResizeCollider();
        }
    }

    public virtual int height
    {
        get { return mHeight; }
        set
        {
            mHeight = Math.Max(value, 2);
            if (autoResizeBoxCollider) ResizeCollider();
        }
    }

    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        int col = (int)pivot % 3, row = (int)pivot / 3;
        box.size = new Vector3(width, height, 0);
        box.center = new Vector3((1 - col) * width / 2f, (row - 1) * height / 2f, 0);
    }

    public virtual void MakePixelPerfect()
    {
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    public Type type { get; set; }
    public Vector4 border { get; set; }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; }

    public UISpriteData GetAtlasSprite()
    {
        return atlas == null || spriteName == null ? null : atlas.GetSprite(spriteName);
    }

    public override void MakePixelPerfect()
    {
        UISpriteData data = GetAtlasSprite();
        if (data == null) return;
        width = data.width + data.paddingLeft + data.paddingRight;
        height = data.height + data.paddingTop + data.paddingBottom;
    }
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D { get; set; }

    public Sprite nextSprite
    {
        get { return sprite2D; }
        set { sprite2D = value; }
    }

    public override void MakePixelPerfect()
    {
        if (sprite2D == null) return;
        width = sprite2D.texture.width;
        height = sprite2D.texture.height;
    }
}

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    string mText = "";
    int mFontSize = 16;
    Overflow mOverflow;

    public Font trueTypeFont { get; set; }
    public UIFont bitmapFont { get; set; }
    public NGUIText.Alignment alignment { get; set; }
    public int spacingX { get; set; }
    public int spacingY { get; set; }
    public bool applyGradient { get; set; }

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            Fit();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            mFontSize = value;
            Fit();
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            mOverflow = value;
            Fit();
        }
    }

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    int GlyphWidth(char c)
    {
        return (c < 128 ? fontSize / 2 : fontSize) + spacingX;
    }

    void Fit()
    {
        if (mOverflow == Overflow.ResizeFreely)
        {
            string[] lines = mText.Split('\n');
            width = lines.Max(l => l.Sum(GlyphWidth));
            height = lines.Length * (fontSize + spacingY);
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            int lines = 0;
            foreach (string line in mText.Split('\n'))
                lines += Math.Max(1, (line.Sum(GlyphWidth) + width - 1) / width);
            height = lines * (fontSize + spacingY);
        }
    }
}
