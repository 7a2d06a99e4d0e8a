/*
 * Swaps the images a drawable shows, then fills in defaults taken from the first new image. The
 * reader constructor reads stand, face and choker directly from the stream; data older than
 * version 2 holds no choker, so it becomes a null value. OnChange builds one image entry from the
 * drawable's target key, lets GetDImageInfo expand it where that applies, and passes the list to
 * the drawable.
 */
using System.Text;
using UnityEngine;
using System.IO;

public class DrawableImageChange : DrawableChange
{
    private LeValue stand;
    private LeValue face;
    private LeValue choker;
    public DrawableImageChange(BinaryReader reader, int version)
    {
        stand = new LeValue(reader);
        face = new LeValue(reader);
        if (version < 2)
        {
            choker = new LeValue((string)null);
        }
        else
        {
            choker = new LeValue(reader);
        }
    }
    
    public DrawableImageChange(LeValue stand, LeValue face, LeValue choker)
    {
        this.stand = stand;
        this.face = face;
        this.choker = choker;
    }

    public override int Index
    {
        get
        {
            return 8;
        }
    }
    
    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("교체 ").Append(stand.RawString);
        // The face is printed only when present, and the choker only after a face, so a choker
        // with no face is left out of the text.
        if (face != null && face.RawString != null)
        {
            builder.Append(' ').Append(face.RawString);
            if (choker != null && choker.RawString != null)
            {
                builder.Append(' ').Append(choker.RawString);
            }
        }

        return builder.ToString();
    }

    public override void OnChange(LeDrawable drawable)
    {
        LeObjectKey targetKey = drawable.TargetKey;
        LeDrawable.ImageInfo image = new LeDrawable.ImageInfo(targetKey, stand, face, choker);
        LeDrawable.ImageInfo[] imageInfoList = new LeDrawable.ImageInfo[] { image };
        imageInfoList = GetDImageInfo(imageInfoList);
        drawable.SetImageInfoList(imageInfoList);
        
        // Defaults come from the first entry's obj, where -1 means no default. A drawable size of
        // -1 means unset, so a size set earlier by a size change is kept.
        int defaultWidth = imageInfoList[0].obj.defaultWidth;
        int defaultHeight = imageInfoList[0].obj.defaultHeight;
        if(defaultWidth != -1 && drawable.position.width == -1)
        {
            drawable.position.width = defaultWidth;
        }
        if(defaultHeight != -1 && drawable.position.height == -1)
        {
            drawable.position.height = defaultHeight;
        }
        float defaultRed = imageInfoList[0].obj.defaultRed;
        float defaultGreen = imageInfoList[0].obj.defaultGreen;
        float defaultBlue = imageInfoList[0].obj.defaultBlue;
        float defaultAlpha = imageInfoList[0].obj.defaultAlpha;
        // The colour is always replaced by the image's defaults, so any colour or alpha change
        // meant to stick must come after this change.
        drawable.color = new UnityEngine.Color(defaultRed, defaultGreen, defaultBlue, defaultAlpha);
        int defaultNinepatchWidth = imageInfoList[0].obj.defaultNinepatchWidth;
        int defaultNinepatchHeight = imageInfoList[0].obj.defaultNinepatchHeight;
        // As with a target change, a drawable without a nine-patch gets one of the default size.
        if (drawable.ninePatch == null && defaultNinepatchWidth != -1 && defaultNinepatchHeight != -1)
        {
            drawable.ninePatch = new LeNinePatch(defaultNinepatchWidth, defaultNinepatchHeight, 0, 0, 0, 0);
        }
        // A nine-patch that exists but has width or height -1 gets the default for that side only.
        if (defaultNinepatchWidth != -1 && drawable.ninePatch != null && drawable.ninePatch.width == -1)
        {
            drawable.ninePatch.width = defaultNinepatchWidth;
        }
        if (defaultNinepatchHeight != -1 && drawable.ninePatch != null && drawable.ninePatch.height == -1)
        {
            drawable.ninePatch.height = defaultNinepatchHeight;
        }
        
    }

    /// <summary>
    /// All three values are written, which matches the reader constructor for version 2 and later.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        this.stand.Save(writer);
        this.face.Save(writer);
        this.choker.Save(writer);
    }

    public override void Load(BinaryReader reader)
    {
    }
}
