/*
 * A component that lives across scene loads and hands out Unity Font assets by enum key, loading
 * each from Resources the first time it is asked for and keeping it in a dictionary after that.
 * The static Instance property finds an existing Fonts component in the scene and does not create
 * one. Awake keeps the object alive when a new scene loads, and OnApplicationQuit clears the
 * cached reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fonts : MonoBehaviour
{
    public enum Type
    {
        NANUM_GOTHIC_BOLD,
        NANUM_MYEONGJO_BOLD
    }

    public enum BMType
    {
        NANUM_GOTHIC_BITMAP,
        NANUM_MYEONGJO_BITMAP
    }

    int _count = 0;
    Dictionary<Type, Font> dicFonts = new Dictionary<Type, Font>();
    Dictionary<BMType, UIFont> dicUIFonts = new Dictionary<BMType, UIFont>();

    // Static Singleton Property
    private static Fonts instance = null;

    // Singleton Pattern
    public static Fonts Instance
    {
        get
        {
            if (instance == null)
            {
                // FindObjectOfType only finds objects already loaded. If none exists, instance
                // stays null, the getter logs and returns null, and the search runs again on the
                // next access.
                instance = FindObjectOfType(typeof(Fonts)) as Fonts;

                // 있어야 할 인스턴스가 없을 수도 있으니 검사
                if (null == instance)
                {
                    Debug.Log("Fail to get Instance");
                }
            }

            return instance;
        }
    }

    // 애플리케이션 종료시
    void OnApplicationQuit()
    {
        instance = null;
    }

    public void Foo()
    {
        Debug.Log("Foo " + _count + " times");
        // The count is logged before it is incremented, so the first call prints "Foo 0 times".
        ++_count;
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public Font Get(Type fontType)
    {
        // The first request for a key loads the asset and stores it. Resources.Load gives null for
        // a path it cannot find, and that null is cached as well, so the load is not tried again.
        if (!dicFonts.ContainsKey(fontType))
        {
            switch (fontType)
            {
                case Type.NANUM_GOTHIC_BOLD:
                    dicFonts.Add(Type.NANUM_GOTHIC_BOLD, Resources.Load<Font>("Fonts/NanumBarunGothicBold"));
                    break;
                case Type.NANUM_MYEONGJO_BOLD:
                    dicFonts.Add(Type.NANUM_MYEONGJO_BOLD, Resources.Load<Font>("Fonts/NanumMyeongjoExtraBold"));
                    break;
            }
        }
        // A value cast from outside the enum adds no entry here, so the indexer throws
        // KeyNotFoundException.
        return dicFonts[fontType];
    }
}
