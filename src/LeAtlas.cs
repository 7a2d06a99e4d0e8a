/*
 * Describes a sprite inside a family of numbered atlases and finds the atlas that holds it. It is
 * built either from values or from a BinaryReader. Save writes the same three fields in the same
 * order (path, count, sprite name), so saved data reads back field for field. The Atlas property
 * searches the numbered atlases on every access rather than caching the result.
 */
using System.IO;

using System;
using UnityEngine;
using System.Collections.Generic;

public class LeAtlas : LeIOInterface
{
    private string atlasPath;
    private int atlasCount;
    private string atlasSpriteName;

    public LeAtlas(string atlasPath, int atlasCount, string atlasSpriteName)
    {
        if( atlasPath.Equals( "icon_invitation" ) ) {
           Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }

        this.atlasPath = atlasPath;
        this.atlasCount = atlasCount;
        SetName(atlasSpriteName);
    }

    public LeAtlas(BinaryReader reader)
    {
        string atlasPath = reader.ReadString();
        
        if( atlasPath.Equals( "icon_invitation" ) ) {
           Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }
        
        int atlasCount = reader.ReadInt32();
        string atlasSpriteName = reader.ReadString();
        this.atlasPath = atlasPath;
        this.atlasCount = atlasCount;
        SetName(atlasSpriteName);
    }

    public string SpriteName
    {
        get
        {
            return atlasSpriteName;
        }
    }

    public void Save(BinaryWriter writer)
    {
        writer.Write(atlasPath);
        writer.Write(atlasCount);

        writer.Write(atlasSpriteName);
    }

    public void SetName(string atlasSpriteName)
    {
        this.atlasSpriteName = atlasSpriteName;
    }

    static double GetCurrentMilli()
    {
        DateTime Jan1St1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return (DateTime.UtcNow - Jan1St1970).TotalMilliseconds;
    }

    public UIAtlas Atlas
    {
        get
        {
            // Tries atlasPath followed by 0 up to atlasCount - 1. With path "ui" and count 3 it
            // checks "ui0", "ui1" and "ui2", and loads the first whose key list holds the sprite
            // name with or without ".png". A count of zero or less skips the loop and goes
            // straight to the throw.
            for(int i = 0; i < atlasCount; ++i )
            {
                string atlasNameString = atlasPath + i;
                List<string> keyList = WeldeniaJsonKeyCashes.Instance.AtlasKey(atlasNameString);

                if (keyList.Contains(atlasSpriteName + ".png") || keyList.Contains(atlasSpriteName))
                {
                    return WeldeniaResources.Instance.Load<UIAtlas>(atlasNameString);
                }
                
            }
            throw new LeRunTimeError("해당하는 아틀라스 스프라이트가 없습니다. 아틀라스 경로 : " + atlasPath
                    + ", 스프라이트 이름 : " + atlasSpriteName );
        }
    }
}
