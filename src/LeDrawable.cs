/*
 * LeDrawable holds the saved drawing state of one named element: a list of ImageInfo entries, a
 * layer key, depth, fades, a colour that uses -1 for unset channels, a click script code, motion,
 * visibility, and an optional nine-patch and detective-point link. Its reader constructor and Save
 * mirror each other field by field, and ImageInfo reading depends on the file version. Each
 * ImageInfo names a target object plus stand, face and choker parts, and turns them into parallel
 * atlas and sprite arrays. DrawableTargetChange swaps in a new ImageInfo list. It then fills the
 * drawable's unset size, colour channels and nine-patch from the first target object's defaults.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
//save
public class LeDrawable : LeIOInterface
{
    /// <summary>
    /// Null means the drawable has no layer. Save writes an empty key in that case, and the reader
    /// constructor turns it back into null.
    /// </summary>
    private LeObjectKey layerKey;
    /// <summary>
    /// Null when no point is linked. Change it through DetectivePointID so the point's
    /// targetDrawable stays in step.
    /// </summary>
    private String detectivePointID = null;

    public int objectDepth;
    public int fadeIn, fadeOut;
    public int repeat;

    private String id;

    private List<ImageInfo> imageInfoList = new List<ImageInfo>();

    /// <summary>
    /// Neither Save nor the reader constructor handles this field, so a loaded drawable starts
    /// again at 100.
    /// </summary>
    public int frameDelay = 100;
    /// <summary>
    /// A channel of -1 means unset. DrawableTargetChange.OnChange fills each such channel from the
    /// target object's default.
    /// </summary>
    public Color color = new Color(-1, -1, -1, -1);

    /// <summary>
    /// -1 means no click script, and OnClickEvent then does nothing.
    /// </summary>
    private int clickScriptCode = -1;

    public LeMotionInfo position = new LeMotionInfo();
    public LeNinePatch ninePatch = null;
    /// <summary>
    /// Starts as GONE. LeDrawableSaveHelper.SetNull also returns drawables to GONE.
    /// </summary>
    private int visibility = LeVisibility.GONE;

    public LeDrawable(String id)
    {
        this.id = id;
    }

    /// <summary>
    /// Reads in exactly the order Save writes. version is passed only to ImageInfo, which reads no
    /// choker when version is below 2.
    /// </summary>
    public LeDrawable(BinaryReader reader, int version)
    {
        id = reader.ReadString();

        int infoListCount = reader.ReadInt32();
        for (int i = 0; i < infoListCount; i++)
        {
            imageInfoList.Add(new ImageInfo(reader, version));
        }

        layerKey = new LeObjectKey(reader);
        // A missing layer is saved as a key built from two null values. Reading that back gives a
        // null RAW_ID, which is mapped to null here so HasLayerKey stays false.
        if (layerKey.RAW_ID == null) layerKey = null;
        objectDepth = reader.ReadInt32();

        fadeIn = reader.ReadInt32();
        fadeOut = reader.ReadInt32();

        color.r = reader.ReadSingle();
        color.g = reader.ReadSingle();
        color.b = reader.ReadSingle();
        color.a = reader.ReadSingle();
        clickScriptCode = reader.ReadInt32();

        position = new LeMotionInfo(reader);

        visibility = reader.ReadInt32();
        // A boolean flag comes before each optional field: the detective point ID string here, and
        // the nine-patch below.
        bool isPointSet = reader.ReadBoolean();

        if (isPointSet)
        {
            detectivePointID = reader.ReadString();
        }

        bool isNinePatchSet = reader.ReadBoolean();
        if (isNinePatchSet)
        {
            ninePatch = new LeNinePatch(reader);
        }
    }

    public int ClickScriptCode
    {
        get
        {
            return clickScriptCode;
        }
        set
        {
            clickScriptCode = value;
        }
    }

    public String ID
    {
        get
        {
            return id;
        }
    }

    public String DetectivePointID
    {
        get
        {
            return detectivePointID;
        }
        // First clears the old point's targetDrawable, then points the new one at this drawable's
        // ID, so the two sides refer to each other. Assigning null only unlinks the old point.
        set
        {
            if (detectivePointID != null)
            {
                DetectivePoint oldPoint = LeDetectivePointSaveHelper.Instance.GetDetectivePoint(detectivePointID);
                oldPoint.targetDrawable = null;
            }

            detectivePointID = value;

            if (detectivePointID != null)
            {
                DetectivePoint newPoint = LeDetectivePointSaveHelper.Instance.GetDetectivePoint(detectivePointID);
                newPoint.targetDrawable = this.ID;
            }
           
        }
    }

    public DetectivePoint DPoint
    {
        get
        {
            if (DetectivePointID != null)
            {
                return LeDetectivePointSaveHelper.Instance.GetDetectivePoint(DetectivePointID);
            }

            return null;
        }
    }

    /// <summary>
    /// obj and TargetKey read only the first ImageInfo. On an empty list the indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public LeDrawableObject obj
    {
        get
        {
            return imageInfoList[0].obj;
        }
    }

    public LeObjectKey TargetKey
    {
        get
        {
            return imageInfoList[0].targetKey;
        }
    }

    /// <summary>
    /// One ImageInfo is a still image and two or more form an animation. An empty list throws
    /// LeRunTimeError instead of returning false.
    /// </summary>
    public bool IsSpriteAnimation
    {
        get
        {
            if (imageInfoList.Count > 0)
            {
                return 1 < imageInfoList.Count;
            }

            throw new LeRunTimeError("따오기 오류 시각화가능한 이미지정보가 없습니다!");
        }
    }

    /// <summary>
    /// Replaces the whole list with the given entries. The params form lets a single ImageInfo be
    /// passed directly.
    /// </summary>
    public void SetImageInfoList(params ImageInfo[] infoList)
    {
        imageInfoList.Clear();
        imageInfoList.AddRange(infoList);
    }
    public LeLayer Layer
    {
        get
        {
            // Resolves the key at each call. The as-cast gives null when the object found is not a
            // LeLayer.
            return LeObjectManager.Instance.GetObject(layerKey) as LeLayer;
        }

        set
        {
            // value must be non-null, since GetKey is called on it directly. A null key is only
            // logged, and HasLayerKey then reports false.
            layerKey = value.GetKey();
            if (layerKey == null)
            {
                Debug.Log("layerKey set null. value : " + value.ID);
            }
        }
    }
    public bool HasLayerKey
    {
        get
        {
            return (layerKey != null);
        }
    }
    public int Visibility
    {
        get
        {
            return visibility;
        }
        set
        {
            visibility = value;
        }
    }

    public int SpriteImageCount
    {
        get
        {
            return imageInfoList.Count;
        }
    }
    /// <summary>
    /// index selects an ImageInfo. The overloads without an index use entry 0.
    /// </summary>
    public LeAtlas[] GetLeAtlasList(int index)
    {
        return imageInfoList[index].GetAtlasList();
    }

    public LeAtlas[] GetLeAtlasList()
    {
        return imageInfoList[0].GetAtlasList();
    }

    public LeSprite[] GetLeSpriteList(int index)
    {
        return imageInfoList[index].GetSpriteList();
    }

    public LeSprite[] GetLeSpriteList()
    {
        return imageInfoList[0].GetSpriteList();
    }

    /// <summary>
    /// Returns null when the first entry has no stand name.
    /// </summary>
    public String GetStand()
    {
        return imageInfoList[0].stand.String;
    }


    public String GetStand(int index)
    {
        return imageInfoList[index].stand.String;
    }

    /// <summary>
    /// ClickScriptCode is used as an index into LeScriptContainer, and the resulting script is
    /// handed to LEngine.
    /// </summary>
    public void OnClickEvent()
    {
        if (ClickScriptCode != -1)
        {
            LEngine.Instance.SetScript(LeScriptContainer.Instance[ClickScriptCode]);
        }
    }
    /// <summary>
    /// Writes id, the ImageInfo count and entries, the layer key, depth, fadeIn, fadeOut, the four
    /// colour channels, the click code, motion, visibility, and then each optional field behind a
    /// flag. The reader constructor depends on this exact order.
    /// </summary>
    public void Save(BinaryWriter writer)
    {
        writer.Write(id);

        int listCount = imageInfoList.Count;
        writer.Write(listCount);
        foreach (ImageInfo info in imageInfoList)
        {
            info.Save(writer);
        }

        // A drawable without a layer is written with an empty key, which the reader takes as none.
        (layerKey ?? new LeObjectKey(new LeValue((string)null), new LeValue((string)null))).Save(writer);
        writer.Write(objectDepth);
        writer.Write(fadeIn);
        writer.Write(fadeOut);
        writer.Write(color.r);
        writer.Write(color.g);
        writer.Write(color.b);
        writer.Write(color.a);
        writer.Write(this.ClickScriptCode);

        position.Save(writer);

        writer.Write(visibility);

        bool isPointSet = detectivePointID != null;
        writer.Write(isPointSet);
        if (isPointSet)
        {
            writer.Write(detectivePointID);
        }

        // The flag is false when no nine-patch is set, and the reader then skips constructing one.
        bool isNinePatchSet = (ninePatch != null);
        writer.Write(isNinePatchSet);
        if (isNinePatchSet)
        {
            ninePatch.Save(writer);
        }
    }

    /// <summary>
    /// The stand, face and choker parts form a chain. A later part is used only when every earlier
    /// part has a non-null string.
    /// </summary>
    public class ImageInfo
    {
        public LeObjectKey targetKey;
        public LeValue stand;
        public LeValue face;
        public LeValue choker;

        public ImageInfo(LeObjectKey targetKey, LeValue stand, LeValue face, LeValue choker)
        {
            // Rejects null LeValue objects. A LeValue whose String is null is allowed and marks
            // that part as absent.
            if (targetKey == null || stand == null || face == null || choker == null)
            {
                throw new LeParseError("변수중 NULL값이 존재할 수 없습니다.");
            }

            this.targetKey = targetKey;
            this.stand = stand;
            this.face = face;
            this.choker = choker;
        }

        public ImageInfo(BinaryReader reader,int version)
        {
            targetKey = new LeObjectKey(reader);
            stand = new LeValue(reader);
            face = new LeValue(reader);
            // Files before version 2 carry no choker. A null-string value stands in for it, so the
            // image lists stop at face.
            if (version < 2)
            {
                choker = new LeValue((String)null);
            }
            else
            {
                choker = new LeValue(reader);
            }
        }

        public LeDrawableObject obj
        {
            get
            {
                return LeObjectManager.Instance.GetObject(targetKey) as LeDrawableObject;
            }
        }

        /// <summary>
        /// The first null among stand, face and choker sets the count, and every atlas shares the
        /// object's path and count. For example, stand "A", face "B" and no choker give two
        /// atlases, named from ("A") and ("A","B"). A choker name is combined with stand, not with
        /// face.
        /// </summary>
        public LeAtlas[] GetAtlasList()
        {
            LeAtlas[] atlasList = null;

            if (stand.String == null)
            {
                atlasList = new LeAtlas[1];
                atlasList[0] = new LeAtlas(obj.AtlasPath, obj.AtlasCount, obj.GetStandOrImageName());
            }
            else if (face.String == null)
            {
                atlasList = new LeAtlas[1];
                atlasList[0] = new LeAtlas(obj.AtlasPath, obj.AtlasCount, obj.GetStandOrImageName(stand.String));
            }
            else if (choker.String == null)
            {
                atlasList = new LeAtlas[2];
                atlasList[0] = new LeAtlas(obj.AtlasPath, obj.AtlasCount, obj.GetStandOrImageName(stand.String));
                atlasList[1] = new LeAtlas(obj.AtlasPath, obj.AtlasCount, obj.GetStandOrImageName(stand.String, face.String));
            }
            else
            {
                atlasList = new LeAtlas[3];
                atlasList[0] = new LeAtlas(obj.AtlasPath, obj.AtlasCount, obj.GetStandOrImageName(stand.String));
                atlasList[1] = new LeAtlas(obj.AtlasPath, obj.AtlasCount, obj.GetStandOrImageName(stand.String, face.String));
                atlasList[2] = new LeAtlas(obj.AtlasPath, obj.AtlasCount, obj.GetStandOrImageName(stand.String, choker.String));
            }

            return atlasList;
        }

        /// <summary>
        /// Uses the same selection as GetAtlasList, so the sprite and atlas arrays line up index
        /// for index.
        /// </summary>
        public LeSprite[] GetSpriteList()
        {
            LeSprite[] spriteList = null;

            if (stand.String == null)
            {
                spriteList = new LeSprite[1];
                spriteList[0] = LeSprite.GetLeSprite(obj.GetStandOrImageName());
            }
            else if (face.String == null)
            {
                spriteList = new LeSprite[1];
                spriteList[0] = LeSprite.GetLeSprite(obj.GetStandOrImageName(stand.String));
            }
            else if (choker.String == null)
            {
                spriteList = new LeSprite[2];
                spriteList[0] = LeSprite.GetLeSprite(obj.GetStandOrImageName(stand.String));
                spriteList[1] = LeSprite.GetLeSprite(obj.GetStandOrImageName(stand.String, face.String));
            }
            else
            {
                spriteList = new LeSprite[3];
                spriteList[0] = LeSprite.GetLeSprite(obj.GetStandOrImageName(stand.String));
                spriteList[1] = LeSprite.GetLeSprite(obj.GetStandOrImageName(stand.String, face.String));
                spriteList[2] = LeSprite.GetLeSprite(obj.GetStandOrImageName(stand.String, choker.String));
            }

            return spriteList;
        }

        /// <summary>
        /// Always writes choker. The matching read happens only when the file version is 2 or
        /// higher.
        /// </summary>
        public void Save(BinaryWriter writer)
        {
            targetKey.Save(writer);
            stand.Save(writer);
            face.Save(writer);
            choker.Save(writer);
        }
    }
}
/// <summary>
/// Replaces a drawable's ImageInfo list, then fills in its unset defaults from the first target
/// object.
/// </summary>
public class DrawableTargetChange : DrawableChange
{
    private LeDrawable.ImageInfo[] infoList;

	public DrawableTargetChange(BinaryReader reader)
	{
        Load(reader);
	}
    public DrawableTargetChange(params LeDrawable.ImageInfo[] infoList)
    {
        this.infoList = infoList;
    }

    public override int Index
    {
        get
        {
            // Returns 1 as its Index.
            return 1;
        }
    }
    public override void OnChange(LeDrawable drawable)
    {
        // Stores the result of GetDImageInfo back into the field, so a later _Save writes the
        // replaced list.
        infoList = GetDImageInfo(infoList);
        drawable.SetImageInfoList(infoList);

        // A value is filled only when the default is set and the drawable still has -1. A default
        // width of 300 turns a width of -1 into 300, while a width of 200 stays 200.
        int dWidth = infoList[0].obj.defaultWidth;
        int dHeight = infoList[0].obj.defaultHeight;

        if (dWidth != -1
            && drawable.position.width == -1)
        {
            drawable.position.width = dWidth;
        }
        if (dHeight != -1
            && drawable.position.height == -1)
        {
            drawable.position.height = dHeight;
        }

        //컬러
        float dRed = infoList[0].obj.defaultRed;
        float dGreen = infoList[0].obj.defaultGreen;
        float dBlue = infoList[0].obj.defaultBlue;
        float dAlpha = infoList[0].obj.defaultAlpha;

        // Works on a copy, checking each channel on its own, then assigns it back. For example,
        // drawable (-1, 0.5, -1, -1) with defaults (1, 1, 1, -1) becomes (1, 0.5, 1, -1).
        Color color = new Color(drawable.color.r, drawable.color.g, drawable.color.b, drawable.color.a);

        if (dRed != -1 && drawable.color.r == -1)
        {
            color.r = dRed;
        }
        if (dGreen != -1 && drawable.color.g == -1)
        {
            color.g = dGreen;
        }
        if (dBlue != -1 && drawable.color.b == -1)
        {
            color.b = dBlue;
        }
        if (dAlpha != -1 && drawable.color.a == -1)
        {
            color.a = dAlpha;
        }

        drawable.color = color;

        int ninePatchWidth = infoList[0].obj.defaultNinepatchWidth;
        int ninePatchHeight = infoList[0].obj.defaultNinepatchHeight;

        // An existing nine-patch is kept. A new one is built only when both default sizes are set,
        // with its other four values at zero.
        if (drawable.ninePatch == null && ninePatchWidth != -1 && ninePatchHeight != -1)
        {
            drawable.ninePatch = new LeNinePatch(ninePatchWidth, ninePatchHeight, 0, 0, 0, 0);
        }
    }
    /// <summary>
    /// Writes a count followed by each entry. This is the layout Load reads.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        int count = infoList.Length;
        writer.Write(count);

        foreach (LeDrawable.ImageInfo info in infoList)
        {
            info.Save(writer);
        }
    }
    /// <summary>
    /// Entries are read with LeDrawableSaveHelper's CurrentVersion, which decides whether a choker
    /// value is present.
    /// </summary>
    public override void Load(BinaryReader reader)
    {
        int count = reader.ReadInt32();
        this.infoList = new LeDrawable.ImageInfo[count];
        for (int i = 0; i < count; i++)
        {
            infoList[i] = new LeDrawable.ImageInfo(reader, LeDrawableSaveHelper.Instance.CurrentVersion);
        }
    }
    /// <summary>
    /// A single entry is printed on the same line. Two or more are wrapped in braces, one per line
    /// at depth + 1. Parts stop at the first missing one, so stand set, face missing and choker set
    /// prints the stand only.
    /// </summary>
    public override String ToString(int depth)
    {
        String depthStr = GetDepthTab(depth);
        String depthStr2 = GetDepthTab(depth + 1);

        StringBuilder builder = new StringBuilder();
        builder.Append("대상");

        int infoLen = infoList.Length;
        if (infoLen > 1)
        {
            builder.AppendLine();
            builder.Append(depthStr);
            builder.Append('{');
            builder.AppendLine();

            foreach (LeDrawable.ImageInfo info in infoList)
            {
                builder.Append(depthStr2).Append(info.targetKey.Tag).Append(' ').Append(info.targetKey.RAW_ID);

                if (info.stand != null && info.stand.RawString != null)
                {
                    builder.Append(' ').Append(info.stand.RawString);

                    if (info.face != null && info.face.RawString != null)
                    {
                        builder.Append(' ').Append(info.face.RawString);

                        if (info.choker != null && info.choker.RawString != null)
                        {
                            builder.Append(' ').Append(info.choker.RawString);
                        }
                    }
                }

                builder.AppendLine();
            }
            builder.Append(depthStr);
            builder.Append('}');
            builder.AppendLine();
        }
        else
        {
            // This branch runs when the list holds exactly one entry.
            LeDrawable.ImageInfo info = infoList[0];

            builder.Append(' ').Append(info.targetKey.Tag).Append(' ').Append(info.targetKey.RAW_ID);

            if (info.stand != null && info.stand.RawString != null)
            {
                builder.Append(' ').Append(info.stand.RawString);

                if (info.face != null && info.face.RawString != null)
                {
                    builder.Append(' ').Append(info.face.RawString);

                    if (info.choker != null && info.choker.RawString != null)
                    {
                        builder.Append(' ').Append(info.choker.RawString);
                    }
                }
            }
        }



        return builder.ToString();
    }
}
