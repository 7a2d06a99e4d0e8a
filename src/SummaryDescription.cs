/*
 * LeItemKey pairs a category value with an id value and saves them as two values.
 * LeAbstractInfomation is the base for information entries. Each entry holds a target object key,
 * optional stand and face image parts, a display name, a summary description name, visibility,
 * bounds, and a list of description names. Descriptions are stored only by name and looked up
 * through the save manager's description helper on each request. Save writes five presence flags
 * first, then id, the set optional fields, visibility, bounds and the name list, and the reader
 * constructor follows that order.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
public sealed class LeItemKey : LeIOInterface
{
    private LeValue category;
    private LeValue id;

    public LeItemKey(LeValue category, LeValue id)
    {
        this.category = category;
        this.id = id;
    }

    public LeItemKey(String category, String id)
    {
        this.category = new LeValue(category);
        this.id = new LeValue(id);
    }
    /// <summary>
    /// Reads category then id, the order Save writes them.
    /// </summary>
    public LeItemKey(BinaryReader reader)
    {
        category = new LeValue(reader);
        id = new LeValue(reader);
    }

    public String Category
    {
        get
        {
            return category.String;
        }
    }

    public String ID
    {
        get
        {
            return id.String;
        }
    }

    public void Save(BinaryWriter writer)
    {
        category.Save(writer);
        id.Save(writer);
    }

    public override bool Equals(System.Object obj)
    {
        if (obj is LeObjectKey)
        {
            LeObjectKey a = obj as LeObjectKey;
            return a.ID == ID && a.Tag == Category;
        }

        return false;
    }

    /// <summary>
    /// Both Category and ID must be non-null strings here. The hash is ((13 * 7) + hash(Category))
    /// * 7 + hash(ID).
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 13;

        hash = (hash * 7) + Category.GetHashCode();
        hash = (hash * 7) + ID.GetHashCode();

        return hash;
    }

    public override string ToString()
    {
        return new StringBuilder().Append("LeItemKey")
            .AppendLine("Category : ").Append(Category)
            .AppendLine("ID : ").Append(ID)
            .ToString();
    }
}

public abstract class LeAbstractInfomation : LeIOInterface
{
    /// <summary>
    /// Any of the optional fields below may be null. Save records each one's presence as a flag.
    /// </summary>
    private LeObjectKey targetKey;
    private String id;
    private LeValue name;

    private LeValue stand;
    private LeValue face;

    /// <summary>
    /// This holds the name of a description, not the description itself. It is resolved by
    /// GetSummaryDescription.
    /// </summary>
    private String summaryDescName;
    private int visibility = LeVisibility.GONE;

    private LeRect bounds = new LeRect();

    private List<String> descriptionNameList = new List<String>();

    public LeAbstractInfomation(String id)
    {
        this.id = id;
    }
    /// <summary>
    /// The five flags come first and decide which optional fields follow id. Visibility, bounds and
    /// the description name list are always present.
    /// </summary>
    public LeAbstractInfomation(BinaryReader reader)
    {
        bool isSetStand = reader.ReadBoolean();
        bool isSetFace = reader.ReadBoolean();
        bool isSetTargetKey = reader.ReadBoolean();
        bool isSetName = reader.ReadBoolean();
        bool isSetSummaryDescriptionName = reader.ReadBoolean();

        id = reader.ReadString();

        if (isSetStand)
        {
            stand = new LeValue(reader);
        }
        if (isSetFace)
        {
            face = new LeValue(reader);
        }
        if (isSetTargetKey)
        {
            targetKey = new LeObjectKey(reader);
        }
        if (isSetName)
        {
            name = new LeValue(reader);
        }
        if (isSetSummaryDescriptionName)
        {
            summaryDescName = reader.ReadString();
        }

        visibility = reader.ReadInt32();

        bounds = new LeRect(reader);


        int listCount = reader.ReadInt32();
        for (int i = 0; i < listCount; i++)
        {
            String descName = reader.ReadString();
            descriptionNameList.Add(descName);
        }
    }

    private LeDescriptionSaveHelper descriptionSaveHelper
    {
        get
        {
            return LeSaveManager.Instance.DescriptionSaveHelper;
        }
    }

    /// <summary>
    /// Unlike ImageInfo, this checks the LeValue objects for null, not their strings. No stand
    /// gives the object's default image. A stand without face gives one atlas, and both give two:
    /// (stand) and (stand, face).
    /// </summary>
    public LeAtlas[] AtlasList
    {
        get
        {
            LeAtlas[] atlasList = null;

            if (stand == null)
            {
                atlasList = new LeAtlas[1];
                atlasList[0] = new LeAtlas(obj.AtlasPath, obj.AtlasCount, obj.GetStandOrImageName());
            }
            else if (face == null)
            {
                atlasList = new LeAtlas[1];
                atlasList[0] = new LeAtlas(obj.AtlasPath, obj.AtlasCount, obj.GetStandOrImageName(stand.String));
            }
            else
            {
                atlasList = new LeAtlas[2];
                atlasList[0] = new LeAtlas(obj.AtlasPath, obj.AtlasCount, obj.GetStandOrImageName(stand.String));
                atlasList[1] = new LeAtlas(obj.AtlasPath, obj.AtlasCount, obj.GetStandOrImageName(stand.String, face.String));
            }

            return atlasList;
        }
    }

    /// <summary>
    /// Uses the same selection as AtlasList, so the sprite and atlas arrays line up.
    /// </summary>
    public LeSprite[] GetSpriteList
    {
        get
        {
            LeSprite[] spriteList = null;

            if (stand == null)
            {
                spriteList = new LeSprite[1];
                spriteList[0] = LeSprite.GetLeSprite(obj.GetStandOrImageName());
            }
            else if (face == null)
            {
                spriteList = new LeSprite[1];
                spriteList[0] = LeSprite.GetLeSprite(obj.GetStandOrImageName(stand.String));
            }
            else
            {
                spriteList = new LeSprite[2];
                spriteList[0] = LeSprite.GetLeSprite(obj.GetStandOrImageName(stand.String));
                spriteList[1] = LeSprite.GetLeSprite(obj.GetStandOrImageName(stand.String, face.String));
            }

            return spriteList;
        }
    }
    public LeValue Stand
    {
        get
        {
            return stand;
        }
        set
        {
            // The comparison is by reference, so assigning an equal but separate LeValue still
            // replaces the field.
            if (stand != value)
            {
                stand = value;
            }
        }
    }
    public LeValue Face
    {
        get
        {
            return face;
        }
        set
        {
            if (face != value)
            {
                face = value;
            }
        }
    }
    public LeObjectKey ObjectKey
    {
        get
        {
            return targetKey;
        }
        set
        {
            if (targetKey != value)
            {
                targetKey = value;
            }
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
    public String ID
    {
        get
        {
            return id;
        }
    }
    /// <summary>
    /// Returns empty when no name is set. Otherwise a variable whose name matches the stored string
    /// supplies the text. Then '_' becomes a space and '|' a line break, so "Red_Box|1" shows as
    /// "Red Box" over "1".
    /// </summary>
    public String Name
    {
        get
        {
            if (name == null)
                return String.Empty;
            String newstr = name.String;
            LeVariable variable = LeVariableSaveHelper.Instance.GetValue(newstr);
            if (variable != null)
            {
                newstr = variable.StringValue;
            }

            newstr = newstr.Replace('_', ' ');
            newstr = newstr.Replace('|', '\n');

            return newstr;
        }
    }
    public void SetName(LeValue name)
    {
        this.name = name;
    }

    /// <summary>
    /// Builds the whole atlas list on each call just to count it, so the result is 1 or 2.
    /// </summary>
    public int SpriteCount
    {
        get
        {
            return AtlasList.Length;
        }
    }

    public int DescriptionCount
    {
        get
        {
            return descriptionNameList.Count;
        }
    }
    public LeRect Bound
    {
        get
        {
            return bounds;
        }
        set
        {
            bounds = value;
        }
    }
    public LeDrawableObject obj
    {
        get
        {
            return LeObjectManager.Instance.GetObject(targetKey) as LeDrawableObject;
        }
    }

    public void SetSummaryDescription(String descName)
    {
        this.summaryDescName = descName;
    }

    /// <summary>
    /// Returns null when no summary is set. Otherwise it returns whatever the description helper
    /// gives for that name.
    /// </summary>
    public LeDescription GetSummaryDescription()
    {
        if (summaryDescName == null)
        {
            return null;
        }

        LeDescription description = descriptionSaveHelper.GetDescription(summaryDescName);
        return description;
    }
    /// <summary>
    /// index must be within DescriptionCount. The name is resolved again on each call.
    /// </summary>
    public LeDescription GetDescription(int index)
    {
        String descName = descriptionNameList[index];
        LeDescription description = descriptionSaveHelper.GetDescription(descName);

        return description;
    }

    /// <summary>
    /// Returns false and adds nothing for a name already listed. Otherwise the name is appended at
    /// the end.
    /// </summary>
    public bool AddDescription(String descName)
    {
        if (descriptionNameList.Contains(descName))
        {
            return false;
        }

        descriptionNameList.Add(descName);

        return true;
    }

    /// <summary>
    /// Returns false when the name is absent. Otherwise it removes the first matching entry.
    /// </summary>
    public bool RemoveDescription(String descName)
    {
        if (descriptionNameList.Contains(descName) == false)
        {
            return false;
        }

        descriptionNameList.Remove(descName);

        return true;
    }

    public void ClearDescription()
    {
        descriptionNameList.Clear();
    }

    /// <summary>
    /// Each presence flag is computed once and used both to write the flag and to decide whether
    /// the field follows. This keeps the output in step with the reader constructor.
    /// </summary>
    public virtual void Save(BinaryWriter writer)
    {
        bool isSetStand = (stand != null);
        bool isSetFace = (face != null);
        bool isSetTargetKey = (targetKey != null);
        bool isSetName = (name != null);
        bool isSetSummaryDescriptionName = (summaryDescName != null);

        writer.Write(isSetStand);
        writer.Write(isSetFace);
        writer.Write(isSetTargetKey);
        writer.Write(isSetName);
        writer.Write(isSetSummaryDescriptionName);

        writer.Write(id);

        if (isSetStand)
        {
            stand.Save(writer);
        }

        if (isSetFace)
        {
            face.Save(writer);
        }

        if (isSetTargetKey)
        {
            targetKey.Save(writer);
        }

        if (isSetName)
        {
            name.Save(writer);
        }

        if (isSetSummaryDescriptionName)
        {
            writer.Write(summaryDescName);
        }

        writer.Write(visibility);

        bounds.Save(writer);
        // The description names are written last, as a count followed by each name, in list order.
        int count = descriptionNameList.Count;
        writer.Write(count);
        foreach (String descName in descriptionNameList)
        {
            writer.Write(descName);
        }
    }
}
