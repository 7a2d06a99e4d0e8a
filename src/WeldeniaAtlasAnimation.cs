/*
 * Cycles a UISprite through a list of atlas and sprite-name pairs at a fixed interval, either
 * looping forever or stopping after a given number of passes. Play arms the timer and pass count,
 * Update advances one frame per step, and ReleaseAtlas unloads every frame's atlas and drops the
 * list, after which Update does nothing.
 */
using UnityEngine;

public class WeldeniaAtlasAnimation : MonoBehaviour
{
    /// <summary>
    /// Milliseconds per frame. Zero keeps Update from advancing.
    /// </summary>
    public int frameSpeed = 200;
    public bool ignoreTimeScale = true;
	
    public AtlasFrame[] frames;

    public bool IsPlaying { get { return isPlaying; } }
    bool isPlaying = false;

    public class AtlasFrame
    {
        public UIAtlas Atlas;
        public string SpriteName;
        public AtlasFrame()
        {
            Atlas = null;
            SpriteName = string.Empty;
        }
    }

    // private variables  
    int mCount = 0;
    UISprite mNguiSprite = null;
    int mIndex = 0;
    float mUpdate = 0;

    void Start()
    {
        mNguiSprite = gameObject.GetComponent<UISprite>();
    }
    /// <summary>
    /// Sets the first deadline one step ahead. Update then waits a further step, so with 200 ms the
    /// first frame change comes just after 400 ms.
    /// </summary>
    void Init() { mUpdate = (ignoreTimeScale ? RealTime.time : Time.time) + frameSpeed / 1000f; }

    void Update()
    {
        if (!isPlaying) return;

        if (frameSpeed != 0 && frames != null && frames.Length > 0)
        {
            float time = ignoreTimeScale ? RealTime.time : Time.time;

            // At most one frame advances per Update call. mUpdate moves by exactly one step, so a
            // late frame is made up over the following calls.
            if (mUpdate + frameSpeed / 1000f < time)
            {
                mUpdate += frameSpeed / 1000f;
                mIndex++;

                if (mIndex >= frames.Length)
                {
                    // A count of 1 means this was the last pass. The sprite keeps showing the
                    // final frame and the index goes back to 0.
                    if (mCount == 1)
                    {
                        mCount = 0;
                        isPlaying = false;
                        mIndex = 0;
                        return;                        
                    }

                    // A count of 0 never decrements, so it loops forever. With a count of 3,
                    // playback stops at the end of the third pass.
                    if (mCount > 0)
                    {
                        mCount--;

                    }

                    mIndex = 0;
                }
                if (mNguiSprite != null)
                {
                    mNguiSprite.atlas = frames[mIndex].Atlas;
                    mNguiSprite.spriteName = frames[mIndex].SpriteName;
                }
            }
        }
    }

    /// <summary>
    /// mIndex is not reset here, so playback resumes from the current frame.
    /// </summary>
    public void Play(int cnt = 0)
    {
        Init();
        isPlaying = true;
        mCount = cnt;        
    }
    public void Stop()
    {
        isPlaying = false;        
    }

    public void ReleaseAtlas()
    {
        if (isPlaying)
        {
            Stop();
        }
        // Each atlas goes back through WeldeniaResources before its reference is cleared.
        for (int i = 0; i < frames.Length; ++i )
        {
            WeldeniaResources.Instance.Unload(frames[i].Atlas);
            frames[i].Atlas = null;
        }

        mIndex = 0;
        frames = null;
    }
}
