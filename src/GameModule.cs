/*
 * Drives a visual-novel style script engine inside a persistent Unity object. Awake wires the
 * engine to this object, applies saved settings and opens the title scene, while Update handles
 * Escape popups, runs queued effects and advances the script under skip or auto timing. Action is
 * the single advance step, shared by touch input, skip, auto and finished effects: it ends effects
 * first, then finishes a typing line, then steps interrupt pages, and otherwise runs the engine.
 * Skip, IsAuto and Pause are linked: turning either mode on turns the other off, and pausing
 * clears both. The hidden-UI toggle from OnMultiTap reuses isPause.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameModule : MonoBehaviour {
	public bool ListenerLogOn;

	public UIRoot Root;
	public UICamera Camera;
	public GameObject CameraUI;

	public bool Test;
	public int startChapter;

	/// <summary>
	/// Zero means not computed yet; the width and height getters fill these on first read and cache
	/// them.
	/// </summary>
	int _width;
	int _height;
	/// <summary>
	/// Fits the UI width to the screen's aspect at a fixed height of 1080. For 1920x1080 this gives
	/// about 1920 plus one. For 1024x768 it gives 1441, which is raised to 1620 and triggers
	/// letterboxing.
	/// </summary>
	public int width {
		get{
			if (_width == 0) {
				// The +1 absorbs the truncation of the float-to-int cast. For a portrait screen
				// this product falls below height, so the inverse ratio is used instead.
				_width = (int)(height * (Screen.width / (float)Screen.height)) + 1;
				if (_width < height) {
					_width = (int)(height * (Screen.height / (float)Screen.width)) + 1;
				}

				if (_width < _minWidth) {
					_width = _minWidth;
					// Integer math here truncates. For 1024x768 it gives 1620*768/1024 = 1215,
					// leaving 135 units of bars above and below the 1080-high content.
					Root.manualHeight = _minWidth * Screen.height / Screen.width;
					SetLetterBox ();
				}
			}

			return _width;
		}
	}
	public int height {
		get{
			if (_height == 0) {
				_height = 1080;
			}

			return _height;
		}
	}
	/// <summary>
	/// Builds black bars filling the space between the 1080-high content and the taller manual
	/// height. It needs _width and Root.manualHeight set first, as the width getter does just
	/// before calling it.
	/// </summary>
	public void SetLetterBox () {
		UIPanel panel = NGUITools.AddChild<UIPanel>(Camera.gameObject);
		panel.name = "LetterBoxes";
		panel.depth = 300;
		UISprite upSprite = NGUITools.AddChild<UISprite>(panel.gameObject);
		upSprite.type = UIBasicSprite.Type.Sliced;
		upSprite.pivot = UIWidget.Pivot.Bottom;
		upSprite.width = _width;
		// Each bar has its pivot on the content edge at ±540 (half of 1080), so it grows outward
		// from the content. With the 1024x768 example each bar is 135 high.
		upSprite.height = Root.manualHeight - 1080;
		upSprite.transform.localPosition = new Vector3 (0, 540);
		upSprite.name = "UP";
		upSprite.atlas = Resources.Load<UIAtlas>("UI/atlas0");
		upSprite.spriteName = "white";
		// A collider sized to the sprite lets the bar take touches over the letterbox area.
		upSprite.gameObject.AddComponent<BoxCollider> ();
		upSprite.ResizeCollider ();
		upSprite.color = new Color (0, 0, 0);
		UISprite downSprite = NGUITools.AddChild<UISprite>(panel.gameObject);
		downSprite.type = UIBasicSprite.Type.Sliced;
		downSprite.pivot = UIWidget.Pivot.Top;
		downSprite.width = _width;
		downSprite.height = Root.manualHeight - 1080;
		downSprite.transform.localPosition = new Vector3 (0, -540);
		downSprite.name = "DOWN";
        downSprite.atlas = Resources.Load<UIAtlas>("UI/atlas0");
		downSprite.spriteName = "white";
		downSprite.gameObject.AddComponent<BoxCollider> ();
		downSprite.ResizeCollider ();
		downSprite.color = new Color (0, 0, 0);
	}

	SceneMgr sceneMgr;

	public bool ScriptListUpdate = false;

    public string ScriptFolderName = "scripts";
    public string ScriptFileName = "ch1-01";

	private LEngine m_engine;
	private GameEventHandler m_handle;

	/// <summary>
	/// Narrowest UI width allowed before the width getter falls back to letterboxing.
	/// </summary>
	private int _minWidth = 1620;
    private bool isSkip;
    /// <summary>
    /// Turning skip on is refused while the text window is in its interrupt state or when no
    /// ScreenBtn UI is registered. In either case nothing changes.
    /// </summary>
    public bool Skip
    {
        get{ return isSkip; }
        set
        {
            if (value)
            {
				if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow") && (WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow).Type == WeldeniaTextWindow.State.INTERRUPT) {
                    return;
                }
                if (!WeldeniaUIMgr.Instance.DicUIs.ContainsKey("ScreenBtn"))
                {
                    return;
                }
				// Keeps the device awake while lines advance without touches. Turning skip off
				// restores the system setting.
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
            else
            {
		    	Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }

            // Skip and auto never run together, so enabling or disabling skip also switches auto
            // off.
            if (IsAuto)
            {
                IsAuto = false;
            }

            if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow"))
            {
                (WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow).Skip(value);
            }
            // Restarts the interval, so the first skipped advance waits a full skipSpeed after the
            // toggle.
            curSkipTime = 0;
            isSkip = value;
        }
    }
    float skipSpeed = 0.05f;
    float curSkipTime;

    private float printSpeed = 0.1f;
	/// <summary>
	/// Writes the speed to LeEnvironment and to any open text window, so both stay in step.
	/// </summary>
	public float PrintSpeed
	{
		get{ return printSpeed; }
        set
        {
			LeEnvironment.Instance.LineSpeed = value;
            printSpeed = value;
			if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow"))
			{
				WeldeniaTextWindow textWnd = WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow;
				textWnd.PrintSpeed = value;
			}
        }
	}

    private bool isPause;
    /// <summary>
    /// Pausing also clears skip and auto. Unpausing does not bring them back.
    /// </summary>
    public bool Pause {
        get { return isPause; }
        set
        {
            isPause = value; 
            if (value)
            {
                Skip = false;
                IsAuto = false;
            }
        }
    }
    private bool isAuto;
    /// <summary>
    /// Uses the same refusal rules and sleep handling as Skip, and switches skip off when set.
    /// </summary>
    public bool IsAuto {
        get { return isAuto; }
		set {
			if (value) {
				if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey ("TextWindow") && (WeldeniaUIMgr.Instance.DicUIs ["TextWindow"] as WeldeniaTextWindow).Type == WeldeniaTextWindow.State.INTERRUPT) {
                    return;
                }
                if (!WeldeniaUIMgr.Instance.DicUIs.ContainsKey("ScreenBtn"))
                {
                    return;
                }
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
            else
            {
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
            if (Skip)
            {
                Skip = false;
            }
            if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow"))
            {
                (WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow).Auto(value);
            }
            isAuto = value;
        }
	}

    float autoSpeed = 2f;
    /// <summary>
    /// Also written to LeEnvironment. In Update it is the number of seconds to wait after a line
    /// ends before auto advances.
    /// </summary>
    public float AutoSpeed
    {
        get { return autoSpeed; }
		set { 
			LeEnvironment.Instance.AutoSpeed = value;
			autoSpeed = value; 
		}
    }

    float curAutoTime;


    #region ** Singleton instance (simple way) **
    private static GameModule instance = null;
    /// <summary>
    /// Looks the object up lazily and caches it. If no GameModule exists in the scene, this logs
    /// and returns null.
    /// </summary>
    public static GameModule Instance {
        get
        {
            if (null == instance)
            {
                instance = FindObjectOfType(typeof(GameModule)) as GameModule;
                if (null == instance)
                {
                    Debug.Log("Fail to get Instance");
                }
            }
            return instance;
        }
    }
    private void OnApplicationQuit()
    {
        instance = null;
    }
    #endregion

	private int _count = 0;
	/// <summary>
	/// Debug helper that logs and counts its own calls.
	/// </summary>
	public void Foo()
	{
		Debug.Log("Foo " + _count + " times");
		++_count;
	}

    bool isHideUI;

    private int lineExcuteCount;
    /// <summary>
    /// Autosaves to slot 0 once every 50 calls. The 50th call resets the counter to 0 and saves
    /// under "save0".
    /// </summary>
    public void LineCount()
    {
        lineExcuteCount++;
        if (lineExcuteCount >= 50)
        {
            lineExcuteCount = 0;
            LeSaveManager.Instance.Save(0, "save" + 0, string.Empty);
        }
    }

	/// <summary>
	/// DontDestroyOnLoad keeps this object, and the engine hookup below, alive across scene
	/// changes.
	/// </summary>
	void Awake () {

		DontDestroyOnLoad (this);
		m_handle = new GameEventHandler ();
		m_engine = LEngine.Instance;
		m_engine.SetEngineLeActionEventHandler (m_handle);
		// The engine calls back into this object's Action to advance, the same step a player's tap
		// uses.
		m_engine.SetActionMethod (Action);



		Application.targetFrameRate = 60;

		LeEnvironment.Instance.Load ();
		// Going through the property setters pushes the loaded speeds to the text window as well
		// as storing them.
		Instance.PrintSpeed = LeEnvironment.Instance.LineSpeed;
		Instance.AutoSpeed = LeEnvironment.Instance.AutoSpeed;
		SoundModule.Instance.BGMVolume = LeEnvironment.Instance.MusicVolume;
		SoundModule.Instance.EffectVolume = LeEnvironment.Instance.EffectVolume;

		SceneMgr.Instance.ChangeScene (ID_TYPE.SCENE_TITLE);
	}

	// Use this for initialization
	void Start () 	{
	}

    /// <summary>
    /// Effects started by the script. While any remain, Action only ends them instead of advancing
    /// the script.
    /// </summary>
    List<Effect> listEffect = new List<Effect>();

	// Update is called once per frame
	void Update () 	{

		if (Input.GetKeyDown (KeyCode.Escape))
		{
            // Escape answers the quit popup, or closes any other popup, or else pauses and opens
            // the quit popup.
            if (SceneMgr.Instance.CurScene is QuitScene)
            {
                // Escape on the quit popup answers it NO, which unpauses.
                (SceneMgr.Instance.CurScene as QuitScene).EraseQuitScene();
            }
            else if (SceneMgr.Instance.CurScene is PopScene)
            {
                SceneMgr.Instance.EndPopScene();
                if (SceneMgr.Instance.CurScene is GameScene)
                {
                    Instance.Pause = false;
                }
            }
            else
            {
                // Pausing here also switches off skip and auto before the quit popup opens.
                Instance.Pause = true;
                SceneMgr.Instance.PopScene(ID_TYPE.SCENE_QUIT);
            }
		}

		// While paused or while the UI is hidden, no effects, skip, auto or typing run.
		if (isPause)
			return;


		// Each effect past its time is ended, then removed on the same pass.
		for (int i = 0; i < listEffect.Count; ++i)
		{
			if (listEffect[i] != null && listEffect[i].IsTimeOut() && !listEffect[i].IsEnd)
			{
				listEffect[i].End();
			}
			
			if ( listEffect[i] == null || listEffect[i].IsEnd )
			{
				// Stepping i back keeps the element that slid into this index from being skipped.
				listEffect.RemoveAt(i);
				i--;
                // When the last effect is gone in the game scene, the script resumes on its own.
                // Action(0) also sets actionIdx to 0.
                if (listEffect.Count == 0)
                {
					if (SceneMgr.Instance.CurScene is GameScene)
					{
                        Action(0);
					}
                }
			}
			else
			{
				listEffect[i].Update();
			}
		}

		if (SceneMgr.Instance.CurScene is GameScene)
		{

			if (Input.GetKeyDown (KeyCode.LeftControl)) {
				Skip = true;
			}
			if (Input.GetKeyUp (KeyCode.LeftControl)) {
				Skip = false;
			}

			// Subtracting the interval instead of zeroing it keeps the cadence. At 60 fps (about
			// 0.0167 s a frame) with 0.05, an advance happens roughly every third frame, at most
			// one per frame.
			if (isSkip)
            {
                curSkipTime += Time.deltaTime;
                if (curSkipTime > skipSpeed)
                {
                    curSkipTime -= skipSpeed;
                    Action();
                }
			}

			if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow"))
			{
				WeldeniaTextWindow textWnd = WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow;
				// The text window types its line only through this per-frame Print call.
				if(textWnd.IsPrinting()) 
				{
					textWnd.Print();
				}
				else if(isAuto && textWnd.IsPrintEndMark)
				{
					// Auto waits only while the finished line shows its end mark. With autoSpeed
					// 2, it advances about two seconds after the mark appears.
					curAutoTime += Time.deltaTime;
					if (curAutoTime > autoSpeed)
					{
						curAutoTime -= autoSpeed;
						Action();
					}
				}
			}
		}
	}

    /// <summary>
    /// Loads the chapter, sets its start script and runs the first step. Returns false when no
    /// engine is set.
    /// </summary>
    public bool GameStart(int chapterIdx)
    {
        if (InitScript(chapterIdx) == false)
        {
            return false;
        }

        LoadScript(LeScriptContainer.Instance.StartScript);

        Pause = false;
        Action();

        return true;
    }

    public bool GameLoad(int idx, string scName = "objects/chapter1Script")
    {
        if (m_engine == null)
        {
            return false;
        }

		// The save is replayed into a fresh game screen. The chapter's script file is the one the
		// save names (LEngine.LoadScript), whatever scName says.
		SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_GAME);
		LeSaveManager.Instance.Load(idx);

        // The wait the save was made at is entered again before the screen is replayed; after
        // the replay this step would only finish typing the replayed line, and the player's next
        // tap would not go on.
        Pause = false;
        Action();

        LeSaveManager.Instance.SceneSaveHelper.SendEvent();

        return true;
    }

    public bool InitScript(int chapterIdx)
    {
        if (m_engine == null)
        {
            return false;
        }

        m_engine.LoadChapter(chapterIdx);

        return true;
    }

	/// <summary>
	/// Same sequence as GameStart, but starts from a script named by folder and file instead of a
	/// chapter.
	/// </summary>
	public bool TestStart(string folder, string textName)
	{
		if (m_engine == null)
		{
			return false;
		}

		LeScriptContainer.Instance.SetTestScript(folder, textName);

		LoadScript(LeScriptContainer.Instance.StartScript);

		Pause = false;
		Action();

		return true;
	}

	/// <summary>
	/// Hands the script to the engine. The engine runs it only when Action is called.
	/// </summary>
	public bool LoadScript(LeScript script)
	{
        if (m_engine == null)
        {
            return false;
        }

		m_engine.SetScript(script);

		return true;
	}

    /// <summary>
    /// The checks run in priority order, so one call does at most one kind of work.
    /// </summary>
    public void Action()
    {
        // Input is ignored while multi-touch is active.
        if (TouchInput.Instance.IsMTOn)
        {
            return;
        }

        // While the UI is hidden, a tap brings it back instead of advancing.
        if(isHideUI)
        {
            OnMultiTap();
            return;
        }

        if (isPause)
            return;
		
        if (m_engine != null)
        {
            // Ending the effects here does not advance the script. Update removes them next frame
            // and then calls Action(0).
            if (listEffect.Count > 0)
            {
                for (int i = 0; i < listEffect.Count; ++i)
                {
                    if (listEffect[i] != null)
                    {
                        listEffect[i].End();
                    }
                }
            }
			else if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey ("TextWindow") && (WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow).IsPrinting ()) {
				(WeldeniaUIMgr.Instance.DicUIs ["TextWindow"] as WeldeniaTextWindow).PrintSkip ();
			} else if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey ("TextWindow") && (WeldeniaUIMgr.Instance.DicUIs ["TextWindow"] as WeldeniaTextWindow).Type == WeldeniaTextWindow.State.INTERRUPT) {
				// actionIdx is static and keeps the last value passed to Action(int). A plain
				// Action() in this state reuses it: 1 pages back, and 0 or 2 page forward.
				if (actionIdx == 0 || actionIdx == 2) {
					(WeldeniaUIMgr.Instance.DicUIs ["TextWindow"] as WeldeniaTextWindow).InterruptNext ();
				}
				if (actionIdx == 1) {
					(WeldeniaUIMgr.Instance.DicUIs ["TextWindow"] as WeldeniaTextWindow).InterruptPrev ();
				}
			} else if (!WeldeniaUIMgr.Instance.DicUIs.ContainsKey ("Selector")) {
				// With a Selector open nothing happens, so the tap waits for a choice. Otherwise
				// any notice is dismissed before the script moves on.
				if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey ("Noticer")) {
					(WeldeniaUIMgr.Instance.DicUIs ["Noticer"] as InfoChangeNoticer).Release ();
					WeldeniaUIMgr.Instance.DicUIs.Remove ("Noticer");
				}
				if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey ("TextWindow") && (WeldeniaUIMgr.Instance.DicUIs ["TextWindow"] as WeldeniaTextWindow).ShowEndMark) {
					// The advance sound is skipped during skip mode, where advances repeat every
					// few frames.
					if (!isSkip) {
						SoundModule.Instance.PlayEffect ("next");
					}
					(WeldeniaUIMgr.Instance.DicUIs ["TextWindow"] as WeldeniaTextWindow).PrintEndMark (false);
				}


				// Runs engine steps back to back until the engine reports it must wait for input.
				for(;;) {
					bool hasNext = m_engine.Action();

					if (!hasNext) break;
				}
            }
        }
    }

	/// <summary>
	/// Which way an interrupt page turns: 0 for automatic resumes, 1 for back, 2 for forward.
	/// </summary>
	static int actionIdx = 0;
    public void PrevAction()
    {
        SoundModule.Instance.PlayEffect("button01");
		Action (1);
    }
    public void NextAction()
    {
        SoundModule.Instance.PlayEffect("button01");
        Action(2);
    }

	/// <summary>
	/// Records the direction before the shared advance step, which reads it only in the interrupt
	/// state.
	/// </summary>
	public void Action(int idx)
	{
		actionIdx = idx;
		Action ();
	}

	/// <summary>
	/// The added effect is updated every Update until it times out or reports it has ended.
	/// </summary>
	public void EffectExcute(Effect effect)
	{
		listEffect.Add (effect);
	}

    /// <summary>
    /// Sets the seconds between automatic advances while skipping.
    /// </summary>
    public void SkipTimeChnage(float elapsedTime)
    {
        skipSpeed = elapsedTime;
    }

	public void CameraReset()
	{
		Camera.transform.localPosition = new Vector3 (0, 0);
	}

    void OnApplicationPause(bool pauseStatus)
    {
    }

	/// <summary>
	/// Toggles the hidden-UI view, but only in the game scene. Hiding pauses play and deactivates
	/// the button bar and the text window. Showing reactivates them.
	/// </summary>
	public void OnMultiTap()
	{
		if (SceneMgr.Instance.CurScene as GameScene)
        {
            if (!isHideUI)
            {
                // isPause is set directly rather than through Pause, so the skip and auto flags
                // keep their values. On showing, isPause becomes false whatever it was before
                // hiding.
                isPause = true;
                isHideUI = true;

                if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey("BtnUI") &&
                   WeldeniaUIMgr.Instance.DicUIs["BtnUI"].gameObject.activeSelf)
                {
                    WeldeniaUIMgr.Instance.DicUIs["BtnUI"].gameObject.SetActive(false);
                }

                if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow") &&
                   WeldeniaUIMgr.Instance.DicUIs["TextWindow"].gameObject.activeSelf)
                {
                    WeldeniaUIMgr.Instance.DicUIs["TextWindow"].gameObject.SetActive(false);
                }
            }
            else
            {
				if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey ("BtnUI") &&
				   !WeldeniaUIMgr.Instance.DicUIs ["BtnUI"].gameObject.activeSelf) {
					WeldeniaUIMgr.Instance.DicUIs ["BtnUI"].gameObject.SetActive (true);
				}

				if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey ("TextWindow") &&
					!WeldeniaUIMgr.Instance.DicUIs ["TextWindow"].gameObject.activeSelf) {
					WeldeniaUIMgr.Instance.DicUIs ["TextWindow"].gameObject.SetActive (true);
				}
				                   
                isPause = false;
                isHideUI = false;
            }
        }
	}
}
