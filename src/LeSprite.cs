/*
 * Holds a sprite by resource path and loads it lazily. GetLeSprite hands out one shared instance
 * per path. SetPath and Destroy unload the current sprite and set isChanged, and Sprite_ reloads
 * on its next read.
 */
using System.IO;

using UnityEngine;
using System.Collections.Generic;

public class LeSprite : LeIOInterface
{
    private string path;
    private Sprite spr;

    private bool isChanged = false;

    private LeSprite(string path)
    {
        SetPath(path);
    }

    /// <summary>
    /// Instances read from a stream are not added to the shared cache.
    /// </summary>
    public LeSprite(BinaryReader reader)
    {
        string path = reader.ReadString();

        SetPath(path);
    }

    private static Dictionary<string, LeSprite> spriteCache = new Dictionary<string, LeSprite>();

    public void Save(BinaryWriter writer)
    {
        writer.Write(path);
    }

    public void Destroy()
    {
        if (spr != null)
        {
            WeldeniaResources.Instance.Unload(spr);
            spr = null;
            isChanged = true;
        }
    }

    public void SetPath(string path)
    {
        // A different path unloads the old sprite. Because path starts null, constructing with
        // null leaves isChanged false, so Sprite_ returns null.
        if (this.path != path)
        {
            Destroy();
            isChanged = true;
            this.path = path;
        }
    }

    public Sprite Sprite_
    {
        get
        {
            Sprite sprite = spr;
            if (isChanged)
            {
                sprite = WeldeniaResources.Instance.Load<Sprite>(path);
                isChanged = false;
                spr = sprite;
            }
            return sprite;
        }
    }

    public static LeSprite GetLeSprite(string path)
    {
        if (spriteCache.ContainsKey(path))
        {
            return spriteCache[path];
        }
        else
        {
            LeSprite leSprite = new LeSprite(path);
            spriteCache.Add(path, leSprite);
            return leSprite;
        }
    }
}
