/*
 * Runs a callback once after a delay, on its own temporary GameObject. Create builds and starts
 * the timer and stores it in Instance, and Update counts scaled frame time. Once that time passes,
 * the delegate runs and Release destroys the component and the object.
 */
using UnityEngine;

public class WeldeniaTimer : MonoBehaviour 
{
    static public WeldeniaTimer Instance = null;
 
    bool isStart = false;

    float curTime = 0;
    float waitTime = 0;

    public delegate void AfterDelegate();

    AfterDelegate excuteDelegate;
    static public WeldeniaTimer Create(float time, AfterDelegate del)
    {
        GameObject go = new GameObject();

        WeldeniaTimer newObj = go.AddComponent<WeldeniaTimer>();

        if (!newObj.Init(time, del))
        {
            Destroy(newObj);
            Destroy(go);
            newObj = null;
        }
        else
        {
            Instance = newObj;
        }

        return newObj;
    }

    void Awake()
    {
        name = "Instance Timer";
    }

    void Start ()
    {
	
	}
	
    void Update ()
    {
        if (!isStart) return;
	
        // Uses Time.deltaTime, so a paused time scale also pauses this timer.
        curTime += Time.deltaTime;
	
        // The check is strict, so the callback fires on the first frame after the wait, not on it.
        if (curTime > waitTime)
        {
            excuteDelegate();
            Release();
        }
    }

    bool Init(float time, AfterDelegate del)
    {
        curTime = 0f;
        waitTime = time;
        excuteDelegate = del;
        isStart = true;

        return true;
    }

    public void Release()
    {
        Instance = null;
        Destroy(this);
        Destroy(gameObject);
    }

}
