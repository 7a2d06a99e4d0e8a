/*
 * Builds and runs the title menu. ResetScene creates three panels of NGUI sprite buttons (main,
 * chapter select and extras) under this scene's object. It also adds a description strip, a
 * version label, an external-link button, an optional test pair, and then starts the menu music.
 * Only one panel sits at the visible x slot and the others are parked further right; the handlers
 * slide panels with Move effects and record the shown panel in a static field, so a rebuilt title
 * screen reopens on that panel. Button handlers play a click sound and hand off to SceneMgr, while
 * Update fades the panel in and End unloads the title atlas and stops the music.
 */
using UnityEngine;

/// <summary>
/// Instances come from Create, which adds the component to a new child object. BuildScene must run
/// before the button fields, backMedal or sprStart are used, since only ResetScene fills them.
/// </summary>
public class TitleScene : Scene {
    /// <summary>
    /// Seconds since this instance began updating, which Update turns into the fade-in alpha; only
    /// Update changes it.
    /// </summary>
    float curAlphaTime = 0;

    /// <summary>
    /// Names which of the three button panels sits at the visible slot.
    /// </summary>
    enum BtnState{
        MainBtns, ExtraBtns, StartBtns
    }
    /// <summary>
    /// Static, so the value outlives this instance: a TitleScene built later restores the same
    /// panel in ResetScene instead of starting at the main buttons.
    /// </summary>
    static BtnState btnState = BtnState.MainBtns;


    /// <summary>
    /// Parent objects of the three panels; moving a parent moves all of its buttons at once, which
    /// is how ExtraBtn, BackMainUI and StartBtnUI switch menus.
    /// </summary>
    GameObject mainBtnUI;
    GameObject startBtnUI;
    GameObject extraBtnUI;
    UISprite sprCafeLink;
    
    /// <summary>
    /// Only created off Android and iOS when GameModule's Test flag is set, and null otherwise.
    /// </summary>
    UISprite sprTest;
    UISprite sprTestCh;
    UISprite sprStart;
    UISprite sprChStart;
    UISprite sprLoad;
    UISprite sprOption;
    UISprite sprExtra;
    UISprite sprShop;
    
    /// <summary>
    /// Chapter buttons; buttons 2 to 5 carry their chapter number as their object name, which
    /// BtnChTitle parses.
    /// </summary>
    UISprite sprFirst;
    UISprite sprSecond;
    UISprite sprThird;
    UISprite sprFourth;
    UISprite sprFifth;
    UISprite sprBackCh;

    UISprite sprOpening;
    UISprite sprCGCol;
    UISprite sprSoundCol;
    UISprite sprEndingCol;
    UISprite sprDLC;
    UISprite sprBack;

    /// <summary>
    /// Strip shown only while the chapter panel is the active one.
    /// </summary>
    UISprite sprDesc;

    /// <summary>
    /// Added in ResetScene; SpeedReset and AddRotationSpeed dereference it, so they need BuildScene
    /// to have run first.
    /// </summary>
    BackMedalLayer backMedal;

    /// <summary>
    /// Chapter picked by the last BtnChTitle click, 0 until then, read by ChTitle.
    /// </summary>
    int selectedChIdx = 0;

    /// <summary>
    /// Tags the component with the SCENE_TITLE id.
    /// </summary>
    private TitleScene() { id = ID_TYPE.SCENE_TITLE; }

    /// <summary>
    /// AddChild creates a new child GameObject under parentObj carrying a TitleScene, so Awake has
    /// run and the panel exists on return, but no widgets exist until BuildScene.
    /// </summary>
    public static TitleScene Create(GameObject parentObj)
    {
        var scene = NGUITools.AddChild<TitleScene>(parentObj);
        return scene;
    }

    void Awake()
    {
        // Every widget added later sits under this panel, and Update fades them all together
        // through its alpha.
        panel = gameObject.AddComponent<UIPanel>();
    }

	void Start ()
    {
	}
	
	void Update ()
    {
        // Fades in linearly over two seconds: after 0.5 s alpha is 0.25, after 1.5 s it is 0.75,
        // and any time past 2 s is clamped to 1.
        if (panel != null)
        {
            curAlphaTime += Time.deltaTime;
            float alpha = 0.0f;
            alpha = curAlphaTime / 2.0f;
            if (curAlphaTime > 2.0f)
            {
                alpha = 1.0f;
            }
            panel.alpha = alpha;
        }

    }

    /// <summary>
    /// Activates the object before building so the children added in ResetScene start active;
    /// always returns true.
    /// </summary>
    public override bool BuildScene()
    {
        gameObject.SetActive(true);
        ResetScene();
        return true;
    }

    public override void End()
    {
        // The atlas is read from a sprite before base.End runs, then released through
        // WeldeniaResources, which loaded it in ResetScene.
        var atlas = sprStart.atlas;
        base.End();
        WeldeniaResources.Instance.Unload(atlas);
        SoundModule.Instance.StopBGM();
    }

    protected override void ResetScene()
    {
        // The save manager is initialized before any widget is built.
        LeSaveManager.Instance.Init();

        // One atlas shared by every button except the link sprite; End finds it again through
        // sprStart.atlas.
        var atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/title");
        // Starts fully transparent so the fade-in begins from nothing.
        panel.alpha = 0.0f;

        backMedal = gameObject.AddComponent<BackMedalLayer>();

        sprDesc = NGUITools.AddChild<UISprite>(gameObject);
        sprDesc.atlas = atlas;
        sprDesc.spriteName = "txt_chinfo";
        sprDesc.MakePixelPerfect();
        // MakePixelPerfect has already set the sprite's native height, which this formula needs:
        // with screen height 1080 and a 100-high sprite, y = -540 + 50 = -490, putting the strip
        // flush with the bottom edge.
        sprDesc.transform.localPosition = new Vector3(0, -GameModule.Instance.height / 2 + sprDesc.height / 2);
        sprDesc.depth = 10;
        // Hidden by default; only a restored StartBtns state or StartBtnUI shows it.
        sprDesc.gameObject.SetActive(false);

        // Test
        if ((Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) && GameModule.Instance.Test)
        {
            // Sliced sprites keep their 60-unit borders unstretched when resized to 500 by 170,
            // and ResizeCollider must follow the size change so the click area matches the drawn
            // button.
            sprTest = NGUITools.AddChild<UISprite>(gameObject);
            sprTest.name = "Test";
            var obj = sprTest.gameObject;
            obj.AddComponent<BoxCollider>();
            var button = obj.AddComponent<UIButton>();
            sprTest.atlas = atlas;
            sprTest.spriteName = "button";
            sprTest.type = UIBasicSprite.Type.Sliced;
            sprTest.border = new Vector4(60.0f, 60.0f, 60.0f, 60.0f);
            sprTest.width = 500;
            sprTest.height = 170;
            sprTest.ResizeCollider();
            sprTest.depth = 6;
            // Pressed color equals the normal color, so pressing causes no tint change.
            button.pressed = sprTest.color;
            // Near the top-right, 200 in from the edge offset; the second test button sits at y
            // -500, 300 units further left.
            sprTest.transform.localPosition = new Vector3((GameModule.Instance.width / 2.0f - 200.0f), 500);
            button.onClick.Add(new EventDelegate(TestBtn));

            var label = NGUITools.AddChild<WeldeniaLabel>(obj);
            label.font = WeldeniaLabel.WeldeniaFont.MYEONGJO;
            label.overflowMethod = WeldeniaLabel.Overflow.ResizeFreely;
            label.fontSize = 60;
            label.depth = 7;
            label.spacingX = 15;
            label.text = "게임테스트";

            sprTestCh = NGUITools.AddChild<UISprite>(gameObject);
            sprTestCh.name = "TestCh";
            var objCh = sprTestCh.gameObject;
            objCh.AddComponent<BoxCollider>();
            var buttonCh = objCh.AddComponent<UIButton>();
            sprTestCh.atlas = atlas;
            sprTestCh.spriteName = "button";
            sprTestCh.type = UIBasicSprite.Type.Sliced;
            sprTestCh.border = new Vector4(60.0f, 60.0f, 60.0f, 60.0f);
            sprTestCh.width = 500;
            sprTestCh.height = 170;
            sprTestCh.ResizeCollider();
            sprTestCh.depth = 6;
            buttonCh.pressed = sprTestCh.color;
            sprTestCh.transform.localPosition = new Vector3((GameModule.Instance.width / 2.0f - 500.0f), -500);
            // This button goes through StartBtn, which honours GameModule's startChapter.
            buttonCh.onClick.Add(new EventDelegate(StartBtn));

            var labelCh = NGUITools.AddChild<WeldeniaLabel>(objCh);
            labelCh.font = WeldeniaLabel.WeldeniaFont.MYEONGJO;
            labelCh.overflowMethod = WeldeniaLabel.Overflow.ResizeFreely;
            labelCh.fontSize = 60;
            labelCh.depth = 7;
            labelCh.spacingX = 15;
            labelCh.text = "TestCH";
        }

        // Main panel: six buttons spaced 170 apart from y 425 down to -425, centred on x = width/2
        // - 160, which is x 800 at width 1920.
        mainBtnUI = NGUITools.AddChild(gameObject);
        mainBtnUI.name = "MainBtns";
        mainBtnUI.transform.localPosition = new Vector3((GameModule.Instance.width / 2.0f - 160.0f), 0);

        sprStart = NGUITools.AddChild<UISprite>(mainBtnUI);
        sprStart.name = "Start";
        var startObj = sprStart.gameObject;
        startObj.AddComponent<BoxCollider>();
        // A hover scale of (1,1) and a white hover colour keep hovering from resizing or tinting
        // the button.
        var StartScale = startObj.AddComponent<UIButtonScale>();
        StartScale.hover = new Vector3(1.0f, 1.0f);
        var StartButton = startObj.AddComponent<UIButton>();
        StartButton.hover = new Color(1.0f, 1.0f, 1.0f);
        // Start goes straight to chapter 1 through GameStart, skipping the chapter panel.
        StartButton.onClick.Add(new EventDelegate(GameStart));
        sprStart.atlas = atlas;
        sprStart.spriteName = "btn_start";
        sprStart.MakePixelPerfect();
        sprStart.ResizeCollider();
        sprStart.depth = 8;
        sprStart.transform.localPosition = new Vector3(0, 425);

        sprChStart = NGUITools.AddChild<UISprite>(mainBtnUI);
        sprChStart.name = "ChStart";
        var chStartObj = sprChStart.gameObject;
        chStartObj.AddComponent<BoxCollider>();
        var chStartScale = chStartObj.AddComponent<UIButtonScale>();
        chStartScale.hover = new Vector3(1.0f, 1.0f);
        var chStartButton = chStartObj.AddComponent<UIButton>();
        chStartButton.hover = new Color(1.0f, 1.0f, 1.0f);
        // Opens the chapter panel rather than switching scene.
        chStartButton.onClick.Add(new EventDelegate(StartBtnUI));
        sprChStart.atlas = atlas;
        sprChStart.spriteName = "btn_chStart";
        sprChStart.MakePixelPerfect();
        sprChStart.ResizeCollider();
        sprChStart.depth = 8;
        sprChStart.transform.localPosition = new Vector3(0, 255);

        sprLoad = NGUITools.AddChild<UISprite>(mainBtnUI);
        sprLoad.name = "Load";
        var loadObj = sprLoad.gameObject;
        loadObj.AddComponent<BoxCollider>();
        var loadScale = loadObj.AddComponent<UIButtonScale>();
        loadScale.hover = new Vector3(1.0f, 1.0f);
        var loadButton = loadObj.AddComponent<UIButton>();
        loadButton.hover = new Color(1.0f, 1.0f, 1.0f);
        loadButton.onClick.Add(new EventDelegate(LoadBtn));
        sprLoad.atlas = atlas;
        sprLoad.spriteName = "btn_load";
        sprLoad.MakePixelPerfect();
        sprLoad.ResizeCollider();
        sprLoad.depth = 8;
        sprLoad.transform.localPosition = new Vector3(0, 85);

        sprOption = NGUITools.AddChild<UISprite>(mainBtnUI);
        sprOption.name = "Option";
        var optionObj = sprOption.gameObject;
        optionObj.AddComponent<BoxCollider>();
        var optionScale = optionObj.AddComponent<UIButtonScale>();
        optionScale.hover = new Vector3(1.0f, 1.0f);
        var optionButton = optionObj.AddComponent<UIButton>();
        optionButton.hover = new Color(1.0f, 1.0f, 1.0f);
        optionButton.onClick.Add(new EventDelegate(OptionBtn));
        sprOption.atlas = atlas;
        sprOption.spriteName = "btn_option";
        sprOption.MakePixelPerfect();
        sprOption.ResizeCollider();
        sprOption.depth = 8;
        sprOption.transform.localPosition = new Vector3(0, -85);

        sprExtra = NGUITools.AddChild<UISprite>(mainBtnUI);
        sprExtra.name = "Extra";
        var extraObj = sprExtra.gameObject;
        extraObj.AddComponent<BoxCollider>();
        var extraScale = extraObj.AddComponent<UIButtonScale>();
        extraScale.hover = new Vector3(1.0f, 1.0f);
        var extraButton = extraObj.AddComponent<UIButton>();
        extraButton.hover = new Color(1.0f, 1.0f, 1.0f);
        extraButton.onClick.Add(new EventDelegate(ExtraBtn));
        sprExtra.atlas = atlas;
        sprExtra.spriteName = "btn_extra";
        sprExtra.MakePixelPerfect();
        sprExtra.ResizeCollider();
        sprExtra.depth = 8;
        sprExtra.transform.localPosition = new Vector3(0, -255);

        sprShop = NGUITools.AddChild<UISprite>(mainBtnUI);
        sprShop.name = "Shop";
        var shopObj = sprShop.gameObject;
        shopObj.AddComponent<BoxCollider>();
        var shopScale = shopObj.AddComponent<UIButtonScale>();
        shopScale.hover = new Vector3(1.0f, 1.0f);
        var shopButton = shopObj.AddComponent<UIButton>();
        shopButton.hover = new Color(1.0f, 1.0f, 1.0f);
        shopButton.onClick.Add(new EventDelegate(ShopBtn));
        sprShop.atlas = atlas;
        sprShop.spriteName = "btn_shop";
        sprShop.MakePixelPerfect();
        sprShop.ResizeCollider();
        sprShop.depth = 8;
        sprShop.transform.localPosition = new Vector3(0, -425);

        // Chapter panel built at the same visible slot: buttons from 440 down to -240 in steps of
        // 170, with back at -420.
        startBtnUI = NGUITools.AddChild(gameObject);
        startBtnUI.name = "StartBtns";
        startBtnUI.transform.localPosition = new Vector3((GameModule.Instance.width / 2.0f - 160.0f), 0);

        sprFirst = NGUITools.AddChild<UISprite>(startBtnUI);
        sprFirst.name = "1";
        var firstObj = sprFirst.gameObject;
        firstObj.AddComponent<BoxCollider>();
        var firstScale = firstObj.AddComponent<UIButtonScale>();
        firstScale.hover = new Vector3(1.0f, 1.0f);
        var firstButton = firstObj.AddComponent<UIButton>();
        firstButton.hover = new Color(1.0f, 1.0f, 1.0f);
        // Chapter 1 bypasses BtnChTitle and its permission checks.
        firstButton.onClick.Add(new EventDelegate(GameStart));
        sprFirst.atlas = atlas;
        sprFirst.spriteName = "btn_ch1";
        sprFirst.MakePixelPerfect();
        sprFirst.ResizeCollider();
        sprFirst.depth = 6;
        sprFirst.transform.localPosition = new Vector3(0, 440);

        sprSecond = NGUITools.AddChild<UISprite>(startBtnUI);
        sprSecond.name = "2";
        var secondObj = sprSecond.gameObject;
        secondObj.AddComponent<BoxCollider>();
        var secondScale = secondObj.AddComponent<UIButtonScale>();
        secondScale.hover = new Vector3(1.0f, 1.0f);
        var secondButton = secondObj.AddComponent<UIButton>();
        secondButton.hover = new Color(1.0f, 1.0f, 1.0f);
        // The parameter hands this button's own GameObject to BtnChTitle, whose name "2" becomes
        // the chapter number. EventDelegate finds the method by the name string, so renaming
        // BtnChTitle or the object breaks the click.
        var secondparams = new EventDelegate.Parameter();
        secondparams.obj = sprSecond.gameObject;
        secondparams.expectedType = typeof(GameObject);
        var secondCallBack = new EventDelegate(this, "BtnChTitle");
        secondCallBack.parameters[0] = secondparams;
        secondButton.onClick.Add(secondCallBack);
        sprSecond.atlas = atlas;
        sprSecond.spriteName = "btn_ch2";
        sprSecond.MakePixelPerfect();
        sprSecond.ResizeCollider();
        sprSecond.depth = 6;
        sprSecond.transform.localPosition = new Vector3(0, 270);

        sprThird = NGUITools.AddChild<UISprite>(startBtnUI);
        sprThird.name = "3";
        var thirdObj = sprThird.gameObject;
        thirdObj.AddComponent<BoxCollider>();
        var thirdScale = thirdObj.AddComponent<UIButtonScale>();
        thirdScale.hover = new Vector3(1.0f, 1.0f);
        var thirdButton = thirdObj.AddComponent<UIButton>();
        thirdButton.hover = new Color(1.0f, 1.0f, 1.0f);
        // Same wiring as chapter 2; the object name "3" becomes selectedChIdx.
        var thirdParams = new EventDelegate.Parameter();
        thirdParams.obj = sprThird.gameObject;
        thirdParams.expectedType = typeof(GameObject);
        var thirdCallBack = new EventDelegate(this, "BtnChTitle");
        thirdCallBack.parameters[0] = thirdParams;
        thirdButton.onClick.Add(thirdCallBack);
        sprThird.atlas = atlas;
        sprThird.spriteName = "btn_ch3";
        sprThird.MakePixelPerfect();
        sprThird.ResizeCollider();
        sprThird.depth = 6;
        sprThird.transform.localPosition = new Vector3(0, 100);

        sprFourth = NGUITools.AddChild<UISprite>(startBtnUI);
        sprFourth.name = "4";
        var fourthObj = sprFourth.gameObject;
        fourthObj.AddComponent<BoxCollider>();
        var fourthScale = fourthObj.AddComponent<UIButtonScale>();
        fourthScale.hover = new Vector3(1.0f, 1.0f);
        var fourthButton = fourthObj.AddComponent<UIButton>();
        fourthButton.hover = new Color(1.0f, 1.0f, 1.0f);
        var fourthParams = new EventDelegate.Parameter();
        fourthParams.obj = sprFourth.gameObject;
        fourthParams.expectedType = typeof(GameObject);
        var fourthCallBack = new EventDelegate(this, "BtnChTitle");
        fourthCallBack.parameters[0] = fourthParams;
        fourthButton.onClick.Add(fourthCallBack);
        sprFourth.atlas = atlas;
        sprFourth.spriteName = "btn_ch4";
        sprFourth.MakePixelPerfect();
        sprFourth.ResizeCollider();
        sprFourth.depth = 6;
        sprFourth.transform.localPosition = new Vector3(0, -70);

        sprFifth = NGUITools.AddChild<UISprite>(startBtnUI);
        sprFifth.name = "5";
        var fifthObj = sprFifth.gameObject;
        fifthObj.AddComponent<BoxCollider>();
        var fifthScale = fifthObj.AddComponent<UIButtonScale>();
        fifthScale.hover = new Vector3(1.0f, 1.0f);
        var fifthButton = fifthObj.AddComponent<UIButton>();
        fifthButton.hover = new Color(1.0f, 1.0f, 1.0f);
        var fifthParams = new EventDelegate.Parameter();
        fifthParams.obj = sprFifth.gameObject;
        fifthParams.expectedType = typeof(GameObject);
        var fifthCallBack = new EventDelegate(this, "BtnChTitle");
        fifthCallBack.parameters[0] = fifthParams;
        fifthButton.onClick.Add(fifthCallBack);
        sprFifth.atlas = atlas;
        sprFifth.spriteName = "btn_ch5";
        sprFifth.MakePixelPerfect();
        sprFifth.ResizeCollider();
        sprFifth.depth = 6;
        sprFifth.transform.localPosition = new Vector3(0, -240);

        sprBackCh = NGUITools.AddChild<UISprite>(startBtnUI);
        sprBackCh.name = "Back";
        var backChObj = sprBackCh.gameObject;
        backChObj.AddComponent<BoxCollider>();
        var backChScale = backChObj.AddComponent<UIButtonScale>();
        backChScale.hover = new Vector3(1.0f, 1.0f);
        var backChButton = backChObj.AddComponent<UIButton>();
        backChButton.hover = new Color(1.0f, 1.0f, 1.0f);
        // Back returns to the main panel through BackMainUI, which the extras panel's back button
        // shares.
        backChButton.onClick.Add(new EventDelegate(BackMainUI));
        sprBackCh.atlas = atlas;
        sprBackCh.spriteName = "btn_back";
        sprBackCh.MakePixelPerfect();
        sprBackCh.ResizeCollider();
        sprBackCh.depth = 6;
        sprBackCh.transform.localPosition = new Vector3(0, -420);

        // Extras panel: five entries spaced 170 apart from 430 down to -250, with back at -420
        // like the chapter panel.
        extraBtnUI = NGUITools.AddChild(gameObject);
        extraBtnUI.name = "ExtraBtns";
        extraBtnUI.transform.localPosition = new Vector3((GameModule.Instance.width / 2.0f - 160.0f), 0);

        sprOpening = NGUITools.AddChild<UISprite>(extraBtnUI);
        sprOpening.name = "Openinglect";
        var OpeningObj = sprOpening.gameObject;
        OpeningObj.AddComponent<BoxCollider>();
        var OpeningScale = OpeningObj.AddComponent<UIButtonScale>();
        OpeningScale.hover = new Vector3(1.0f, 1.0f);
        var OpeningButton = OpeningObj.AddComponent<UIButton>();
        OpeningButton.hover = new Color(1.0f, 1.0f, 1.0f);
        // This entry only shows a message box and, unlike the other buttons, plays no click sound.
        OpeningButton.onClick.Add(new EventDelegate(Opening));
        sprOpening.atlas = atlas;
        sprOpening.spriteName = "btn_opening";
        sprOpening.MakePixelPerfect();
        sprOpening.ResizeCollider();
        sprOpening.depth = 6;
        sprOpening.transform.localPosition = new Vector3(0, 430);

        sprCGCol = NGUITools.AddChild<UISprite>(extraBtnUI);
        sprCGCol.name = "CGCollect";
        var CGColObj = sprCGCol.gameObject;
        CGColObj.AddComponent<BoxCollider>();
        var CGColScale = CGColObj.AddComponent<UIButtonScale>();
        CGColScale.hover = new Vector3(1.0f, 1.0f);
        var CGColButton = CGColObj.AddComponent<UIButton>();
        CGColButton.hover = new Color(1.0f, 1.0f, 1.0f);
        CGColButton.onClick.Add(new EventDelegate(CGCol));
        sprCGCol.atlas = atlas;
        sprCGCol.spriteName = "btn_cg";
        sprCGCol.MakePixelPerfect();
        sprCGCol.ResizeCollider();
        sprCGCol.depth = 6;
        sprCGCol.transform.localPosition = new Vector3(0, 260);

        sprSoundCol = NGUITools.AddChild<UISprite>(extraBtnUI);
        sprSoundCol.name = "SoundCollect";
        var SoundColObj = sprSoundCol.gameObject;
        SoundColObj.AddComponent<BoxCollider>();
        var SoundColScale = SoundColObj.AddComponent<UIButtonScale>();
        SoundColScale.hover = new Vector3(1.0f, 1.0f);
        var SoundColButton = SoundColObj.AddComponent<UIButton>();
        SoundColButton.hover = new Color(1.0f, 1.0f, 1.0f);
        SoundColButton.onClick.Add(new EventDelegate(SoundCol));
        sprSoundCol.atlas = atlas;
        sprSoundCol.spriteName = "btn_sound";
        sprSoundCol.MakePixelPerfect();
        sprSoundCol.ResizeCollider();
        sprSoundCol.depth = 6;
        sprSoundCol.transform.localPosition = new Vector3(0, 90);

        sprEndingCol = NGUITools.AddChild<UISprite>(extraBtnUI);
        sprEndingCol.name = "EndingCollect";
        var EndingColObj = sprEndingCol.gameObject;
        EndingColObj.AddComponent<BoxCollider>();
        var EndingColScale = EndingColObj.AddComponent<UIButtonScale>();
        EndingColScale.hover = new Vector3(1.0f, 1.0f);
        var EndingColButton = EndingColObj.AddComponent<UIButton>();
        EndingColButton.hover = new Color(1.0f, 1.0f, 1.0f);
        EndingColButton.onClick.Add(new EventDelegate(EndingCol));
        sprEndingCol.atlas = atlas;
        sprEndingCol.spriteName = "btn_ending";
        sprEndingCol.MakePixelPerfect();
        sprEndingCol.ResizeCollider();
        sprEndingCol.depth = 6;
        sprEndingCol.transform.localPosition = new Vector3(0, -80);

        sprDLC = NGUITools.AddChild<UISprite>(extraBtnUI);
        sprDLC.name = "DLC";
        var DLCObj = sprDLC.gameObject;
        DLCObj.AddComponent<BoxCollider>();
        var DLCScale = DLCObj.AddComponent<UIButtonScale>();
        DLCScale.hover = new Vector3(1.0f, 1.0f);
        var DLCButton = DLCObj.AddComponent<UIButton>();
        DLCButton.hover = new Color(1.0f, 1.0f, 1.0f);
        DLCButton.onClick.Add(new EventDelegate(SelectDLC));
        sprDLC.atlas = atlas;
        sprDLC.spriteName = "btn_dlc";
        sprDLC.MakePixelPerfect();
        sprDLC.ResizeCollider();
        sprDLC.depth = 6;
        sprDLC.transform.localPosition = new Vector3(0, -250);

        sprBack = NGUITools.AddChild<UISprite>(extraBtnUI);
        sprBack.name = "Back";
        var backObj = sprBack.gameObject;
        backObj.AddComponent<BoxCollider>();
        var backScale = backObj.AddComponent<UIButtonScale>();
        backScale.hover = new Vector3(1.0f, 1.0f);
        var backButton = backObj.AddComponent<UIButton>();
        backButton.hover = new Color(1.0f, 1.0f, 1.0f);
        backButton.onClick.Add(new EventDelegate(BackMainUI));
        sprBack.atlas = atlas;
        sprBack.spriteName = "btn_back";
        sprBack.MakePixelPerfect();
        sprBack.ResizeCollider();
        sprBack.depth = 6;
        sprBack.transform.localPosition = new Vector3(0, -420);

        // Parks the two panels not recorded in btnState at x = width/2 + 500 without animation.
        // That is 660 units right of the visible slot (1460 against 800 at width 1920), while the
        // recorded panel stays where it was built.
        if (btnState == BtnState.MainBtns)
        {
            extraBtnUI.transform.localPosition = new Vector3((GameModule.Instance.width / 2.0f + 500.0f), 0);
            startBtnUI.transform.localPosition = new Vector3((GameModule.Instance.width / 2.0f + 500.0f), 0);
        }
        else if (btnState == BtnState.ExtraBtns)
        {
            mainBtnUI.transform.localPosition = new Vector3((GameModule.Instance.width / 2.0f + 500.0f), 0);
            startBtnUI.transform.localPosition = new Vector3((GameModule.Instance.width / 2.0f + 500.0f), 0);
        }
        else if (btnState == BtnState.StartBtns)
        {
            mainBtnUI.transform.localPosition = new Vector3((GameModule.Instance.width / 2.0f + 500.0f), 0);
            extraBtnUI.transform.localPosition = new Vector3((GameModule.Instance.width / 2.0f + 500.0f), 0);
            // When the chapter panel is restored, its description strip is shown as StartBtnUI
            // would show it.
            sprDesc.gameObject.SetActive(true);
        }

        var upLabel = NGUITools.AddChild<UILabel>(gameObject);
        upLabel.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
        // Version text pinned 15 units in from the top-left corner; the TopLeft pivot makes that
        // point the label's corner, so longer text grows rightward and down.
        upLabel.text = "v" + CurrentBundleVersion.version;
        upLabel.fontSize = 30;
        upLabel.depth = 10;
        upLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        upLabel.pivot = UIWidget.Pivot.TopLeft;
        upLabel.transform.localPosition = new Vector3(-GameModule.Instance.width / 2f + 15, GameModule.Instance.height / 2f - 15);

        sprCafeLink = NGUITools.AddChild<UISprite>(gameObject);
        // This sprite loads the atlas through Resources.Load, not through WeldeniaResources like the
        // other buttons.
        sprCafeLink.atlas = Resources.Load<UIAtlas>("UI/title");
        sprCafeLink.spriteName = "btnCafe";
        sprCafeLink.MakePixelPerfect();
        // Collider sized by hand to 400 by 120 rather than through ResizeCollider, so it does not
        // follow the sprite's size.
        BoxCollider boxCol = sprCafeLink.gameObject.AddComponent<BoxCollider>();
        boxCol.size = new Vector3(400f,120f,0);
        UIButton btnCafeLink = sprCafeLink.gameObject.AddComponent<UIButton>();
        // Places the sprite's centre half its width in from the left edge and half its height plus
        // 15 units above the bottom edge.
        btnCafeLink.transform.localPosition = new Vector3(-GameModule.Instance.width / 2f + sprCafeLink.width / 2f, -GameModule.Instance.height / 2f + sprCafeLink.height / 2f + 15);

        UIButtonScale scaleCafeLink = sprCafeLink.gameObject.AddComponent<UIButtonScale>();
        // Grows to 1.2 times while pressed; hover leaves the scale unchanged.
        scaleCafeLink.pressed = new Vector2(1.2f, 1.2f);
        scaleCafeLink.hover = new Vector2(1f, 1f);
        sprCafeLink.depth = 10;
        btnCafeLink.onClick.Add(new EventDelegate(CafeLink));
        btnCafeLink.pressed = new Color(1, 1, 1);
        btnCafeLink.hover = new Color(1, 1, 1);

        // The music starts only after every widget exists; End stops it.
        SoundModule.Instance.SetBGM("mainmenu");
        SoundModule.Instance.PlayBGM();
    }

    /// <summary>
    /// Switches to the game scene, then starts the script folder and file that GameModule names.
    /// </summary>
    void TestBtn()
    {
        SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_GAME);
        GameModule.Instance.TestStart(GameModule.Instance.ScriptFolderName, GameModule.Instance.ScriptFileName);
    }

    /// <summary>
    /// Opens GameModule.startChapter if it is positive, otherwise chapter 1. The cast relies on
    /// ChangeScene making the chapter-title scene current before it returns; any other current
    /// scene makes the as-cast null and the call throw.
    /// </summary>
    void StartBtn()
    {
        SoundModule.Instance.PlayEffect("button01");
        SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_CHTITLE);
        if (GameModule.Instance.startChapter > 0)
            (SceneMgr.Instance.CurScene as ChTitleScene).SetChapterID(GameModule.Instance.startChapter);
        else
            (SceneMgr.Instance.CurScene as ChTitleScene).SetChapterID(1);
    }

    void LoadBtn()
    {
        SoundModule.Instance.PlayEffect("button01");
        // Load and the other overlay entries use PopScene with their own ID_TYPE.
        SceneMgr.Instance.PopScene(ID_TYPE.SCENE_LOAD);
    }

    void OptionBtn()
    {
        SoundModule.Instance.PlayEffect("button01");
        SceneMgr.Instance.PopScene(ID_TYPE.SCENE_CONFIG);
    }

    /// <summary>
    /// Opens the shop on its Normal tab, while SelectDLC opens the same scene on the DLC tab; both
    /// casts need the shop to be current after PopScene.
    /// </summary>
    void ShopBtn()
    {
        SoundModule.Instance.PlayEffect("button01");
        SceneMgr.Instance.PopScene(ID_TYPE.SCENE_SHOP);
        (SceneMgr.Instance.CurScene as ShopScene).SelectTap(ShopScene.Tap.Normal);
    }

    void Opening()
    {
        MessageBox.Create("준비중입니다.", MessageBox.TYPE.OK);
    }

    void CGCol()
    {
        SoundModule.Instance.PlayEffect("button01");
        SceneMgr.Instance.PopScene(ID_TYPE.SCENE_CGCOL);
    }

    void SoundCol()
    {
        SoundModule.Instance.PlayEffect("button01");
        SceneMgr.Instance.PopScene(ID_TYPE.SCENE_SOUNDCOL);
    }

    void EndingCol()
    {
        SoundModule.Instance.PlayEffect("button01");
        SceneMgr.Instance.PopScene(ID_TYPE.SCENE_ENDINGCOL);
    }

    void SelectDLC()
    {
        SoundModule.Instance.PlayEffect("button01");
        SceneMgr.Instance.PopScene(ID_TYPE.SCENE_SHOP);
        (SceneMgr.Instance.CurScene as ShopScene).SelectTap(ShopScene.Tap.DLC);
    }

    /// <summary>
    /// Starts three Move effects together, parking the main and chapter panels and bringing extras
    /// to the visible slot. The state is recorded so a rebuilt title restores extras, and the
    /// chapter strip is hidden.
    /// </summary>
    void ExtraBtn()
    {
        SoundModule.Instance.PlayEffect("button01");
        GameModule.Instance.EffectExcute(Move.Create(mainBtnUI,
            new Vector3((GameModule.Instance.width / 2.0f + 500.0f), 0), 100, null));
        GameModule.Instance.EffectExcute(Move.Create(extraBtnUI,
            new Vector3((GameModule.Instance.width / 2.0f - 160.0f), 0), 100, null));
        GameModule.Instance.EffectExcute(Move.Create(startBtnUI,
            new Vector3((GameModule.Instance.width / 2.0f + 500.0f), 0), 100, null));
        btnState = BtnState.ExtraBtns;
        sprDesc.gameObject.SetActive(false);

    }

    /// <summary>
    /// Mirror of ExtraBtn that brings the main panel back, parks the other two and hides the strip.
    /// </summary>
    void BackMainUI()
    {
        SoundModule.Instance.PlayEffect("button01");
        GameModule.Instance.EffectExcute(Move.Create(mainBtnUI,
            new Vector3((GameModule.Instance.width / 2.0f - 160.0f), 0), 100, null));
        GameModule.Instance.EffectExcute(Move.Create(extraBtnUI,
            new Vector3((GameModule.Instance.width / 2.0f + 500.0f), 0), 100, null));
        GameModule.Instance.EffectExcute(Move.Create(startBtnUI,
            new Vector3((GameModule.Instance.width / 2.0f + 500.0f), 0), 100, null));
        btnState = BtnState.MainBtns;
        sprDesc.gameObject.SetActive(false);

    }

    /// <summary>
    /// Brings the chapter panel into view and shows the description strip.
    /// </summary>
    void StartBtnUI()
    {
        SoundModule.Instance.PlayEffect("button01");
        GameModule.Instance.EffectExcute(Move.Create(mainBtnUI,
            new Vector3((GameModule.Instance.width / 2.0f + 500.0f), 0), 100, null));
        GameModule.Instance.EffectExcute(Move.Create(extraBtnUI,
            new Vector3((GameModule.Instance.width / 2.0f + 500.0f), 0), 100, null));
        GameModule.Instance.EffectExcute(Move.Create(startBtnUI,
            new Vector3((GameModule.Instance.width / 2.0f - 160.0f), 0), 100, null));
        btnState = BtnState.StartBtns;
        sprDesc.gameObject.SetActive(true);
    }

    void CafeLink()
    {
        Application.OpenURL("http://community.example/studio");
    }

    /// <summary>
    /// Forwards to the medal layer created in ResetScene.
    /// </summary>
    public void SpeedReset()
    {
        backMedal.SpeedReset();
    }

    /// <summary>
    /// Cascades extra speed through four medal speeds, each capped at 2.5, and a speed receives
    /// addSpeed only once the one before it exceeds the cap. The full addSpeed passes on, not the
    /// excess: with back at 2.4 and addSpeed 0.3, back becomes 2.5 and left also gains 0.3. A
    /// negative addSpeed only lowers the back speed, which has no lower bound.
    /// </summary>
    public void AddRotationSpeed(float addSpeed)
    {
        float constraintSpeed = 2.5f;

        backMedal.medalBackSpeed += addSpeed;
        if (backMedal.medalBackSpeed > constraintSpeed)
        {
            backMedal.medalBackSpeed = constraintSpeed;
            backMedal.medalLeftSpeed += addSpeed;
            if (backMedal.medalLeftSpeed > constraintSpeed)
            {
                backMedal.medalLeftSpeed = constraintSpeed;
                backMedal.medalDownSpeed += addSpeed;
                if (backMedal.medalDownSpeed > constraintSpeed)
                {
                    backMedal.medalDownSpeed = constraintSpeed;
                    backMedal.ligthSpeed += addSpeed;
                    if (backMedal.ligthSpeed > constraintSpeed)
                    {
                        backMedal.ligthSpeed = constraintSpeed;
                    }
                }
            }
        }   
    }

    /// <summary>
    /// Always opens chapter 1, ignoring startChapter, unlike StartBtn.
    /// </summary>
    void GameStart()
    {
        SoundModule.Instance.PlayEffect("button01");

        SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_CHTITLE);
        (SceneMgr.Instance.CurScene as ChTitleScene).SetChapterID(1);
    }

    void BtnChTitle(GameObject objIdx)
    {
        SoundModule.Instance.PlayEffect("button01");
        // Parses the clicked object's name, so only digit names work; any other name makes
        // int.Parse throw FormatException.
        selectedChIdx = int.Parse(objIdx.name);
        ChTitle();
    }


    /// <summary>
    /// Decides how to open selectedChIdx. Chapter 1 always opens, and a two-character version
    /// string opens any chapter directly. On Android and iOS the chapter needs NativeBridge
    /// permission and a cleared previous chapter, while other platforms open it directly.
    /// </summary>
    void ChTitle()
    {
        if(selectedChIdx == 1){
            SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_CHTITLE);
            (SceneMgr.Instance.CurScene as ChTitleScene).SetChapterID(1);
        }else if(CurrentBundleVersion.version.Length == 2){
            SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_CHTITLE);
            (SceneMgr.Instance.CurScene as ChTitleScene).SetChapterID(selectedChIdx);

        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            
            // On mobile, choosing chapter 3 with permission checks IsNextChapterEnding(2) and
            // shows a message box when it is false.
            if (NativeBridge.Instance.HasPermission(selectedChIdx))
            {
                if (IsNextChapterEnding(selectedChIdx - 1))
                {
                    SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_CHTITLE);
                    (SceneMgr.Instance.CurScene as ChTitleScene).SetChapterID(selectedChIdx);
                }
                else
                {
                    MessageBox.Create(45, "이전챕터를 클리어하셔야 합니다.", MessageBox.TYPE.OK);
                }
            }
            else
            {
                // Without permission the shop's Normal tab opens instead of the chapter.
                SceneMgr.Instance.PopScene(ID_TYPE.SCENE_SHOP);
                (SceneMgr.Instance.CurScene as ShopScene).SelectTap(ShopScene.Tap.Normal);
            }
        }
        else
        {
            SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_CHTITLE);
            (SceneMgr.Instance.CurScene as ChTitleScene).SetChapterID(selectedChIdx);   
        }
    }

    /// <summary>
    /// True at the first ending of chapter idx that is open and whose NextString equals the literal
    /// below; an empty ending list returns false. The chapter info is fetched again on every
    /// iteration.
    /// </summary>
    bool IsNextChapterEnding(int idx)
    {
        int[] values = LeEnvironment.Instance.GetChapterInfo(idx).GetEndingNumberList();
        for (int i = 0; i < values.Length; i++)
        {
            LeEnvironment.EndingInfo endingInfo = LeEnvironment.Instance.GetChapterInfo(idx).GetEndingInfo(values[i]);

            if (endingInfo.isOpen && endingInfo.NextString.Equals("챕터"))
            {
                return true;
            }
        }
        return false;
    }
}
