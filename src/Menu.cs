/*
 * Builds an in-game pause menu at runtime with NGUI: a full-screen clickable backdrop, a window
 * sprite with two decorations, and six labelled buttons for Save, Load, Option, Skip, Log and
 * Title. The backdrop carries a BtnMenuBack whose OnClick calls Click, which unpauses GameModule
 * and hides the menu. Button handlers play the "button01" effect, then open another scene through
 * SceneMgr.PopScene, toggle GameModule's skip flag, show the text window's back log, or clear the
 * managers and switch to the title scene. Start deactivates the menu once, so other code must call
 * SetActive(true) to show it.
 */
using UnityEngine;
using System;

public class Menu : MonoBehaviour {

	/// <summary>
	/// Kept as a field, unlike the other buttons, so SkipBtnReset can swap its sprite to show the
	/// current skip state.
	/// </summary>
	UISprite sprSkip;

	/// <summary>
	/// Everything is built here, before Start runs, so the whole hierarchy exists by the time Start
	/// deactivates the object.
	/// </summary>
	void Awake(){


		UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");

		UISprite uiMenuBack = NGUITools.AddChild<UISprite>(this.gameObject );
		// The collider, UIButton and BtnMenuBack make the whole backdrop clickable, so a click
		// outside the buttons closes the menu through Click.
		uiMenuBack.gameObject.AddComponent<BoxCollider>();
		uiMenuBack.gameObject.AddComponent<UIButton>();
		BtnMenuBack btnBack = uiMenuBack.gameObject.AddComponent<BtnMenuBack>();
		// Without this link, BtnMenuBack.OnClick would have no Menu to call.
		btnBack.menu = this;
		uiMenuBack.name = "MenuBack";
		uiMenuBack.atlas = atlas;
		uiMenuBack.spriteName = "blank";
		uiMenuBack.type = UIBasicSprite.Type.Sliced;
		uiMenuBack.width =  GameModule.Instance.width;
		uiMenuBack.height =  GameModule.Instance.height;
		// Called after width and height are set so the collider covers the full screen;
		// autoResizeBoxCollider keeps it matched on later size changes.
		uiMenuBack.ResizeCollider();
		// Example: with a width of 1920, x = -960 + 190 = -770.
		uiMenuBack.transform.localPosition = new Vector3(-GameModule.Instance.width /2f + 190 , -498 );
		uiMenuBack.depth = 2;
		uiMenuBack.autoResizeBoxCollider = true;


		UISprite uiMenu = NGUITools.AddChild<UISprite>(this.gameObject );
		uiMenu.name = "MenuBackWindow";
		uiMenu.atlas = atlas;
		uiMenu.spriteName = "back2";
		uiMenu.type = UIBasicSprite.Type.Sliced;
		uiMenu.width = 1000;
		uiMenu.height = 1000;
		// Example: with a height of 1080, y = -540 + 42 - 5 = -503.
		uiMenu.transform.localPosition = new Vector3(190, -GameModule.Instance.height /2f + 42 - 5 );
		uiMenu.depth = 2;

		// The decorations are children of the window so they move with it, and MakePixelPerfect
		// sizes each to its atlas sprite. Depth 4 over 3 draws backMenuDeco0 above backMenuDeco1.
		UISprite uiMenuBackDeco = NGUITools.AddChild<UISprite>( uiMenu.gameObject );
		uiMenuBackDeco.name = "Deco1";
		uiMenuBackDeco.atlas = atlas;
		uiMenuBackDeco.spriteName = "backMenuDeco0";
		uiMenuBackDeco.MakePixelPerfect();
		uiMenuBackDeco.transform.localPosition = new Vector3( -17, -21 );
		uiMenuBackDeco.depth = 4;

		UISprite uiMenuBackDeco2 = NGUITools.AddChild<UISprite>( uiMenu.gameObject );
		uiMenuBackDeco2.name = "Deco1";
		uiMenuBackDeco2.atlas = atlas;
		uiMenuBackDeco2.spriteName = "backMenuDeco1";
		uiMenuBackDeco2.MakePixelPerfect();
		uiMenuBackDeco2.transform.localPosition = new Vector3( -17, -21 );
		uiMenuBackDeco2.depth = 3;

		// All buttons sit in one column at x = -255, 150 apart. From top to bottom they are Save
		// 370, Load 220, Option 70, Skip -80, Log -230 and Title -380, which is not the order they
		// are created in. Depth 5 puts them above the window and decorations, and their labels at
		// 6 above them.
		UISprite uiBtnSave = NGUITools.AddChild<UISprite>( uiMenu.gameObject );
		uiBtnSave.gameObject.AddComponent<BoxCollider>();
		UIButton btnSaveButton = uiBtnSave.gameObject.AddComponent<UIButton>();
		uiBtnSave.name = "SaveBtn";
		uiBtnSave.depth = 5;
		uiBtnSave.atlas = atlas;
		uiBtnSave.spriteName = "button1";
		uiBtnSave.type = UIBasicSprite.Type.Sliced;
		uiBtnSave.width = 370;
		uiBtnSave.height = 130;
		uiBtnSave.transform.localPosition = new Vector3( -255, 370 );
		uiBtnSave.ResizeCollider();
		uiBtnSave.autoResizeBoxCollider = true;

		WeldeniaLabel uiBtnSaveLabel = NGUITools.AddChild<WeldeniaLabel>( uiBtnSave.gameObject );
		uiBtnSaveLabel.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		// The label takes the button's 370 by 130 size so its text is laid out over the whole
		// button.
		uiBtnSaveLabel.width = uiBtnSave.width;
		uiBtnSaveLabel.height = uiBtnSave.height;
		uiBtnSaveLabel.depth = 6;
		uiBtnSaveLabel.fontSize = 65;
		uiBtnSaveLabel.applyGradient = true;
		uiBtnSaveLabel.spacingX = 5;
		uiBtnSaveLabel.text = "SAVE";


		// This form of EventDelegate names the method as a string, so renaming Save, Load or
		// Option needs the matching string changed too.
		btnSaveButton.onClick.Add( new EventDelegate(this, "Save" ));

		UISprite uiBtnLoad = NGUITools.AddChild<UISprite>( uiMenu.gameObject );
		uiBtnLoad.gameObject.AddComponent<BoxCollider>();
		UIButton btnLoadButton = uiBtnLoad.gameObject.AddComponent<UIButton>();
		uiBtnLoad.name = "LoadBtn";
		uiBtnLoad.depth = 5;
		uiBtnLoad.transform.localPosition = new Vector3( -255, 220 );
		uiBtnLoad.atlas = atlas;
		uiBtnLoad.spriteName = "button1";
		uiBtnLoad.type = UIBasicSprite.Type.Sliced;
		uiBtnLoad.width = 370;
		uiBtnLoad.height = 130;
		uiBtnLoad.ResizeCollider();
		uiBtnLoad.autoResizeBoxCollider = true;

		WeldeniaLabel uiBtnLoadLabel = NGUITools.AddChild<WeldeniaLabel>( uiBtnLoad.gameObject );
		uiBtnLoadLabel.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		uiBtnLoadLabel.width = uiBtnLoad.width;
		uiBtnLoadLabel.height = uiBtnLoad.height;
		uiBtnLoadLabel.depth = 6;
		uiBtnLoadLabel.fontSize = 65;
		uiBtnLoadLabel.applyGradient = true;
		uiBtnLoadLabel.spacingX = 5;
		uiBtnLoadLabel.text = "LOAD";


		btnLoadButton.onClick.Add( new EventDelegate(this, "Load" ));

		UISprite uiBtnTitle = NGUITools.AddChild<UISprite>( uiMenu.gameObject );
		uiBtnTitle.gameObject.AddComponent<BoxCollider>();
		UIButton btnTitleButton = uiBtnTitle.gameObject.AddComponent<UIButton>();
		uiBtnTitle.name = "TitleBtn";
		uiBtnTitle.depth = 5;
		uiBtnTitle.transform.localPosition = new Vector3( -255, -380 );
		uiBtnTitle.atlas = atlas;
		uiBtnTitle.spriteName = "button1";
		uiBtnTitle.type = UIBasicSprite.Type.Sliced;
		uiBtnTitle.width = 370;
		uiBtnTitle.height = 130;
		uiBtnTitle.ResizeCollider();
		uiBtnTitle.autoResizeBoxCollider = true;

		WeldeniaLabel uiBtnTitleLabel = NGUITools.AddChild<WeldeniaLabel>( uiBtnTitle.gameObject );
		uiBtnTitleLabel.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		uiBtnTitleLabel.width = uiBtnTitle.width;
		uiBtnTitleLabel.height = uiBtnTitle.height;
		uiBtnTitleLabel.depth = 6;
		uiBtnTitleLabel.fontSize = 65;
		uiBtnTitleLabel.applyGradient = true;
		uiBtnTitleLabel.spacingX = 5;
		uiBtnTitleLabel.text = "TITLE";
		
		
		// Title is not called here. This component and the method name "Title" are passed to an
		// OK/Cancel MessageBox instead.
		btnTitleButton.onClick.Add( new EventDelegate(delegate(){
			SoundModule.Instance.PlayEffect("button01");
			MessageBox.Create("타이틀로 돌아가시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Title" );
		} ));

		UISprite uiBtnOption = NGUITools.AddChild<UISprite>( uiMenu.gameObject );
		uiBtnOption.gameObject.AddComponent<BoxCollider>();
		UIButton btnOptionButton = uiBtnOption.gameObject.AddComponent<UIButton>();
		uiBtnOption.name = "OptionBtn";
		uiBtnOption.depth = 5;
		uiBtnOption.transform.localPosition = new Vector3( -255, 70 );
		uiBtnOption.atlas = atlas;
		uiBtnOption.spriteName = "button1";
		uiBtnOption.type = UIBasicSprite.Type.Sliced;
		uiBtnOption.width = 370;
		uiBtnOption.height = 130;
		uiBtnOption.ResizeCollider();
		uiBtnOption.autoResizeBoxCollider = true;
		
		WeldeniaLabel uiBtnOptionLabel = NGUITools.AddChild<WeldeniaLabel>( uiBtnOption.gameObject );
		uiBtnOptionLabel.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		uiBtnOptionLabel.width = uiBtnOption.width;
		uiBtnOptionLabel.height = uiBtnOption.height;
		uiBtnOptionLabel.depth = 6;
		uiBtnOptionLabel.fontSize = 65;
		uiBtnOptionLabel.applyGradient = true;
		uiBtnOptionLabel.text = "OPTION";

		btnOptionButton.onClick.Add( new EventDelegate(this, "Option" ));

		sprSkip = NGUITools.AddChild<UISprite>( uiMenu.gameObject );
		sprSkip.gameObject.AddComponent<BoxCollider>();
		UIButton btnSkipButton = sprSkip.gameObject.AddComponent<UIButton>();
		sprSkip.name = "SkipBtn";
		sprSkip.depth = 5;
		sprSkip.transform.localPosition = new Vector3( -255, -80 );
		sprSkip.atlas = atlas;
		sprSkip.spriteName = "button1";
		sprSkip.type = UIBasicSprite.Type.Sliced;
		sprSkip.width = 370;
		sprSkip.height = 130;
		sprSkip.ResizeCollider();
		sprSkip.autoResizeBoxCollider = true;

		WeldeniaLabel uiBtnSkipLabel = NGUITools.AddChild<WeldeniaLabel>( sprSkip.gameObject );
		uiBtnSkipLabel.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		uiBtnSkipLabel.width = sprSkip.width;
		uiBtnSkipLabel.height = sprSkip.height;
		uiBtnSkipLabel.depth = 6;
		uiBtnSkipLabel.fontSize = 65;
		uiBtnSkipLabel.applyGradient = true;
		uiBtnSkipLabel.spacingX = 5;
		uiBtnSkipLabel.text = "SKIP";
		
		// Skip and Log are bound as method groups, so the compiler checks these names.
		btnSkipButton.onClick.Add( new EventDelegate( Skip ));


		UISprite uiBtnLog = NGUITools.AddChild<UISprite>( uiMenu.gameObject );
		uiBtnLog.gameObject.AddComponent<BoxCollider>();
		UIButton btnLogButton = uiBtnLog.gameObject.AddComponent<UIButton>();
		uiBtnLog.name = "LogBtn";
		uiBtnLog.depth = 5;
		uiBtnLog.transform.localPosition = new Vector3( -255, -230 );
		uiBtnLog.atlas = atlas;
		uiBtnLog.spriteName = "button1";
		uiBtnLog.type = UIBasicSprite.Type.Sliced;
		uiBtnLog.width = 370;
		uiBtnLog.height = 130;
		uiBtnLog.ResizeCollider();
		uiBtnLog.autoResizeBoxCollider = true;

		WeldeniaLabel uiBtnLogLabel = NGUITools.AddChild<WeldeniaLabel>( uiBtnLog.gameObject );
		uiBtnLogLabel.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		uiBtnLogLabel.width = uiBtnLog.width;
		uiBtnLogLabel.height = uiBtnLog.height;
		uiBtnLogLabel.depth = 6;
		uiBtnLogLabel.fontSize = 65;
		uiBtnLogLabel.applyGradient = true;
		uiBtnLogLabel.spacingX = 5;
		uiBtnLogLabel.text = "LOG";
		
		btnLogButton.onClick.Add( new EventDelegate( Log ));

	}

	// Use this for initialization
	void Start () {
		// Start runs only once, so the menu is hidden at startup but stays visible after later
		// reactivation until a handler hides it.
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Shared close path for the backdrop, Skip and Log. It clears Pause and then hides the menu.
	/// </summary>
	public void Click(){

		GameModule.Instance.Pause = false;
		this.gameObject.SetActive( false );
	}

	public void Save(){
		SoundModule.Instance.PlayEffect("button01");
		// The menu is active when its button is clicked, so this toggle hides it. Unlike Click, it
		// leaves Pause unchanged.
		this.gameObject.SetActive( !this.gameObject.activeSelf );
		SceneMgr.Instance.PopScene(ID_TYPE.SCENE_SAVE);
	}

	public void Load(){
		SoundModule.Instance.PlayEffect("button01");
		this.gameObject.SetActive( !this.gameObject.activeSelf );
		SceneMgr.Instance.PopScene(ID_TYPE.SCENE_LOAD);
	}

	/// <summary>
	/// Clears the object, UI and game-object managers and stops the BGM before changing to the
	/// title scene. Pause is cleared only after ChangeScene returns.
	/// </summary>
	public void Title(){
		SoundModule.Instance.PlayEffect("button01");
		WeldeniaObjMgr.Instance.Clear();
		WeldeniaUIMgr.Instance.Clear();
		WeldeniaGameObjMgr.Instance.Clear();
		SoundModule.Instance.StopBGM( 0 );
		SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_TITLE);
		
		GameModule.Instance.Pause = false;
	}

	/// <summary>
	/// Unlike Save and Load, this leaves the menu active while the config scene is popped.
	/// </summary>
	public void Option(){
		SoundModule.Instance.PlayEffect("button01");
		SceneMgr.Instance.PopScene(ID_TYPE.SCENE_CONFIG);
	}

	public void Skip(){
		SoundModule.Instance.PlayEffect("button01");
		// The flag is toggled first so that SkipBtnReset reads the new value. Click then closes
		// the menu and unpauses.
		GameModule.Instance.Skip = !GameModule.Instance.Skip;
		SkipBtnReset();
		Click();
	}

	/// <summary>
	/// Closes the menu first. The back log is shown only when a "TextWindow" entry is registered
	/// and its log is not already showing.
	/// </summary>
	void Log(){
		Click();
		if( WeldeniaUIMgr.Instance.DicUIs.ContainsKey( "TextWindow" ) ){
			if( !(WeldeniaUIMgr.Instance.DicUIs[ "TextWindow" ] as WeldeniaTextWindow).IsShowBackLog )
				(WeldeniaUIMgr.Instance.DicUIs[ "TextWindow" ] as WeldeniaTextWindow).ShowLog(true);
		}
	}

	/// <summary>
	/// Shows "innerBack" while Skip is on and "button1" otherwise. Public, so the sprite can be
	/// resynced whenever GameModule.Instance.Skip changes.
	/// </summary>
	public void SkipBtnReset(){

		if( GameModule.Instance.Skip )
			sprSkip.spriteName = "innerBack";
		else
			sprSkip.spriteName = "button1";
	}

}
