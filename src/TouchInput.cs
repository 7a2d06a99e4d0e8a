/*
 * Tracks one pointer as a persistent singleton: the first touch on iPhone and Android, the left
 * mouse button elsewhere. Each frame it maps that pointer into coordinates centred on the screen
 * and scaled to GameModule's width and height. Update steps a four-state cycle in State, which the
 * swipe helpers read in the same frame. On TitleScene a drag feeds rotation speed, and on
 * GameScene a drag held past two seconds turns on auto mode. In GameScene a short two-finger tap
 * on mobile, or a D key release on desktop, calls GameModule.OnMultiTap.
 */
using UnityEngine;

public class TouchInput : MonoBehaviour
{
    public Vector2 CurPosition = new Vector2(0.0f, 0.0f);
    private Vector2 startPos = new Vector2(0.0f, 0.0f);
    private Vector2 endPos = new Vector2(0.0f, 0.0f);
    public TouchInput.TouchState State;
    private int _count;
    /// <summary>
    /// Cached singleton, filled lazily by Instance and cleared on application quit.
    /// </summary>
    private static TouchInput instance = null;
    /// <summary>
    /// Longest two-finger touch, in seconds, that still counts as a multi-tap.
    /// </summary>
    private float MTTime = 0.1f;
    private float curMTTime;
    public bool IsMTOn;
    /// <summary>
    /// Marks a drag in progress; the title and game swipe handlers share it so each reacts once
    /// when the drag ends.
    /// </summary>
    private bool switchST;
    private float curSTTime;
    private float titleSpeed = 0.1f;

    public static TouchInput Instance
    {
        get
        {
            if (TouchInput.instance != null)
                return TouchInput.instance;
            // Searches the scene on first access or after the cache is cleared, and logs and
            // returns null if no instance exists.
            TouchInput.instance = Object.FindObjectOfType(typeof(TouchInput)) as TouchInput;
            if (null == TouchInput.instance)
                Debug.Log("Fail to get Instance");
            return TouchInput.instance;
        }
    }

    private void OnApplicationQuit()
    {
        TouchInput.instance = null;
    }

    public void Foo()
    {
        Debug.Log("Foo " + this._count + " times");
        ++this._count;
    }

    private void Awake()
    {
        // Keeps the component alive across scene loads so the cached instance stays valid.
        Object.DontDestroyOnLoad(this);
    }

    public Vector2 DragVector
    {
        get
        {
            // endPos is written only on release, so during a drag this pairs the new start with
            // the previous drag's end.
            return this.endPos - this.startPos;
        }
    }

    public float DragLength
    {
        get
        {
            return Vector2.Distance(this.endPos, this.startPos);
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            int touchCount = Input.touchCount;
            if (touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                Vector2 position = touch.position;
                // Maps pixels to centred logical units: with Screen.width 1080 and width 960, x
                // 540 gives 540*960/1080-480 = 0, the screen centre.
                Vector2 vector2 = new Vector2(position.x * GameModule.Instance.width / (float)Screen.width - GameModule.Instance.width / 2f, position.y * GameModule.Instance.height / (float)Screen.height - GameModule.Instance.height / 2f);
                this.CurPosition = vector2;
                // Only Began, Ended and Moved change State; a stationary finger leaves State at
                // its last value.
                if (touch.phase == TouchPhase.Began)
                {
                    this.startPos = vector2;
                    this.State = TouchInput.TouchState.DOWN;
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    this.endPos = vector2;
                    this.State = TouchInput.TouchState.UP;
                }
                else if (touch.phase == TouchPhase.Moved)
                    this.State = TouchInput.TouchState.MOVE;
            }
            else
                this.State = TouchInput.TouchState.IDLE;
            this.UpdateTitleSwipe();
            if (SceneMgr.Instance.CurScene is GameScene)
            {
                this.UpdateGameSwipe();
                // One finger clears multi-tap mode only after a full release has reset the timer.
                if (touchCount == 1 && this.curMTTime == 0.0f)
                    this.IsMTOn = false;
                if (touchCount == 2)
                    this.IsMTOn = true;
                // The timer runs only in two-finger mode; releasing every finger before 0.1 s (say
                // at 0.06 s) fires OnMultiTap, while a longer hold (say 0.3 s) is just reset.
                if (this.IsMTOn && touchCount > 0)
                {
                    this.curMTTime += Time.deltaTime;
                }
                else if (touchCount == 0 && this.curMTTime > 0.0f && this.curMTTime < this.MTTime)
                {
                    this.curMTTime = 0.0f;
                    GameModule.Instance.OnMultiTap();
                }
                else if (touchCount == 0)
                    this.curMTTime = 0.0f;
            }
        }
        else
        {
            Vector2 position = Input.mousePosition;
            Vector2 vector2 = new Vector2(position.x * GameModule.Instance.width / (float)Screen.width - GameModule.Instance.width / 2f, position.y * GameModule.Instance.height / (float)Screen.height - GameModule.Instance.height / 2f);
            // With the mouse, DOWN lasts one frame and then becomes MOVE while held, and UP lasts
            // one frame before IDLE.
            if (Input.GetMouseButtonDown(0))
            {
                this.CurPosition = vector2;
                this.startPos = vector2;
                this.State = TouchInput.TouchState.DOWN;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                this.CurPosition = vector2;
                this.endPos = vector2;
                this.State = TouchInput.TouchState.UP;
            }
            else if (this.State == TouchInput.TouchState.DOWN)
            {
                this.CurPosition = vector2;
                this.State = TouchInput.TouchState.MOVE;
            }
            else if (this.State == TouchInput.TouchState.UP)
                this.State = TouchInput.TouchState.IDLE;
            else if (this.State == TouchInput.TouchState.MOVE)
                this.CurPosition = vector2;
            this.UpdateTitleSwipe();
            if (SceneMgr.Instance.CurScene is GameScene)
                this.UpdateGameSwipe();
            // On desktop a D key release calls the same multi-tap handler.
            if (Input.GetKeyUp(KeyCode.D))
                GameModule.Instance.OnMultiTap();
        }
    }

    private void UpdateTitleSwipe()
    {
        if (!(SceneMgr.Instance.CurScene is TitleScene))
            return;
        // While dragging, rotation speed grows by titleSpeed per second of drag; when the pointer
        // goes idle the speed is reset once.
        if (this.State == TouchInput.TouchState.MOVE)
        {
            if (!this.switchST)
                this.switchST = true;
            (SceneMgr.Instance.CurScene as TitleScene).AddRotationSpeed(Time.deltaTime * this.titleSpeed);
        }
        else if (this.State == TouchInput.TouchState.IDLE && this.switchST)
        {
            this.switchST = false;
            (SceneMgr.Instance.CurScene as TitleScene).SpeedReset();
        }
    }

    private void UpdateGameSwipe()
    {
        if (this.State == TouchInput.TouchState.MOVE)
        {
            if (!this.switchST)
                this.switchST = true;
            // Auto mode can start mid-drag once the timer passes 2 s, and is checked again when
            // the drag ends, before the timer is cleared.
            this.curSTTime += Time.deltaTime;
            if (this.CanStartAuto())
                GameModule.Instance.IsAuto = true;
        }
        else if (this.State == TouchInput.TouchState.IDLE && this.switchST)
        {
            this.switchST = false;
            if (this.CanStartAuto())
                GameModule.Instance.IsAuto = true;
            this.curSTTime = 0.0f;
        }
    }

    private bool CanStartAuto()
    {
        // Requires more than 2 s of dragging, auto mode off, both ScreenBtn and TextWindow
        // registered, and the backlog closed.
        return this.curSTTime > 2f
            && !GameModule.Instance.IsAuto
            && WeldeniaUIMgr.Instance.DicUIs.ContainsKey("ScreenBtn")
            && WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow")
            && !(WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow).IsShowBackLog;
    }

    public enum TouchState
    {
        IDLE,
        DOWN,
        MOVE,
        UP,
    }
}
