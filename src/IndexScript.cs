/*
 * Abstract base with an integer Index, -1 until set; subclasses supply a LeScript and build its
 * setting.
 */
using UnityEngine;

public abstract class IndexScript
{
    int scriptCode = -1;

    public int Index
    {
        get
        {
            return scriptCode;
        }

        set
        {
            scriptCode = value;
        }
    }

    public abstract LeScript GetScript();
    public abstract void CreateScriptSetting(int lastScriptCode);
}
