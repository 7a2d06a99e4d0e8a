/*
 * Animates a SpriteRenderer, or an NGUI UI2DSprite if there is none, through an array of sprites.
 * Play sets the timer and pass count, and Update advances one frame per step until the count runs
 * out.
 */
using UnityEngine;

public class WeldeniaSprAnimation : MonoBehaviour
{
    public int frameSpeed = 200;
    public bool ignoreTimeScale = true;

    public Sprite[] frames;

    public bool IsPlaying { get { return isPlaying; } }
    bool isPlaying = false;

    // private variables
    int mCount = 0;
    SpriteRenderer mUnitySprite;
    UI2DSprite mNguiSprite;
    int mIndex = 0;
    float mUpdate = 0;

    void Start()
    {
        mUnitySprite = gameObject.GetComponent<SpriteRenderer>();
        mNguiSprite = gameObject.GetComponent<UI2DSprite>();
    }
    /// <summary>
    /// The first frame change comes two steps after Play, because Update requires mUpdate plus
    /// another step to have passed.
    /// </summary>
    void Init() { mUpdate = (ignoreTimeScale ? RealTime.time : Time.time) + frameSpeed / 1000f; }

    void Update()
    {
        if (!isPlaying) return;

        if (frameSpeed != 0 && frames != null && frames.Length > 0)
        {
            float time = ignoreTimeScale ? RealTime.time : Time.time;

            // The step is measured in seconds from frameSpeed milliseconds. With the default of
            // 200 that is 0.2 s.
            if (mUpdate + frameSpeed / 1000f < time)
            {
                mUpdate += frameSpeed / 1000f;
                mIndex++;

                if (mIndex >= frames.Length)
                {
                    // Ends on the last frame shown rather than frame 0. A count of 0 loops without
                    // end.
                    if (mCount == 1)
                    {
                        mCount = 0;
                        isPlaying = false;
                        mIndex = 0;
                        return;
                    }

                    if (mCount > 0)
                    {
                        mCount--;

                    }

                    mIndex = 0;
                }
                // A SpriteRenderer takes priority, and the UI2DSprite is only used when none was
                // found in Start.
                if (mUnitySprite != null)
                {
                    mUnitySprite.sprite = frames[mIndex];
                }
                else if (mNguiSprite != null)
                {
                    mNguiSprite.nextSprite = frames[mIndex];
                }
            }
        }
    }

    public void Play(int cnt = 0)
    {
        Init();
        isPlaying = true;
        mCount = cnt;
    }
}
