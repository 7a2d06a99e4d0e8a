/*
 * Lays out a string as one NGUI label per character, so each glyph can be placed and sized on its
 * own. Setting font measures every glyph of the chosen bitmap font once at size 40, into a cache
 * shared by all instances. Characters missing from that font are measured with the TrueType font
 * on first use. Setting text breaks the string into lines of WordInfo by the width, height,
 * spacing and overflow rules, then places one child object per line and one label per character.
 * font must be set before text, and depth and color reach labels already built.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class WeldeniaLabel : MonoBehaviour
{
    /// <summary>
    /// Vertical placement of the block of lines inside height; the text setter turns it into
    /// create_y.
    /// </summary>
    public enum Anchor
    {
        TOP = 0,
        MID,
        BOTTOM
    }

    /// <summary>
    /// Horizontal placement of each line: CENTER centers it on x 0, LEFT starts it at -width/2,
    /// RIGHT ends it at width/2.
    /// </summary>
    public enum Alignment
    {
        LEFT = 0,
        CENTER,
        RIGHT
    }

    /// <summary>
    /// Chooses what the text setter does when a character would pass width or a line break would
    /// pass height.
    /// </summary>
    public enum Overflow
    {
        ResizeFreely = 0,
        ResizeHeight,
        ShrinkContent,
        ClampContent
    }

    public enum WeldeniaFont
    {
        /// <summary>
        /// Setting font to this value loads no font and leaves the glyph sizes as they were.
        /// </summary>
        UNKNOWN = 0,
        MYEONGJO,
        GOTHIC
    }

    /// <summary>
    /// One laid-out character: its size measured at baseSize, plus the working font size and
    /// spacing from which its scaled footprint is derived.
    /// </summary>
    public class WordInfo
    {
        public char word = ' ';
        public const int baseSize = 40;
        public Vector2 wordBaseSize;
        public Vector2 spacing;
        public int fontSize;

        /// <summary>
        /// Scales the measured width to fontSize and adds spacing.x; e.g. base width 20 at fontSize
        /// 30 with spacing 2 gives 20*30/40 + 2 = 17. Assignments are ignored.
        /// </summary>
        public int width
        {
            get {return (int)(wordBaseSize.x * fontSize / baseSize + spacing.x);}
            set {}
        }

        public int height
        {
            // The text setter fixes wordBaseSize.y at 40, so this comes out as fontSize plus
            // spacing.y.
            get {return (int)(wordBaseSize.y * fontSize / baseSize + spacing.y);}
            set {}
        }
    }

    public Alignment alignment = Alignment.CENTER;
    public Anchor anchor = Anchor.MID;
    public Overflow overflowMethod = Overflow.ShrinkContent;

    /// <summary>
    /// Box used for wrapping and placement; the text setter widens width under ResizeFreely and
    /// grows height under ResizeFreely and ResizeHeight.
    /// </summary>
    public int width = 0;
    public int height = 0;
    public int spacingX = 0;
    public int spacingY = 0;
    int _depth;

    public bool multiLine = false;
    /// <summary>
    /// 0 means no line limit; otherwise layout stops before a line break or wrap would reach this
    /// count.
    /// </summary>
    public int maxLineCount = 0;
    public bool applyGradient = false;

    /// <summary>
    /// Size at which glyphs are measured; cached widths are scaled by the working size divided by
    /// 40.
    /// </summary>
    private const int baseFontSize = 40;

    WeldeniaLabel.WeldeniaFont _font;
    private Font ttfFont;
    private UIFont bmFont;

    /// <summary>
    /// Glyph sizes per font, filled once and shared by every instance; dicCharSize points at the
    /// entry of the current font.
    /// </summary>
    static Dictionary<WeldeniaFont, Dictionary<char, Vector2>> dicFontCharSize = new Dictionary<WeldeniaFont, Dictionary<char, Vector2>>();

    public WeldeniaFont font
    {
        get { return _font; }
        set 
        { 
            // Only GOTHIC and MYEONGJO load fonts; any other value just updates _font.
            switch (value)
            {
                case WeldeniaFont.GOTHIC:
                ttfFont = Resources.Load<Font>("Fonts/NanumBarunGothicBold");
                bmFont = Resources.Load<UIFont>("Fonts/NanumBarunGothicBold");

                    if(!dicFontCharSize.ContainsKey(WeldeniaFont.GOTHIC))
                    {
                        // 폰트 별 글자 크기 dic 초기화
                        dicCharSize = new Dictionary<char, Vector2>();
                        // Measures each glyph by showing it alone in a temporary child label at
                        // size 40 that resizes to its content, then destroys that label.
                        UILabel tempLabel = NGUITools.AddChild<UILabel>(this.gameObject);
                        tempLabel.bitmapFont = bmFont;
                        tempLabel.fontSize = WeldeniaLabel.baseFontSize;
                        tempLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                        foreach (var entity in tempLabel.bitmapFont.bmFont.glyphs)
                        {
                            tempLabel.text = string.Empty + (char)entity.index;
                            // Adds into a new dicCharSize, which then becomes the shared cached
                            // dictionary of this font.
                            this.dicCharSize.Add((char)entity.index, new Vector2(tempLabel.width, tempLabel.height));
                        }

                        Destroy(tempLabel.gameObject);

                        // Later instances and later font changes reuse this dictionary instead of
                        // measuring again.
                        dicFontCharSize.Add(WeldeniaFont.GOTHIC, dicCharSize);
                    }
                    else
                    {
                        dicCharSize = dicFontCharSize[WeldeniaFont.GOTHIC];
                    }
                break;

                case WeldeniaFont.MYEONGJO:
                ttfFont = Resources.Load<Font>("Fonts/NanumMyeongjoExtraBold");
                bmFont = Resources.Load<UIFont>("Fonts/NanumMyeongjoExtraBold");

                    if (!dicFontCharSize.ContainsKey(WeldeniaFont.MYEONGJO))
                    {
                        // 폰트 별 글자 크기 dic 초기화
                        dicCharSize = new Dictionary<char, Vector2>();
                        // Same measuring as for GOTHIC, cached under MYEONGJO.
                        UILabel tempLabel = NGUITools.AddChild<UILabel>(this.gameObject);
                        tempLabel.bitmapFont = bmFont;
                        tempLabel.fontSize = WeldeniaLabel.baseFontSize;
                        tempLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                        foreach (var entity in tempLabel.bitmapFont.bmFont.glyphs)
                        {
                            tempLabel.text = string.Empty + (char)entity.index;
                            this.dicCharSize.Add((char)entity.index, new Vector2(tempLabel.width, tempLabel.height));
                        }

                        Destroy(tempLabel.gameObject);

                        dicFontCharSize.Add(WeldeniaFont.MYEONGJO, dicCharSize);
                    }
                    else
                    {
                        dicCharSize = dicFontCharSize[WeldeniaFont.MYEONGJO];
                    }
                break;
            }

            _font = value;
        }
    }

    int _fontSize = 16;

    /// <summary>
    /// Also resets the working size, so any shrinking from ShrinkContent starts again from this
    /// value.
    /// </summary>
    public int fontSize
    {
        get {return _fontSize;}
        set
        {
            _fontSize = value;
            _realFontSize = value;
        }
    }

    public int depth
    {
        get
        {
            return _depth;
        }

        // Pushes the value to labels already built; labels built later copy depth when they are
        // created.
        set
        {
            foreach (UILabel label in _listBMLabel)
            {
                label.depth = value;
            }

            _depth = value;
        }
    }

    Color _color = new Color(1f, 1f, 1f);

    

    public Color color
    {
        get {return _color;}
        // Pushes the value to labels already built; new labels copy it when created.
        set
        {
            foreach(UILabel label in _listBMLabel)
            {
                label.color = value;
            }

            _color = value;
        }
    }

    /// <summary>
    /// Working size after ShrinkContent reductions; every label is set to it at placement. It is
    /// kept across appends, so appended text continues at the shrunk size.
    /// </summary>
    int _realFontSize = 16;
    public string _text = string.Empty;

    /// <summary>
    /// All character labels in reading order, whichever font they use; the text setter uses the
    /// count to know how many characters are already laid out.
    /// </summary>
    List<UILabel> _listBMLabel = new List<UILabel>();

    // 개별 크기
    Dictionary<char, Vector2> dicCharSize = new Dictionary<char, Vector2>();
    /// <summary>
    /// TrueType glyph sizes, measured lazily and per instance, for characters the bitmap cache
    /// lacks.
    /// </summary>
    Dictionary<char, Vector2> dicTTFCharSize = new Dictionary<char, Vector2>();

    /// <summary>
    /// One list per line of laid-out characters; newline characters get no entry.
    /// </summary>
    List<List<WordInfo>> listWordInfo = new List<List<WordInfo>>();

    /// <summary>
    /// One child object per line, holding that line's labels and carrying its vertical position.
    /// </summary>
    List<GameObject> lineObject = new List<GameObject>();

    /// <summary>
    /// Set by the text setter to where the last line's characters end, at that line's vertical
    /// center, in this object's local space.
    /// </summary>
    Vector3 lastPos;
    public Vector3 GetEndPos () {
        // Adding the object's own local position expresses that end point in the parent's space.
        return transform.localPosition + lastPos;
    }

    public string text
    {
        get { return _text; }
        set
        {
            string str = value;
            int lineIdx = 0;

            // If the new text starts with the old text, layout resumes on the last line and only
            // characters past the existing label count are added; otherwise everything is
            // destroyed and rebuilt.
            if (value.Length > 0 && this._text.Length > 0)
            {
                if (value.StartsWith(_text, StringComparison.Ordinal))
                {
                     // Layout continues on the last line; e.g. going from "AB" to "ABC" with no
                     // line breaks, the loop below starts at 2 + 1 - 1 = 2 and adds only 'C'. An
                     // equal string adds nothing but is still placed again.
                     lineIdx = listWordInfo.Count - 1;
                }
                else
                {
                    // 텍스트 초기화

                    for (int i = 0; i < _listBMLabel.Count; i++)
                    {
                        Destroy(_listBMLabel[i].gameObject);
                    }
                    _listBMLabel.Clear();

                    listWordInfo.Clear();
                    listWordInfo.Add(new List<WordInfo>());

                    for (int i = 0; i < lineObject.Count; i++)
                    {
                        Destroy(lineObject[i]);
                    }
                    lineObject.Clear();

                    _realFontSize = fontSize;
                }
            }
            else
            {
                // 텍스트 초기화

                for (int i = 0; i < _listBMLabel.Count; i++)
                {
                    Destroy(_listBMLabel[i].gameObject);
                }
                _listBMLabel.Clear();

                listWordInfo.Clear();
                listWordInfo.Add(new List<WordInfo>());

                for (int i = 0; i < lineObject.Count; i++)
                {
                    Destroy(lineObject[i]);
                }
                lineObject.Clear();

                _realFontSize = fontSize;
            }


            // 각 글자에 대한 객체 생성
            // Resumes after the characters already laid out: one label each, plus one line break
            // for every line after the first.
            for (int i = _listBMLabel.Count + listWordInfo.Count - 1; i < str.Length; i++)
            {
                // Width at size 40 of the character; stays 0 for '\n'.
                int nChrSize = 0;

                // bitmaptext region에 있는 글자이면
                if (dicCharSize.ContainsKey(str[i]))
                {
                    if (!str[i].Equals('\n'))
                    {
                        Vector2 chrSize = dicCharSize[str[i]];
                        nChrSize = (int)chrSize.x;
                    }
                }
                else if(dicTTFCharSize.ContainsKey(str[i]))
                {
                    if (!str[i].Equals('\n'))
                    {
                        Vector2 chrSize = dicTTFCharSize[str[i]];
                        nChrSize = (int)chrSize.x;
                    }
                }
                else
                {
                    if (!str[i].Equals('\n'))
                    {
                        // Not yet measured: shows it once in a TrueType label at size 40 and
                        // caches the size for later characters and later texts.
                        UILabel tempLabel = NGUITools.AddChild<UILabel>(this.gameObject);
                        tempLabel.trueTypeFont = ttfFont;
                        tempLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                        tempLabel.fontSize = WeldeniaLabel.baseFontSize;
                        tempLabel.text = string.Empty + str[i];

                        nChrSize = tempLabel.width;

                        dicTTFCharSize.Add(str[i], new Vector2(tempLabel.width, tempLabel.height));

                        Destroy(tempLabel.gameObject);
                    }
                }

                // A newline that is not the last character starts a new line; a trailing newline
                // falls to the width check with a zero width.
                if(str[i].Equals('\n') && (str.Length - 1) > i)
                {
                    // Stops the whole layout at the line limit; the rest of the string is dropped.
                    if (this.maxLineCount != 0 && lineIdx + 1 >= this.maxLineCount)
                        break;

                    // Tests whether one more line fits; e.g. size 40, spacingY 0, height 80 and
                    // lineIdx 1 give 3*40 = 120 > 80, so the overflow rule decides.
                    if ((lineIdx + 2) * (_realFontSize + spacingY) > height)
                    {
                        if (this.overflowMethod == Overflow.ClampContent)
                            break;
                        else if(this.overflowMethod == Overflow.ResizeFreely)
                        {
                            lineIdx++;
                            listWordInfo.Add(new List<WordInfo>());

                            // Grows height to exactly the new line count.
                            height = (lineIdx + 1) * (_realFontSize + spacingY);
                        }
                        else if(this.overflowMethod == Overflow.ResizeHeight)
                        {
                            lineIdx++;
                            listWordInfo.Add(new List<WordInfo>());

                            height = (lineIdx + 1) * (_realFontSize + spacingY);
                        }
                        else if(this.overflowMethod == Overflow.ShrinkContent)
                        {
                            // E.g. height 100, spacingY 0 and three lines lower the size to 33,
                            // since 3*33 = 99 fits.
                            lineIdx++;
                            listWordInfo.Add(new List<WordInfo>());

                            // Lowers the working size until all lines fit the fixed height;
                            // earlier characters take the final size when the lines are measured.
                            while((lineIdx + 1) * (_realFontSize + spacingY) > height)
                            {
                                _realFontSize--;
                            }
                        }
                    }
                    else
                    {
                        // The extra line fits within height, so nothing is resized.
                        lineIdx++;
                        listWordInfo.Add(new List<WordInfo>());
                    }
                }
                else
                {
                    // Current width of this line, at each character's recorded size.
                    int nLineSize = 0;

                    foreach(var info in listWordInfo[lineIdx])
                    {
                        nLineSize += info.width;
                    }

                    // The new character's width is scaled with integer division, e.g. 30 at size
                    // 20 gives 600/40 = 15; it overflows if the line plus it and spacingX passes
                    // width.
                    if (nLineSize  + (nChrSize * _realFontSize / baseFontSize) + spacingX > width)
                    {
                        // Wraps only if the next line fits strictly inside height; otherwise
                        // layout stops and the rest is dropped.
                        if (this.overflowMethod == Overflow.ClampContent)
                        {
                            if (this.maxLineCount != 0 && lineIdx + 1 >= this.maxLineCount)
                                break;

                            if ((lineIdx + 2) * (_realFontSize + spacingY) < height)
                            {
                                lineIdx++;
                                listWordInfo.Add(new List<WordInfo>());
                            }
                            else
                            {
                                break;
                            }
                        }
                        else if(this.overflowMethod == Overflow.ShrinkContent)
                        {
                            // Shrinks until this line plus the new character fits, rescaling only
                            // this line's characters; the other lines are rescaled after the loop.
                            while(nLineSize  + (nChrSize * _realFontSize / baseFontSize) + spacingX > width)
                            {
                                _realFontSize--;

                                nLineSize = 0;
                                for (int index = 0; index < listWordInfo[lineIdx].Count; index++)
                                {
                                    listWordInfo[lineIdx][index].fontSize = _realFontSize;
                                    nLineSize += listWordInfo[lineIdx][index].width;
                                }
                            }
                            
                        }
                        else if(this.overflowMethod == Overflow.ResizeFreely)
                        {
                            // Grows width to the line's new width, so later characters on this
                            // line are tested against it.
                            width = nLineSize + (nChrSize * _realFontSize / baseFontSize) + spacingX;
                        }
                        else
                        {
                            // ResizeHeight: wraps to a new line, growing height by one line when
                            // it would not fit.
                            if (this.maxLineCount != 0 && lineIdx + 1 >= this.maxLineCount)
                                break;

                            if ((lineIdx + 2) * (_realFontSize + spacingY) < height)
                            {
                                lineIdx++;
                                listWordInfo.Add(new List<WordInfo>());
                            }
                            else
                            {
                                height = (lineIdx + 2) * (_realFontSize + spacingY);
                                lineIdx++;
                                listWordInfo.Add(new List<WordInfo>());
                            }
                        }
                    }
                }

                // Records every character except newline on the current line at the current
                // working size and spacing.
                if(!str[i].Equals('\n'))
                {
                    WordInfo info = new WordInfo();
                    info.wordBaseSize = new Vector2(nChrSize, WeldeniaLabel.baseFontSize);
                    info.fontSize = _realFontSize;
                    info.spacing = new Vector2(spacingX, spacingY);
                    info.word = str[i];

                    listWordInfo[lineIdx].Add(info);
                }
            }

            // Makes room for at least one line when height was smaller.
            if ((this.overflowMethod == Overflow.ResizeFreely) || (this.overflowMethod == Overflow.ResizeHeight))
            {
                if(this.height < _realFontSize + spacingY)
                {
                    this.height = _realFontSize + spacingY;
                }
            }

            int maxWidth = 0;
            List<int> listLineWidth = new List<int>();
            // Puts every character at the final working size so all lines agree, then sums each
            // line's width.
            for (int i = 0; i < listWordInfo.Count; i++)
            {
                listLineWidth.Add(0);
                foreach(var tempInfo in listWordInfo[i])
                {
                    tempInfo.fontSize = _realFontSize;
                    listLineWidth[i] += tempInfo.width;
                }

                if(listLineWidth[i] > maxWidth)
                {
                    maxWidth = listLineWidth[i];
                }
            }

            // Height of the whole block of lines.
            int maxHeight = (_realFontSize + spacingY) * listWordInfo.Count;

            int pos_x = 0;
            int pos_y = 0;

            int create_y = 0;
            // create_y is the top edge of the first line, around the label's center: TOP puts it
            // at the top of height, MID centers the block, BOTTOM puts the last line's bottom at
            // -height/2. E.g. height 120 with two lines of 40 gives 80 - 60 = 20, ending at 20 -
            // 80 = -60.
            switch(anchor)
            {
                case Anchor.TOP:
                create_y = (this.height / 2);
                    break;

                case Anchor.MID:
                create_y = (maxHeight / 2);
                    break;
                    
                case Anchor.BOTTOM:
                create_y = maxHeight - (this.height / 2);
                    break;
            }

			// 실제 창조
			int nCreateObject = 0;
			for (int index = 0; index < listWordInfo.Count; index++)
			{
                switch(alignment)
                {
                    case Alignment.CENTER:
                        pos_x = -(listLineWidth[index] / 2);
                        break;

                    case Alignment.LEFT:
                        pos_x = -(this.width / 2);
                        break;

                    case Alignment.RIGHT:
                        pos_x = -listLineWidth[index] + (this.width / 2);
                        break;
                }

                // Line objects are made on demand and reused when new text extends the old.
                if(lineObject.Count < index + 1)
                {
                    lineObject.Add(NGUITools.AddChild(this.gameObject));
                }

                // Each line object sits at the vertical center of its line; labels under it keep y
                // 0.
                lineObject[index].transform.localPosition = new Vector3(0, create_y - ((_realFontSize + spacingY)/2));

                for(int chrIndex = 0; chrIndex < listWordInfo[index].Count; chrIndex++)
				{
					// Labels already built for earlier characters are kept; only new characters get
					// labels, and every label takes the working size and its place on the line.
					if (nCreateObject + 1 > _listBMLabel.Count)
                    {
                        // New labels copy the current depth, gradient and color; later changes
                        // reach them through the depth and color setters.
                        UILabel createdLabel = NGUITools.AddChild<UILabel>(lineObject[index]);
                        createdLabel.text = string.Empty + listWordInfo[index][chrIndex].word;

                        // 특수 문자는 다른 label로 처리
                        if (dicCharSize.ContainsKey(listWordInfo[index][chrIndex].word))
                        {
                            createdLabel.bitmapFont = bmFont;
                        }
                        else
                        {
                            createdLabel.trueTypeFont = ttfFont;
                        }

                        createdLabel.depth = depth;
                        createdLabel.applyGradient = applyGradient;
                        createdLabel.color = color;

                        _listBMLabel.Add(createdLabel);
                    }

                    _listBMLabel[nCreateObject].fontSize = _realFontSize;
                    // Labels are centered on their character, so x is the character's left edge
                    // plus half its width.
                    _listBMLabel[nCreateObject].transform.localPosition = new Vector3(pos_x + (listWordInfo[index][chrIndex].width / 2), 0, 0);

					pos_x += listWordInfo[index][chrIndex].width;

					nCreateObject++;
				}

				
				// 줄바꿈
                create_y = create_y - (_realFontSize + spacingY);
			}

            // _text is stored only after layout, so the next call compares against the whole
            // string just laid out.
            this._text = value;
            // create_y has stepped past the last line, so adding half a line height lands on that
            // line's center; pos_x is where its last character ends.
            lastPos = new Vector3(pos_x, ((create_y + (_realFontSize + spacingY) / 2) ));
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
