/*
 * Builds and runs the options popup for text print speed, automatic page-turn on/off and speed,
 * and BGM and effect volume. Create attaches the scene under a parent with its own UIPanel and
 * leaves it inactive. BuildScene then activates it and lays out every widget, seeding each slider
 * from the current GameModule or SoundModule value. From then on, Update copies the four slider
 * positions back into those modules every frame, so a change takes effect while the thumb is
 * dragged, with no confirm step. The ON/OFF buttons and the close button act through click
 * delegates to AutoOn, AutoOff and Close.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ConfigScene : PopScene
{
	/// <summary>
	/// Held after BuildScene so Update can read the slider positions each frame.
	/// </summary>
	UISlider sliderTextSpeed;
	/// <summary>
	/// Kept so AutoOn and AutoOff can switch which of the pair is enabled.
	/// </summary>
	UIButton btnTextAutoOn;
	UIButton btnTextAutoOff;
	UISlider sliderTextAutoSpeed;

	UISlider sliderBGM;
	UISlider sliderEffect;

	/// <summary>
	/// Only tags the scene with its ID; the widgets are made later in BuildScene.
	/// </summary>
	ConfigScene () : base ()
	{
		id = ID_TYPE.SCENE_CONFIG;
	}

	/// <summary>
	/// Adds the scene as a child of parentObj and gives it its own UIPanel for its widgets. It
	/// stays inactive until BuildScene is called.
	/// </summary>
	public static ConfigScene Create(GameObject parentObj)
	{
		ConfigScene layer = NGUITools.AddChild<ConfigScene>(parentObj);
		layer.panel = layer.gameObject.AddComponent<UIPanel> ();
		layer.gameObject.SetActive(false);
		return layer;
	}

	/// <summary>
	/// Runs every frame, but does nothing until BuildScene has created all four sliders.
	/// </summary>
	void Update()
	{
		// All four sliders are created in the same BuildScene pass, so these null checks only keep
		// Update idle before the scene is built.
		if (sliderTextSpeed == null)
			return;

		if (sliderTextAutoSpeed == null)
			return;

		if (sliderBGM == null)
			return;

		if (sliderEffect == null)
			return;

		//글 속도
		GameModule.Instance.PrintSpeed = 0.1f - sliderTextSpeed.value * 0.1f;

		// The sound volumes take the slider value (0..1) as it is. The text speed line above
		// inverts it: PrintSpeed = 0.1 - v*0.1, so v=0 gives 0.1, v=0.5 gives 0.05 and v=1 gives
		// 0.
		SoundModule.Instance.BGMVolume = sliderBGM.value;
		// The auto speed line below inverts and stretches the slider: AutoSpeed = (1 - v)*3.5 +
		// 0.5, which gives 4.0 at v=0, 2.25 at v=0.5 and 0.5 at v=1.
		SoundModule.Instance.EffectVolume = sliderEffect.value;

		//글 넘기기 속도(=auto 속도)
		GameModule.Instance.AutoSpeed = ((1.0f - sliderTextAutoSpeed.value) * 3.5f) + 0.5f;
	}

	/// <summary>
	/// Activates the object and builds the whole UI in one pass, and always returns true. Depth
	/// sets the draw order: backdrop 0, window 1, tiles and title 2, labels and bars 3, thumbs 4,
	/// fill 5, auto buttons 6 and their text 7. Each call adds new widgets, so ResetScene calls End
	/// before calling this again.
	/// </summary>
	public override bool BuildScene()
	{
		gameObject.SetActive (true);

		UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
		Font ngothic = Fonts.Instance.Get (Fonts.Type.NANUM_GOTHIC_BOLD);


		//검은색 배경
		UISprite back = NGUITools.AddChild<UISprite>(gameObject);
		// The full-screen collider lets the backdrop catch touches that would otherwise reach
		// widgets behind the popup.
		back.gameObject.AddComponent<BoxCollider>();
		back.atlas = atlas;
		back.spriteName = "white";
		back.color = new Color(0, 0, 0);
		back.type = UIBasicSprite.Type.Sliced;
		back.width = GameModule.Instance.width;
		back.height = GameModule.Instance.height;
		// ResizeCollider comes after the width and height are set, so the collider matches the
		// final size.
		back.ResizeCollider();
		back.name = "Back";
		back.depth = 0;

		//윈도우
		UISprite win = NGUITools.AddChild<UISprite>(back.gameObject);
		win.atlas = atlas;
		win.spriteName = "back3";
		win.type = UIBasicSprite.Type.Sliced;
		// Being 20 smaller than the backdrop and centred, the window is inset by 10 on each side.
		win.width = GameModule.Instance.width - 20;
		win.height = GameModule.Instance.height - 20;
		win.name = "Window";
		win.depth = 1;

		// Half of MARGIN (20) is the gap between the title and the screen's top-left corner.
		const int MARGIN = 40;

		UISprite tileBack = NGUITools.AddChild<UISprite>(win.gameObject);
		tileBack.atlas = atlas;
		tileBack.spriteName = "check";
		tileBack.type = UIBasicSprite.Type.Tiled;
		tileBack.width = win.width;
		tileBack.height = win.height;
		tileBack.depth = 2;
		tileBack.name = "check";

		UISprite title = NGUITools.AddChild<UISprite>(win.gameObject);
		title.atlas = Resources.Load<UIAtlas>("UI/subjects");
		title.spriteName = "ui_title_option";
		title.MakePixelPerfect();
		title.depth = 2;
		// For example, x = -width/2 + title.width/2 + 20 puts the title's left edge 20 units in
		// from the screen's left edge; y does the same for its top edge.
		title.transform.localPosition = new Vector3(-GameModule.Instance.width / 2 + title.width / 2 + MARGIN / 2, GameModule.Instance.height / 2 - title.height / 2 - MARGIN / 2);

		//글자-글속도
		UILabel textSpeed = NGUITools.AddChild<UILabel>(win.gameObject);
		textSpeed.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_MYEONGJO_BOLD); 
		textSpeed.fontSize = 70;
		textSpeed.text = "글속도";
		textSpeed.depth = 3;
		textSpeed.overflowMethod = UILabel.Overflow.ResizeFreely;
		textSpeed.spacingX = 6;
		textSpeed.pivot = UIWidget.Pivot.Left;
		// Labels use a left pivot, so x = -600 is where the text starts, not where its centre is.
		textSpeed.transform.localPosition = new Vector3(-600, 350);


		//글 속도 바-------------------
		UISprite bar = NGUITools.AddChild<UISprite>(win.gameObject);
		bar.name = "BarSpeed";
		bar.atlas = atlas;
		bar.spriteName = "scrollframe";
		bar.type = UIBasicSprite.Type.Sliced;
		bar.border = new Vector4(15, 15, 15, 15);
		bar.depth = 3;
		bar.width = 900;
		bar.height = 30;
		// With a left pivot, the bar's local x is its left end. Placed at x = -350 with width 900,
		// it spans -350 to 550.
		bar.pivot = UIWidget.Pivot.Left;

		//Slider 스크립트 추가.
		sliderTextSpeed = bar.gameObject.AddComponent<UISlider>();
		sliderTextSpeed.backgroundWidget = bar;
		sliderTextSpeed.fillDirection = UIProgressBar.FillDirection.LeftToRight;

		// The track gets its own trigger collider and UIButton, so presses and drags on the bar
		// reach the slider.
		BoxCollider coll = bar.gameObject.AddComponent<BoxCollider>();
		bar.ResizeCollider();

		bar.gameObject.AddComponent<UIButton>();
		coll.isTrigger = true;

		//슬라이더 썸 추가.
		UISprite thumb = NGUITools.AddChild<UISprite>(bar.gameObject);
		thumb.name = "Thumb";
		thumb.atlas = atlas;
		thumb.spriteName = "scrollbar";
		thumb.type = UIBasicSprite.Type.Sliced;
		thumb.border = new Vector4(7, 7, 7, 7);
		thumb.width = 40;
		thumb.height = 60;
		thumb.depth = 4;
		thumb.pivot = UIWidget.Pivot.Left;
		BoxCollider thumbColl = thumb.gameObject.AddComponent<BoxCollider>();
		thumb.ResizeCollider();
		thumb.gameObject.AddComponent<UIButton>();
		thumbColl.isTrigger = true;
		// This size is set after ResizeCollider and overrides it, making the grab area 100 by 150
		// against the 40 by 60 sprite.
		thumbColl.size = new Vector3(100, 150);

		thumb.transform.localPosition = new Vector3(0, 0);

		//슬라이더 전경 추가.
		UIWidget foreground = NGUITools.AddChild<UIWidget>(bar.gameObject);
		foreground.depth = 5;
		// The fill is 10 smaller than the track in each direction (890 by 20) and shares its left
		// pivot at local 0, so it grows rightward from the track's left end.
		foreground.width = bar.width - 10;
		foreground.height = bar.height - 10;
		foreground.pivot = UIWidget.Pivot.Left;
		foreground.transform.localPosition = new Vector3(0, 0);

		sliderTextSpeed.foregroundWidget = foreground;
		sliderTextSpeed.thumb = thumb.transform;


		// The bar is positioned after its slider parts are attached, and its children move with
		// it. The value set below inverts Update's formula: v = (0.1 - PrintSpeed)*10, so a
		// PrintSpeed of 0.05 puts the thumb back at 0.5.
		bar.transform.localPosition = new Vector3(-350, 250);
		//แถบสไลด์
		//------------------------

		sliderTextSpeed.value = (0.1f - GameModule.Instance.PrintSpeed) * 10.0f;


		//글자-글넘기기
		UILabel textAuto = NGUITools.AddChild<UILabel>(win.gameObject);
		textAuto.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_MYEONGJO_BOLD); 
		textAuto.fontSize = 70;
		textAuto.text = "글넘기기";
		textAuto.depth = 3;
		textAuto.overflowMethod = UILabel.Overflow.ResizeFreely;
		textAuto.spacingX = 6;
		textAuto.pivot = UIWidget.Pivot.Left;
		textAuto.transform.localPosition = new Vector3(-600, 100);


		//글 넘기기 ON---------------
		UISprite btnBackAutoOn = NGUITools.AddChild<UISprite>(win.gameObject);
		btnBackAutoOn.name = "BtnTextAutoOn";
		btnBackAutoOn.atlas = atlas;
		btnBackAutoOn.spriteName = "scrollbar";
		btnBackAutoOn.type = UIBasicSprite.Type.Sliced;
		btnBackAutoOn.width = 200;
		btnBackAutoOn.height = 100;
		// The ON and OFF buttons sit at x = 200 and x = 450, on the row of the 글넘기기 label at y =
		// 100.
		btnBackAutoOn.transform.localPosition = new Vector3(200, 100);//스트링 위치에 따라..

		btnBackAutoOn.gameObject.AddComponent<BoxCollider>();
		btnBackAutoOn.ResizeCollider();
		btnTextAutoOn = btnBackAutoOn.gameObject.AddComponent<UIButton>();
		btnTextAutoOn.defaultColor = new Color(0.2f, 0.2f, 0.2f);
		// Hover uses the default colour, so hovering gives no highlight. The pressed colour
		// doubles as the disabled colour, so the disabled button of the pair stays lit and marks
		// the current setting.
		btnTextAutoOn.hover = btnTextAutoOn.defaultColor;
		btnTextAutoOn.pressed = new Color(0.7f, 0.7f, 0.7f);
		btnTextAutoOn.disabledColor = btnTextAutoOn.pressed;
		// A click runs AutoOn, which sets IsAuto and then reads it back to update both buttons.
		btnTextAutoOn.onClick.Add(new EventDelegate(AutoOn));
		btnBackAutoOn.color = btnTextAutoOn.defaultColor;
		btnBackAutoOn.depth = 6; 

		//ON 텍스트
		UILabel onAuto = NGUITools.AddChild<UILabel>(btnBackAutoOn.gameObject);
		onAuto.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		onAuto.text = "ON";
		onAuto.color = new Color(1.0f, 168 / 255.0f, 0.0f);
		onAuto.fontSize = 60; 
		onAuto.depth = 7; 


		//글 넘기기 OFF---------------
		UISprite btnBackAutoOff = NGUITools.AddChild<UISprite>(win.gameObject);
		btnBackAutoOff.name = "BtnTextAutoOff";
		btnBackAutoOff.atlas = atlas;
		btnBackAutoOff.spriteName = "scrollbar";
		btnBackAutoOff.type = UIBasicSprite.Type.Sliced;
		btnBackAutoOff.width = 200;
		btnBackAutoOff.height = 100;
		btnBackAutoOff.transform.localPosition = new Vector3(450, 100);//스트링 위치에 따라..

		btnBackAutoOff.gameObject.AddComponent<BoxCollider>();
		btnBackAutoOff.ResizeCollider();
		btnTextAutoOff = btnBackAutoOff.gameObject.AddComponent<UIButton>();
		btnTextAutoOff.defaultColor = new Color(0.2f, 0.2f, 0.2f);
		// The OFF button copies its hover and disabled colours from the ON button; these equal its
		// own default and pressed colours.
		btnTextAutoOff.hover = btnTextAutoOn.defaultColor;
		btnTextAutoOff.pressed = new Color(0.7f, 0.7f, 0.7f);
		btnTextAutoOff.disabledColor = btnTextAutoOn.pressed;
		btnTextAutoOff.onClick.Add(new EventDelegate(AutoOff));
		btnBackAutoOff.color = btnTextAutoOff.defaultColor;
		btnBackAutoOff.depth = 6; 

		//OFF 텍스트
		UILabel offAuto = NGUITools.AddChild<UILabel>(btnBackAutoOff.gameObject);
		offAuto.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		offAuto.text = "OFF";
		offAuto.color = new Color(1.0f, 168 / 255.0f, 0.0f);
		offAuto.fontSize = 60;
		offAuto.depth = 7; 


		// Exactly one button of the pair is enabled: only ON while IsAuto is false, only OFF while
		// it is true.
		btnTextAutoOn.isEnabled = (GameModule.Instance.IsAuto == false);
		btnTextAutoOff.isEnabled = GameModule.Instance.IsAuto;


		//글  넘기기 속도---------------
		UISprite barAuto = NGUITools.AddChild<UISprite>(win.gameObject);
		barAuto.name = "BarAuto";
		barAuto.atlas = atlas;
		barAuto.spriteName = "scrollframe";
		barAuto.type = UIBasicSprite.Type.Sliced;
		barAuto.border = new Vector4(15, 15, 15, 15);
		barAuto.depth = 3;
		barAuto.width = 900;
		barAuto.height = 30;
		// Built the same way as the text speed bar, and placed at x = -350, y = -20.
		barAuto.pivot = UIWidget.Pivot.Left;

		//Slider 스크립트 추가.
		sliderTextAutoSpeed = barAuto.gameObject.AddComponent<UISlider>();
		sliderTextAutoSpeed.backgroundWidget = barAuto;
		sliderTextAutoSpeed.fillDirection = UIProgressBar.FillDirection.LeftToRight;

		BoxCollider collAuto = barAuto.gameObject.AddComponent<BoxCollider>();
		barAuto.ResizeCollider();

		barAuto.gameObject.AddComponent<UIButton>();
		collAuto.isTrigger = true;

		//슬라이더 썸 추가.
		UISprite thumbAuto = NGUITools.AddChild<UISprite>(barAuto.gameObject);
		thumbAuto.name = "Thumb";
		thumbAuto.atlas = atlas;
		thumbAuto.spriteName = "scrollbar";
		thumbAuto.type = UIBasicSprite.Type.Sliced;
		thumbAuto.border = new Vector4(7, 7, 7, 7);
		thumbAuto.width = 40;
		thumbAuto.height = 60;
		thumbAuto.depth = 4;
		thumbAuto.pivot = UIWidget.Pivot.Left;
		BoxCollider thumbCollAuto = thumbAuto.gameObject.AddComponent<BoxCollider>();
		thumbAuto.ResizeCollider();
		thumbAuto.gameObject.AddComponent<UIButton>();
		thumbCollAuto.isTrigger = true;
		thumbCollAuto.size = new Vector3(100, 150);

		thumbAuto.transform.localPosition = new Vector3(0, 0);

		//슬라이더 전경 추가.
		UIWidget foregroundAuto = NGUITools.AddChild<UIWidget>(barAuto.gameObject);
		foregroundAuto.depth = 5;
		foregroundAuto.width = barAuto.width - 10;
		foregroundAuto.height = barAuto.height - 10;
		foregroundAuto.pivot = UIWidget.Pivot.Left;
		foregroundAuto.transform.localPosition = new Vector3(0, 0);

		sliderTextAutoSpeed.foregroundWidget = foregroundAuto;
		sliderTextAutoSpeed.thumb = thumbAuto.transform;

		// The value set below inverts Update's formula: v = 1 - (AutoSpeed - 0.5)/3.5, so an
		// AutoSpeed of 2.25 gives 0.5 and an AutoSpeed of 4.0 gives 0.
		barAuto.transform.localPosition = new Vector3(-350, -20);
		//แถบสไลด์
		//------------------------

		sliderTextAutoSpeed.value = 1.0f - (GameModule.Instance.AutoSpeed - 0.5f) * (1.0f / 3.5f);



		//글자-소리
		UILabel soundTxt = NGUITools.AddChild<UILabel>(win.gameObject);
		soundTxt.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_MYEONGJO_BOLD);
		soundTxt.fontSize = 70;
		soundTxt.text = "소리";
		soundTxt.depth = 3;
		soundTxt.overflowMethod = UILabel.Overflow.ResizeFreely;
		soundTxt.spacingX = 6;
		soundTxt.pivot = UIWidget.Pivot.Left;
		soundTxt.transform.localPosition = new Vector3(-600, -150);


		//글자-bgm
		UILabel bgmTxt = NGUITools.AddChild<UILabel>(win.gameObject);
		bgmTxt.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_MYEONGJO_BOLD);
		bgmTxt.fontSize = 50;
		bgmTxt.text = "BGM";
		bgmTxt.depth = 3;
		bgmTxt.overflowMethod = UILabel.Overflow.ResizeFreely;
		bgmTxt.spacingX = 6;
		bgmTxt.pivot = UIWidget.Pivot.Left;
		bgmTxt.transform.localPosition = new Vector3(-500, -250);


		//bgm 바-------------------
		UISprite barBGM = NGUITools.AddChild<UISprite>(win.gameObject);
		barBGM.name = "BarBGM";
		barBGM.atlas = atlas;
		barBGM.spriteName = "scrollframe";
		barBGM.type = UIBasicSprite.Type.Sliced;
		barBGM.border = new Vector4(15, 15, 15, 15);
		barBGM.depth = 3;
		// The volume bars are 700 wide and start at x = -150, so their right ends line up with the
		// longer bars' at 550.
		barBGM.width = 700;
		barBGM.height = 30;
		barBGM.pivot = UIWidget.Pivot.Left;
				
		//Slider 스크립트 추가.
		sliderBGM = barBGM.gameObject.AddComponent<UISlider>();
		sliderBGM.backgroundWidget = barBGM;
		sliderBGM.fillDirection = UIProgressBar.FillDirection.LeftToRight;
				
		BoxCollider collBGM = barBGM.gameObject.AddComponent<BoxCollider>();
		barBGM.ResizeCollider();
				
		barBGM.gameObject.AddComponent<UIButton>();
		collBGM.isTrigger = true;
				
		//슬라이더 썸 추가.
		UISprite thumbBGM = NGUITools.AddChild<UISprite>(barBGM.gameObject);
		thumbBGM.name = "Thumb";
		thumbBGM.atlas = atlas;
		thumbBGM.spriteName = "scrollbar";
		thumbBGM.type = UIBasicSprite.Type.Sliced;
		thumbBGM.border = new Vector4(7, 7, 7, 7);
		thumbBGM.width = 40;
		thumbBGM.height = 60;
		thumbBGM.depth = 4;
		thumbBGM.pivot = UIWidget.Pivot.Left;
		BoxCollider thumbCollBGM = thumbBGM.gameObject.AddComponent<BoxCollider>();
		thumbBGM.ResizeCollider();
		thumbBGM.gameObject.AddComponent<UIButton>();
		thumbCollBGM.isTrigger = true;
		thumbCollBGM.size = new Vector3(100, 150);

		thumbBGM.transform.localPosition = new Vector3(0, 0);

		//슬라이더 전경 추가.
		UIWidget foregroundBGM = NGUITools.AddChild<UIWidget>(barBGM.gameObject);
		foregroundBGM.depth = 5;
		foregroundBGM.width = barBGM.width - 10;
		foregroundBGM.height = barBGM.height - 10;
		foregroundBGM.pivot = UIWidget.Pivot.Left;
		foregroundBGM.transform.localPosition = new Vector3(0, 0);



		sliderBGM.foregroundWidget = foregroundBGM;
		sliderBGM.thumb = thumbBGM.transform;

		// BGM volume needs no conversion: the slider value set below is the stored volume itself.
		barBGM.transform.localPosition = new Vector3(-150, -250);
		//แถบสไลด์
		//------------------------


		sliderBGM.value = SoundModule.Instance.BGMVolume;





		//글자-Effect
		UILabel effectTxt = NGUITools.AddChild<UILabel>(win.gameObject);
		effectTxt.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_MYEONGJO_BOLD);
		effectTxt.fontSize = 50;
		effectTxt.text = "EFFECT";
		effectTxt.depth = 3;
		effectTxt.overflowMethod = UILabel.Overflow.ResizeFreely;
		effectTxt.spacingX = 6;
		effectTxt.pivot = UIWidget.Pivot.Left;
		effectTxt.transform.localPosition = new Vector3(-500, -400);




		//효과 바-------------------
		UISprite barEffect = NGUITools.AddChild<UISprite>(win.gameObject);
		barEffect.name = "BarEffect";
		barEffect.atlas = atlas;
		barEffect.spriteName = "scrollframe";
		barEffect.type = UIBasicSprite.Type.Sliced;
		barEffect.border = new Vector4(15, 15, 15, 15);
		barEffect.depth = 3;
		barEffect.width = 700;
		barEffect.height = 30;
		barEffect.pivot = UIWidget.Pivot.Left;
		
		//Slider 스크립트 추가.
		sliderEffect = barEffect.gameObject.AddComponent<UISlider>();
		sliderEffect.backgroundWidget = barEffect;
		sliderEffect.fillDirection = UIProgressBar.FillDirection.LeftToRight;
		
		BoxCollider collEffect = barEffect.gameObject.AddComponent<BoxCollider>();
		barEffect.ResizeCollider();
		
		barEffect.gameObject.AddComponent<UIButton>();
		collEffect.isTrigger = true;
		
		//슬라이더 썸 추가.
		UISprite thumbEffect = NGUITools.AddChild<UISprite>(barEffect.gameObject);
		thumbEffect.name = "Thumb";
		thumbEffect.atlas = atlas;
		thumbEffect.spriteName = "scrollbar";
		thumbEffect.type = UIBasicSprite.Type.Sliced;
		thumbEffect.border = new Vector4(7, 7, 7, 7);
		thumbEffect.width = 40;
		thumbEffect.height = 60;
		thumbEffect.depth = 4;
		thumbEffect.pivot = UIWidget.Pivot.Left;
		BoxCollider thumbCollEffect = thumbEffect.gameObject.AddComponent<BoxCollider>();
		thumbEffect.ResizeCollider();
		thumbEffect.gameObject.AddComponent<UIButton>();
		thumbCollEffect.isTrigger = true;
		thumbCollEffect.size = new Vector3(100, 150);
		
		thumbEffect.transform.localPosition = new Vector3(0, 0);
		
		//슬라이더 전경 추가.
		UIWidget foregroundEffect = NGUITools.AddChild<UIWidget>(barEffect.gameObject);
		foregroundEffect.depth = 5;
		foregroundEffect.width = barEffect.width - 10;
		foregroundEffect.height = barEffect.height - 10;
		foregroundEffect.pivot = UIWidget.Pivot.Left;
		foregroundEffect.transform.localPosition = new Vector3(0, 0);
		
		sliderEffect.foregroundWidget = foregroundEffect;
		sliderEffect.thumb = thumbEffect.transform;
		
		// Placed 150 below the BGM bar, level with its EFFECT label at y = -400.
		barEffect.transform.localPosition = new Vector3(-150, -400);
		//แถบสไลด์
		//------------------------
		
		sliderEffect.value = SoundModule.Instance.EffectVolume;



		//X버튼
		UISprite btnClose = NGUITools.AddChild<UISprite>(win.gameObject);
		// This button calls Close through an onClick delegate instead of using the BtnClose
		// script. Close does not clear GameModule's Pause flag itself, as BtnClose does.
		BoxCollider collClose = btnClose.gameObject.AddComponent <BoxCollider>();
		UIButton btnCloseButton = btnClose.gameObject.AddComponent<UIButton>();
		btnCloseButton.onClick.Add(new EventDelegate(Close));
		btnClose.name = "BtnClose";
		btnClose.atlas = atlas;
		btnClose.spriteName = "close";
		btnClose.MakePixelPerfect();
		btnClose.depth = win.depth + 1;
		// Puts the button's top-right corner 25 units from the screen's top-right corner. The
		// collider below is set to 120 by 120, larger than the pixel-perfect sprite.
		btnClose.transform.localPosition = new Vector3(GameModule.Instance.width / 2.0f - btnClose.width / 2.0f - 25, GameModule.Instance.height / 2.0f - btnClose.height / 2.0f - 25);
		collClose.size = new Vector3(120, 120);


		return true;
	}

	/// <summary>
	/// End runs first, then BuildScene lays out every widget again, seeding the sliders from the
	/// modules' current values.
	/// </summary>
	protected override void ResetScene()
	{
		End ();
		BuildScene ();
	}

	/// <summary>
	/// Plays the click sound and asks SceneMgr to end the pop scene.
	/// </summary>
	void Close()
	{
		SoundModule.Instance.PlayEffect ("button01");
		SceneMgr.Instance.EndPopScene ();
	}

	//글넘기기 on
	void AutoOn()
	{
		SoundModule.Instance.PlayEffect ("button01");
		GameModule.Instance.IsAuto = true;
		// The switch shows what the setter took: it refuses without the story's screen button.
		btnTextAutoOn.isEnabled = !GameModule.Instance.IsAuto;
		btnTextAutoOff.isEnabled = GameModule.Instance.IsAuto;
	}

	//글넘기기 off
	void AutoOff()
	{
		// Works like AutoOn: both buttons are recomputed from IsAuto after the write, not from the
		// value that was requested.
		SoundModule.Instance.PlayEffect ("button01");
		GameModule.Instance.IsAuto = false;
		btnTextAutoOn.isEnabled = !GameModule.Instance.IsAuto;
		btnTextAutoOff.isEnabled = GameModule.Instance.IsAuto;
	}
}
