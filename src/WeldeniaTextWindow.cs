/*
 * Init, run once through Create, builds the widgets: the serif and name backgrounds, the animated
 * end mark, a SKIP/AUTO label and a hidden back-log panel. SerifText replaces and AddText appends
 * the text to type, and each Print call advances typing by Time.deltaTime until IsPrinting turns
 * false and the end mark appears. Finished text waits in lastName/lastSerif through AddLog until
 * PrintLog, triggered by assigning an empty SerifText, turns it into back-log labels. SetInterrupt
 * builds the arrow buttons and a BtnInterrupt drag handle and switches Type to INTERRUPT. The
 * handle later calls Interrupt, and EndInterrupt removes that UI and resumes the game through
 * GameModule.Instance.Action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

/// <summary>
/// Dialogue window: types the current line into weldeniaLabelSerif one character per printSpeed
/// seconds, keeps a back log of at most 50 finished lines, and during an interrupt shows prev/next
/// arrows plus a slide-left button.
/// </summary>
public class WeldeniaTextWindow : WeldeniaUI
{
    private UISprite sprSerifBack;
    private UISprite sprNameBack;
    private UISprite sprAniEndMark;

    private WeldeniaLabel weldeniaLabelSerif;
    private WeldeniaLabel TestLabel;
    private WeldeniaLabel labelName;

    /// <summary>
    /// Index into printText of the next character to copy into the label; IsPrinting is true while
    /// it is below printText.Length.
    /// </summary>
    private int printedIdx;
    private float curWidth;
    /// <summary>
    /// Time collected toward the next typing step; Print subtracts printSpeed instead of zeroing
    /// it, so the leftover time carries into the next call.
    /// </summary>
    private float curPrintTime;
    private float printSpeed;

    private GameObject interruptUI;
    /// <summary>
    /// Delegates handed in by SetInterrupt; Interrupt later clears nextAction and prevAction but
    /// keeps interruptHandler.
    /// </summary>
    private LeActionInterrupt.InterruptHandler interruptHandler;
    private LeActionInterrupt.NextAction nextAction;
    private LeActionInterrupt.PrevAction prevAction;
    private UIButton btnInterruptNext;
    private UIButton btnInterruptPrev;
    private BtnInterrupt btnInterrupt;

    private UILabel labelEffect;
    
    /// <summary>
    /// Pending back-log entry built up by AddLog; PrintLog turns it into labels and then empties
    /// both strings.
    /// </summary>
    private string lastSerif = string.Empty;
    private string lastName = string.Empty;
    /// <summary>
    /// Full text being typed; AddText can extend it while typing is still under way.
    /// </summary>
    private string printText = string.Empty;
    private Queue<SerifLog> qSerifLog = new Queue<SerifLog>();

    private string curName = string.Empty;
    private string curSerif = string.Empty;

    public enum State
    {
        PRINT, INTERRUPT,
    }
    public State Type = State.PRINT;

    #region INTERFACE PROPERTY
    public string SerifText
    {
        get
        {
            if (weldeniaLabelSerif != null)
                return weldeniaLabelSerif.text;
            return string.Empty;
        }
        set
        {
            if (weldeniaLabelSerif != null)
            {
                // An empty value is the signal that flushes the pending entry into the back log.
                // Any value restarts typing from index 0 with a blank label.
                if (value.Equals(string.Empty))
                    PrintLog();

                sprSerifBack.gameObject.SetActive(true);
                printText = value;
                curPrintTime = 0;
                printedIdx = 0;
                weldeniaLabelSerif.text = string.Empty;
            }
        }
    }
    public string NameText
    {
        get
        {
            if (labelName != null)
                return labelName.text;

            return string.Empty;
        }
        set
        {
            if (labelName != null)
            {
                // The name plate is shown only for a non-empty name.
                sprNameBack.gameObject.SetActive(!value.Equals(string.Empty));
                labelName.text = value;
            }
        }
    }
    public string AddText
    {
        set
        {
            if (labelName != null && weldeniaLabelSerif != null)
            {
                // Appends without resetting printedIdx, so typing resumes where it stopped; the
                // end mark hides until the new text finishes.
                PrintEndMark(false);
                sprSerifBack.gameObject.SetActive(true);
                printText += value;
                curPrintTime = 0;

                string name = string.Empty;
                // The piece is logged under whatever NameText currently shows, so NameText must be
                // set before AddText for the entry to get the right name.
                if (labelName != null && !labelName.text.Equals(string.Empty))
                    name = labelName.text;
                string serif = value;

                AddLog(name, serif);
            }
        }
    }
    public bool ShowEndMark
    {
        get
        {
            return sprAniEndMark.gameObject.activeSelf;
        }
    }

    public float PrintSpeed
    {
        get
        {
            return printSpeed;
        }
        set
        {
            printSpeed = value;
        }
    }
    public bool IsPrintEndMark
    {
        get
        {
            return sprAniEndMark.gameObject.activeSelf;
        }
    }
    #endregion

    public static WeldeniaTextWindow Create(string name, LeDrawable leObj, GameObject parentObj)
    {
        WeldeniaTextWindow weldeniaTW = NGUITools.AddChild<WeldeniaTextWindow>(parentObj);
        // Returns null when Init fails; Init as written always returns true.
        if (!weldeniaTW.Init(name, leObj))
        {
            weldeniaTW = null;
        }

        return weldeniaTW;
    }

    private bool Init(string name, LeDrawable leObj)
    {
        // Copied once at creation; later speed changes must go through PrintSpeed.
        printSpeed = GameModule.Instance.PrintSpeed;

        this.name = name;
        var atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        #region Make backSerif
        sprSerifBack = NGUITools.AddChild<UISprite>(gameObject);
        sprSerifBack.atlas = atlas;
        sprSerifBack.spriteName = "backSerif";
        sprSerifBack.type = UIBasicSprite.Type.Sliced;
        sprSerifBack.height = 300;
        sprSerifBack.width = GameModule.Instance.width;
        sprSerifBack.transform.localPosition = new Vector3(0f, -390f);

        weldeniaLabelSerif = NGUITools.AddChild<WeldeniaLabel>(sprSerifBack.gameObject);
        weldeniaLabelSerif.font = WeldeniaLabel.WeldeniaFont.MYEONGJO;
        weldeniaLabelSerif.width = 1200;
        weldeniaLabelSerif.height = 230;
        weldeniaLabelSerif.depth = 1;
        weldeniaLabelSerif.spacingX = 2;
        weldeniaLabelSerif.spacingY = 20;
        weldeniaLabelSerif.fontSize = 55;
        weldeniaLabelSerif.multiLine = true;
        weldeniaLabelSerif.applyGradient = true;
        weldeniaLabelSerif.alignment = WeldeniaLabel.Alignment.LEFT;
        weldeniaLabelSerif.anchor = WeldeniaLabel.Anchor.TOP;
        weldeniaLabelSerif.overflowMethod = WeldeniaLabel.Overflow.ClampContent;
        #endregion

        #region Make backName
        sprNameBack = NGUITools.AddChild<UISprite>(gameObject);
        sprNameBack.atlas = atlas;
        sprNameBack.spriteName = "backName";
        sprNameBack.MakePixelPerfect();
        // Puts the plate's left edge on the screen's left edge and its bottom at y -230. For
        // example, with width 1920 and a 500-wide plate, x = -960 + 250 = -710.
        sprNameBack.transform.localPosition = new Vector3(GameModule.Instance.width / -2f + sprNameBack.width / 2f, -230f + sprNameBack.height / 2f);

        labelName = NGUITools.AddChild<WeldeniaLabel>(sprNameBack.gameObject);
        labelName.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
        labelName.width = 478;
        labelName.height = sprNameBack.height;
        labelName.depth = 1;
        labelName.fontSize = 60;
        labelName.spacingX = 15;
        labelName.transform.localPosition = new Vector3(53, 0);

        sprNameBack.gameObject.SetActive(false);
        #endregion

        #region Make aniEndMark
        sprAniEndMark = NGUITools.AddChild<UISprite>(sprSerifBack.gameObject);
        sprAniEndMark.name = "EndMark";

        var aniEndMark = sprAniEndMark.gameObject.AddComponent<WeldeniaAtlasAnimation>();
        // Ten frames from the UI/endmark atlas, with sprite names "0" to "9".
        aniEndMark.frames = new WeldeniaAtlasAnimation.AtlasFrame[10];
        for (int i = 0; i < 10; ++i)
        {
            aniEndMark.frames[i] = new WeldeniaAtlasAnimation.AtlasFrame();
            aniEndMark.frames[i].Atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/endmark");
            aniEndMark.frames[i].SpriteName = i.ToString();
        }
        #endregion

        #region Make SkipText
        labelEffect = NGUITools.AddChild<UILabel>(sprSerifBack.gameObject);
        labelEffect.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
        labelEffect.fontSize = 40;
        labelEffect.overflowMethod = UILabel.Overflow.ResizeFreely;
        labelEffect.depth = sprSerifBack.depth + 1;
        labelEffect.transform.localPosition = new Vector3(GameModule.Instance.width / 2f - 150f, -80);
        labelEffect.gameObject.SetActive(false);
        #endregion


        // Skip wins over Auto because both share labelEffect and only one tag can show.
        if (GameModule.Instance.Skip)
            Skip(true);
        else if (GameModule.Instance.IsAuto)
            Auto(true);

        // The end mark starts on frame 0 at pixel-perfect size, left-pivoted so it sits just after
        // the text end, and stays hidden until PrintEndMark(true).
        sprAniEndMark.atlas = aniEndMark.frames[0].Atlas;
        sprAniEndMark.spriteName = aniEndMark.frames[0].SpriteName;
        sprAniEndMark.MakePixelPerfect();
        sprAniEndMark.pivot = UIWidget.Pivot.Left;
        sprAniEndMark.depth = 1;
        aniEndMark.frameSpeed = 50;
        aniEndMark.Play(0);
        PrintEndMark(false);

        // ShowLog and PrintLog use backLog and logPanel, so this must run during Init.
        MakeBackLogUI();

        return true;
    }

    void Awake()
    {
    }

    void Start()
    {

    }

    private float curTime = 0;
    void Update()
    {
        // Triangle wave with a 2-second period: t climbs from 0 to 1 in even seconds and falls
        // back in odd ones, so alpha swings between 0.2 and 0.8. For example, curTime 1.25 gives
        // 1.25 % 2 > 1, so t = 0.75 and alpha = 0.65.
        if (null != labelEffect && labelEffect.gameObject.activeSelf)
        {
            curTime += Time.deltaTime;
            float t = 0;

            if (curTime % 2 > 1)
                t = 1 - curTime % 1;
            else
                t = curTime % 1;

            labelEffect.alpha = 0.2f + 0.6f * t;
        }
    }


    /// <summary>
    /// With a nonzero printSpeed, each call makes at most one step, even when deltaTime spans
    /// several intervals. The spare time stays in curPrintTime for later calls. This branch reads
    /// printText[printedIdx] before any bounds check, so callers must check IsPrinting first.
    /// </summary>
    public void Print()
    {
        if (printSpeed != 0)
        {
            curPrintTime += Time.deltaTime;
            if (curPrintTime >= printSpeed)
            {
                curPrintTime -= printSpeed;
                // A "[...]" markup tag is copied whole in one step so it never shows half-written.
                // For example, "[ff0000]A" emits the tag through index 7 and then 'A', leaving
                // printedIdx at 9.
                if (printText[printedIdx] == '[')
                {
                    while (printText[printedIdx] != ']')
                    {
                        weldeniaLabelSerif.text += printText[printedIdx];
                        ++printedIdx;
                    }
                    weldeniaLabelSerif.text += printText[printedIdx];
                    ++printedIdx;
                }
                // After a tag, one more character is appended in the same tick when one remains.
                if (IsPrinting())
                {
                    weldeniaLabelSerif.text += printText[printedIdx];
                    ++printedIdx;
                }

                if (!IsPrinting())
                    PrintEndMark(true);
            }
        }
        else
        {
            // A zero speed types the whole remaining text in one call, using the same
            // tag-then-character step.
            while (IsPrinting())
            {
                if (printText[printedIdx] == '[')
                {
                    while (printText[printedIdx] != ']')
                    {
                        weldeniaLabelSerif.text += printText[printedIdx];
                        ++printedIdx;
                    }
                    weldeniaLabelSerif.text += printText[printedIdx];
                    ++printedIdx;
                }
                if (IsPrinting())
                {
                    weldeniaLabelSerif.text += printText[printedIdx];
                    ++printedIdx;
                }
            }

            if (!IsPrinting())
                PrintEndMark(true);
        }
    }

    public void Set(LeDrawable leObj)
    {
        // Destroys the previous object's sprites unless it is a sprite animation, then takes the
        // new object's ID as name and its objectDepth.
        if (this.leObj != null)
        {
            if (!this.leObj.IsSpriteAnimation)
            {
				LeSprite[] sprList = this.leObj.GetLeSpriteList ();
				for (int i = 0, iEnd = sprList.Length; i < iEnd; i++) {
					sprList [i].Destroy ();
				}
            }
        }

        this.leObj = leObj;
        this.name = leObj.obj.ID;

        this.depth = leObj.objectDepth;
    }

    /// <summary>
    /// Depth is ignored for this window: the setter does nothing and the getter reports 0.
    /// </summary>
    protected override void SetDepth(int depth) { }

    protected override int GetDepth()
    {
        return 0;
    }

    /// <summary>
    /// Tints only the two background sprites, not the labels.
    /// </summary>
    protected override void SetColor(Color color)
    {
        sprSerifBack.color = color;

        if (labelName != null)
            sprNameBack.color = color;
    }

    protected override Color GetColor()
    {
        return sprSerifBack.color;
    }

    public bool IsPrinting()
    {
        return printText.Length > printedIdx;
    }


    /// <summary>
    /// Skip(false) and Auto(false) both hide the shared label, so turning either off also removes
    /// the other's tag. Only Skip resets the colour, so AUTO keeps the orange left by an earlier
    /// SKIP.
    /// </summary>
    public void Skip(bool val)
    {
        if (labelEffect != null)
        {
            if (val)
            {
                labelEffect.text = "SKIP";
                labelEffect.color = new Color(255 / 255f, 168 / 255f, 0 / 255f);
                labelEffect.gameObject.SetActive(true);
            }
            else
            {
                labelEffect.text = string.Empty;
                labelEffect.color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
                labelEffect.gameObject.SetActive(false);
            }
        }
    }

    public void Auto(bool val)
    {
        if (labelEffect != null)
        {
            if (val)
            {
                labelEffect.text = "AUTO";
                labelEffect.gameObject.SetActive(true);
            }
            else
            {
                labelEffect.text = string.Empty;
                labelEffect.gameObject.SetActive(false);
            }
        }
    }


    public void PrintSkip()
    {
        // Does nothing once typing has finished, so the end mark is not placed twice.
        if (!IsPrinting())
            return;

        weldeniaLabelSerif.text = printText;
        printedIdx = printText.Length;

        PrintEndMark(true);
    }

    public void PrintEndMark(bool val)
    {
        if (val)
        {
            // Puts the mark at the label's current text end; hiding keeps the last position.
            Vector3 vMarkPos = weldeniaLabelSerif.GetEndPos();

            sprAniEndMark.transform.localPosition = vMarkPos;
        }

        sprAniEndMark.gameObject.SetActive(val);
    }

    /// <summary>
    /// The hasNext and hasPrev flags set the arrows' initial enabled state; the delegates are used
    /// later by Interrupt, InterruptPrev and InterruptNext.
    /// </summary>
    public void SetInterrupt(LeActionInterrupt.InterruptHandler interruptHandler, LeActionInterrupt.NextAction nextAction, LeActionInterrupt.PrevAction prevAction, bool hasNext, bool hasPrev)
    {
        this.interruptHandler = interruptHandler;
        this.nextAction = nextAction;
        this.prevAction = prevAction;

        MakeInterruptUI(hasNext, hasPrev);

        Type = State.INTERRUPT;
    }

    private void MakeInterruptUI(bool hasNext, bool hasPrev)
    {
        interruptUI = NGUITools.AddChild(gameObject);
        interruptUI.name = "InterruptUI";

        var atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");

        UISprite arrowLeft = NGUITools.AddChild<UISprite>(interruptUI);
        arrowLeft.atlas = atlas;
        arrowLeft.spriteName = "arrow";
        arrowLeft.transform.localPosition = new Vector3(- GameModule.Instance.width / 2f + 150f, -380f);
        arrowLeft.MakePixelPerfect();
        // Drawn at half scale, with the negative x scale mirroring the shared "arrow" sprite so it
        // points left.
        arrowLeft.transform.localScale = new Vector3(-0.5f, 0.5f);

        BoxCollider colliderL = arrowLeft.gameObject.AddComponent<BoxCollider>();
        colliderL.size = new Vector2(arrowLeft.width * 2, arrowLeft.height);
        arrowLeft.depth = 2;

        btnInterruptPrev = arrowLeft.gameObject.AddComponent<UIButton>();
        btnInterruptPrev.disabledColor = new Color(0.3f,0.3f,0.3f);
        // Clicks go to GameModule.Instance.PrevAction and NextAction rather than to this window's
        // InterruptPrev and InterruptNext.
        btnInterruptPrev.onClick.Add(new EventDelegate(GameModule.Instance.PrevAction));
        btnInterruptPrev.isEnabled = hasPrev;

        UIButtonScale buttonScaleL = arrowLeft.gameObject.AddComponent<UIButtonScale>();
        buttonScaleL.pressed = new Vector3(1.3f, 1.3f);

        UISprite arrowRight = NGUITools.AddChild<UISprite>(interruptUI);
        arrowRight.atlas = atlas;
        arrowRight.spriteName = "arrow";
        arrowRight.transform.localPosition = new Vector3(GameModule.Instance.width / 2f - 150f, -380f);
        arrowRight.MakePixelPerfect();
        arrowRight.transform.localScale = new Vector3(0.5f, 0.5f);

        BoxCollider colliderR = arrowRight.gameObject.AddComponent<BoxCollider>();
        colliderR.size = new Vector2(arrowRight.width * 2, arrowRight.height);
        arrowRight.depth = 2;
        
        btnInterruptNext = arrowRight.gameObject.AddComponent<UIButton>();
        btnInterruptNext.disabledColor = new Color(0.3f, 0.3f, 0.3f);
        btnInterruptNext.onClick.Add(new EventDelegate(GameModule.Instance.NextAction));
        btnInterruptNext.isEnabled = hasNext;

        UIButtonScale buttonScaleR = arrowRight.gameObject.AddComponent<UIButtonScale>();
        buttonScaleR.pressed = new Vector3(1.3f, 1.3f);

        UISprite btnInter = NGUITools.AddChild<UISprite>(interruptUI);
        btnInter.atlas = atlas;
        btnInter.spriteName = "btnInter";
        btnInter.MakePixelPerfect();
        // Starts at width/2 + 200, the same point as BtnInterrupt.FixedPosition.
        btnInter.transform.localPosition = new Vector3(GameModule.Instance.width / 2f + 200f, 0f);
        btnInter.gameObject.AddComponent<BoxCollider>();
        btnInter.ResizeCollider();
        btnInterrupt = btnInter.gameObject.AddComponent<BtnInterrupt>();
        SpringPosition spring = btnInter.gameObject.AddComponent<SpringPosition>();
        UIButton btn = btnInter.gameObject.AddComponent<UIButton>();
        // The spring stays off until BtnInterrupt enables it on release or on crossing
        // interruptPositionX.
        spring.enabled = false;
        btnInterrupt.Spring = spring;
        btnInterrupt.TextWindow = this;

        UIDragObject drag = btnInter.gameObject.AddComponent<UIDragObject>();
        drag.target = btnInter.transform;
        // Dragging is limited to x with no momentum, so the handle stops where released and
        // BtnInterrupt's spring decides where it goes.
        drag.dragMovement = new Vector3(1f, 0f, 0f);
        drag.momentumAmount = 0f;

        btnInter.depth = 1;

        UISprite sprInterruptUI = NGUITools.AddChild<UISprite>(interruptUI);
        sprInterruptUI.atlas = atlas;
        sprInterruptUI.spriteName = "uiInter";
        sprInterruptUI.MakePixelPerfect();
        // Marks the x the handle must reach. It starts transparent, and btn's pressed colour makes
        // it fully visible only while the handle is held.
        sprInterruptUI.transform.localPosition = new Vector3(btnInterrupt.interruptPositionX, 0);
        sprInterruptUI.color = new Color(1f, 1f, 1f, 0f);

        btn.tweenTarget = sprInterruptUI.gameObject;
        btn.pressed = new Color(1f, 1f, 1f, 1f);
        btn.hover = new Color(1f, 1f, 1f, 0f);
        btn.defaultColor = new Color(1f, 1f, 1f, 0f);

        UISprite effect = NGUITools.AddChild<UISprite>(interruptUI);
        effect.atlas = atlas;
        effect.spriteName = "effectInter";
        effect.MakePixelPerfect();
        // Placed 340 units left of the handle, matching the offset BtnInterrupt keeps each frame.
        effect.transform.localPosition = new Vector3(btnInter.transform.localPosition.x - 340, btnInter.transform.localPosition.y - 2);
        effect.transform.localScale = new Vector3(0.5f, 0.5f);
        effect.color = new Color(1, 1, 1, 1);
        effect.depth = 2;

        btnInterrupt.InterAni = effect;
    }

    public void Interrupt()
    {
        // Runs the handler and then drops the prev/next delegates, so the arrows stop acting;
        // BtnInterrupt may call this again on later frames.
        if (interruptHandler != null)
        {
            interruptHandler();
			prevAction = null;
			nextAction = null;
        }
    }
    public void EndInterrupt()
    {
        // Does nothing when no interrupt UI exists, so repeated calls are harmless.
        if(interruptUI == null) return;

        Debug.Log("NAme : " + name);
        // The result includes interruptUI's own transform, so the loop skips it and destroys the
        // root separately afterwards.
        Transform[] T = interruptUI.GetComponentsInChildren<Transform>();
        foreach (var temp in T)
        {
            if (temp == interruptUI.transform)
                continue;
            GameObject.Destroy(temp.gameObject);
        }
        GameObject.Destroy(interruptUI);
        interruptUI = null;

        Type = State.PRINT;

        // Returning Type to PRINT before resuming matters because GameModule.Instance.Action may
        // start the next line right away.
        GameModule.Instance.Action();
    }

    public void InterruptPrev()
    {
        // Ignored once the handle has been dragged away. The result of prevAction decides whether
        // further back steps exist, and stepping back always re-enables next.
        if (btnInterrupt.IsGone) return;

        if (prevAction != null)
        {
            btnInterruptPrev.isEnabled = prevAction();
            btnInterruptNext.isEnabled = true;
        }
    }

    public void InterruptNext()
    {
        if (btnInterrupt.IsGone) return;

        // Unlike InterruptPrev, this also requires the next button to be enabled.
        if (nextAction != null && btnInterruptNext.isEnabled)
        {   
            btnInterruptNext.isEnabled = nextAction();
            btnInterruptPrev.isEnabled = true;
        }

    }

    public bool IsShowBackLog = false;
    private GameObject backLog;
    private UIPanel logPanel;
    private CharacterInfo charInfo;

    public void ShowLog(bool show)
    {        
        // Pauses the game while the log is open.
        GameModule.Instance.Pause = show;

        backLog.SetActive(show);
        logPanel.gameObject.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;

        // Restores the same scroll position each time the log opens: the panel moves down 452
        // while clipOffset moves up 452, so the clip region stays put.
        logPanel.gameObject.transform.localPosition = new Vector3(0, -452);
        logPanel.clipOffset = new Vector2(0, 452);

        IsShowBackLog = show;
    }
    
    private void MakeBackLogUI()
    {
        UIAtlas atlas = Resources.Load<UIAtlas>("UI/atlas0");

        UIPanel baseNode = NGUITools.AddChild<UIPanel>(gameObject);
        // The backdrop panel is at depth 101 and the log text panel at 102, so entries draw above
        // the backdrop.
        baseNode.depth = 101;
        backLog = baseNode.gameObject;

        UISprite back = NGUITools.AddChild<UISprite>(baseNode.gameObject);
        back.name = "BackLog";
        back.atlas = atlas;
        back.spriteName = "back2";
        back.type = UIBasicSprite.Type.Sliced;
        back.width = GameModule.Instance.width;
        back.height = GameModule.Instance.height;
        // A full-screen collider with UIDragScrollView lets a drag anywhere on the backdrop scroll
        // the log.
        back.gameObject.AddComponent<BoxCollider>();
        back.ResizeCollider();
        back.depth = 5;

        UIDragScrollView dragScrollView = back.gameObject.AddComponent<UIDragScrollView>();

        UISprite btnClose = NGUITools.AddChild<UISprite>(back.gameObject);
        btnClose.atlas = atlas;
        btnClose.spriteName = "close";
        btnClose.MakePixelPerfect();
        btnClose.gameObject.AddComponent<BoxCollider>();
        btnClose.ResizeCollider();
        btnClose.depth = back.depth + 1;

        UIButton buttonClose = btnClose.gameObject.AddComponent<UIButton>();
        buttonClose.onClick.Add(new EventDelegate(HideBackLog));

        // 좌표 버그가 발생하는 것에 대하여 뒷자리 반올림
        btnClose.transform.localPosition = new Vector3((int)(GameModule.Instance.width * 0.46875f), 490);

        UISprite line = NGUITools.AddChild<UISprite>(backLog);
        line.atlas = atlas;
        line.spriteName = "white";
        line.type = UIBasicSprite.Type.Sliced;
        line.border = new Vector4(1, 1, 1, 1);
        line.width = 2;
        line.height = 1040;
        line.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.3f, 0f);
        line.depth = 6;
        line.name = "line";
        line.color = new Color(44 / 255f, 203 / 255f, 175 / 255f);

        // Deactivated before the scroll view is added; the scroll view is a child, so it starts
        // hidden too.
        backLog.SetActive(false);

        // Text range
        UIScrollView scrollView = NGUITools.AddChild<UIScrollView>(backLog);

        dragScrollView.scrollView = scrollView;
        scrollView.movement = UIScrollView.Movement.Vertical;
        // Content is anchored to the bottom, and dragging is off while all entries fit.
        scrollView.contentPivot = UIWidget.Pivot.Bottom;
        scrollView.disableDragIfFits = true;

        logPanel = scrollView.GetComponent<UIPanel>();
        logPanel.depth = 102;
        logPanel.clipping = UIDrawCall.Clipping.SoftClip;
        // Clips to the full screen width and the screen height minus 100.
        logPanel.baseClipRegion = new Vector4(0, 0, GameModule.Instance.width, GameModule.Instance.height - 100);
    }
    
    /// <summary>
    /// Consecutive pieces with the same name merge into one entry; for example, ("A","x") then
    /// ("A","y") leaves "xy". A different name replaces the pending entry without saving it, so
    /// only PrintLog moves text into the back log.
    /// </summary>
    public void AddLog(string name, string serif)
    {
        if (name.Equals(lastName))
        {
            lastSerif += serif;
            return;
        }
        else
        {
            lastName = name;
            lastSerif = serif;
            return;
        }
    }
    private class SerifLog
    {
        public UILabel Name;
        public UILabel Serif;

        public SerifLog(UILabel name, UILabel serif)
        {
            Name = name;
            Serif = serif;
        }
    }
    private void PrintLog()
    {
        // Nothing to log when both pending strings are empty.
        if (lastSerif.Equals(string.Empty) && lastName.Equals(string.Empty))
            return;

        UILabel uiLabelSerif = NGUITools.AddChild<UILabel>(logPanel.gameObject);
        uiLabelSerif.width = 1200;
        uiLabelSerif.height = 10;
        uiLabelSerif.pivot = UIWidget.Pivot.Top;
        uiLabelSerif.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_MYEONGJO_BOLD);
        uiLabelSerif.fontSize = 55;
        uiLabelSerif.text = lastSerif;
        uiLabelSerif.alignment = NGUIText.Alignment.Left;
        uiLabelSerif.overflowMethod = UILabel.Overflow.ResizeHeight;
        uiLabelSerif.spacingY = 10;
        // ResizeHeight makes localSize.y the wrapped text height, which sets the new entry's y and
        // how far older entries move.
        uiLabelSerif.transform.localPosition = new Vector3(GameModule.Instance.width * 0.08f, uiLabelSerif.localSize.y);

        UILabel uiLabelName = NGUITools.AddChild<UILabel>(logPanel.gameObject);
        uiLabelName.pivot = UIWidget.Pivot.Top;
        uiLabelName.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
        uiLabelName.fontSize = 55;
        uiLabelName.overflowMethod = UILabel.Overflow.ClampContent;
        uiLabelName.text = lastName;
        uiLabelName.transform.localPosition = new Vector3(GameModule.Instance.width * -0.39457f, uiLabelSerif.localSize.y);
        uiLabelName.width = (int)(GameModule.Instance.width * 0.19f);

        foreach (var item in qSerifLog)
        {
            // Moves each older entry up by the new entry's height plus 60; a 130-tall entry shifts
            // the others by 190.
            item.Name.transform.localPosition = new Vector3(item.Name.transform.localPosition.x, item.Name.transform.localPosition.y + uiLabelSerif.localSize.y + 60);
            item.Serif.transform.localPosition = new Vector3(item.Serif.transform.localPosition.x, item.Serif.transform.localPosition.y + uiLabelSerif.localSize.y + 60);
        }

        qSerifLog.Enqueue(new SerifLog(uiLabelName, uiLabelSerif));
        // Keeps the newest 50 entries, destroying the labels of the oldest.
        while(qSerifLog.Count > 50)
        {
            SerifLog serifLog = qSerifLog.Dequeue();
            Destroy(serifLog.Name.gameObject);
            Destroy(serifLog.Serif.gameObject);
        }

        lastName = string.Empty;
        lastSerif = string.Empty;
    }

    private void HideBackLog()
    {
        ShowLog(false);
    }
}
