/*
 * Shows the detective popup, a full-screen window whose body switches between a clue file layer
 * and a person file layer. Create parents it with its own UIPanel and leaves it inactive.
 * BuildScene activates it and calls ResetScene, which builds the backdrop, title, close button and
 * two tab buttons, then opens the layer named by the static type field. The clue tab's BtnClue
 * script calls back into ChangeLayer. ChangeLayer ends the current layer, creates the new one
 * under the window and disables the active tab.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DetectiveScene : PopScene
{
	public enum LAYER_TYPE { LAYER_PERSON, LAYER_CLUE }
	/// <summary>
	/// The parent for the tab layers; ChangeLayer does nothing until ResetScene has set it.
	/// </summary>
	UnityEngine.GameObject window;
	/// <summary>
	/// The layer now shown; ChangeLayer ends it before creating the next one.
	/// </summary>
	DetectiveLayer curLayer;

	UIButton btnClue;
	UIButton btnPerson;
	
	/// <summary>
	/// Static, so the last chosen tab outlives this instance and is restored on the next build. It
	/// starts as LAYER_PERSON, the enum's first value.
	/// </summary>
	static LAYER_TYPE type;
		
	private DetectiveScene() : base()
	{
		id = ID_TYPE.SCENE_DETECTIVE;
	}

	public static DetectiveScene Create(GameObject parentObj)
	{
		DetectiveScene layer = NGUITools.AddChild<DetectiveScene> (parentObj);
		layer.panel = layer.gameObject.AddComponent<UIPanel> ();
		layer.gameObject.SetActive (false);
		return layer;
	}

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}

	/// <summary>
	/// Activates the object and builds everything through ResetScene; always returns true.
	/// </summary>
	public override bool BuildScene()
	{
		gameObject.SetActive (true);

		ResetScene();
		return true;
	}

	protected override void ResetScene()
	{
		UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas> ("UI/atlas0");
		//검은색 배경
		UISprite back = NGUITools.AddChild<UISprite>(gameObject);
		back.gameObject.AddComponent<BoxCollider>();
		back.name = "Back";
		back.atlas = atlas;
		back.spriteName = "white";
		back.color = new Color(0, 0, 0);
		back.type = UIBasicSprite.Type.Sliced;
		back.width = GameModule.Instance.width;
		back.height = GameModule.Instance.height;
		back.depth = 0;
		back.ResizeCollider();

		UISprite main = NGUITools.AddChild<UISprite>(gameObject);
		window = main.gameObject;
		window.name = "Window";
		main.atlas = atlas;
		main.spriteName = "back3";
		main.type = UIBasicSprite.Type.Sliced;
		main.width = GameModule.Instance.width;
		main.height = GameModule.Instance.height;
		main.depth = 0;
		main.gameObject.AddComponent<BoxCollider>();
		main.ResizeCollider();
		
		UISprite tileBack = NGUITools.AddChild<UISprite>(main.gameObject);
		tileBack.atlas = atlas;
		tileBack.spriteName = "check";
		tileBack.type = UIBasicSprite.Type.Tiled;
		tileBack.width = main.width;
		tileBack.height = main.height;
		tileBack.depth = 1;
		tileBack.name = "check";

		UISprite title = NGUITools.AddChild<UISprite>(window);
		title.atlas = Resources.Load<UIAtlas>("UI/subjects");
		title.spriteName = "ui_title_detactive";
		title.MakePixelPerfect();
		title.depth = 2;
		// Puts the title's top-left corner 20 units in from the screen's top-left corner.
		title.transform.localPosition
			= new Vector3(-GameModule.Instance.width / 2 + title.width / 2 + 20, GameModule.Instance.height / 2 - title.height / 2 - 20);

		//X버튼
		UISprite btnClose = NGUITools.AddChild<UISprite>(window);
		BoxCollider coll = btnClose.gameObject.AddComponent <BoxCollider>();
		btnClose.gameObject.AddComponent<UIButton>();
		// BtnClose handles the click: it plays the sound, ends the pop scene and unpauses the game
		// if a GameScene is current.
		btnClose.gameObject.AddComponent<BtnClose>();
		btnClose.name = "BtnClose";
		btnClose.atlas = atlas;
		btnClose.spriteName = "close";
		btnClose.MakePixelPerfect();
		coll.size = new Vector3(120, 120);
		btnClose.depth = 2;
		btnClose.transform.localPosition
			= new Vector3(GameModule.Instance.width / 2.0f - btnClose.width / 2.0f - 25, GameModule.Instance.height / 2.0f - btnClose.height / 2.0f - 25);

		UISprite btnCluePullDown= NGUITools.AddChild<UISprite>(main.gameObject);
		btnClue = btnCluePullDown.gameObject.AddComponent<UIButton>();
		btnClue.defaultColor = new Color(0.5f,0.5f,0.5f);
		btnClue.pressed = new Color(1.0f,1.0f,1.0f);
		btnClue.disabledColor = new Color(1.0f,1.0f,1.0f);
		btnCluePullDown.gameObject.AddComponent<BoxCollider>();
		btnCluePullDown.name = "Btn";
		btnCluePullDown.atlas = atlas;
		btnCluePullDown.spriteName = "button1";
		btnCluePullDown.type = UIBasicSprite.Type.Sliced;
		// Both tabs share the same width and x. At y = -250 and y = -410 they are 160 apart, which
		// leaves 18 units between the 142-high buttons.
		btnCluePullDown.width = (int)(GameModule.Instance.width * 0.21563f);//411;
		btnCluePullDown.height = 142;
		btnCluePullDown.depth = 11;
		btnCluePullDown.transform.localPosition = new Vector3(-GameModule.Instance.width*0.35833f, -250);
		btnCluePullDown.ResizeCollider();

		WeldeniaLabel cluepullDown = NGUITools.AddChild<WeldeniaLabel>(btnCluePullDown.gameObject);
		cluepullDown.depth = btnCluePullDown.depth + 1;
		cluepullDown.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		cluepullDown.fontSize = 58;
		cluepullDown.width = btnCluePullDown.width;
		cluepullDown.height = btnCluePullDown.height;
		cluepullDown.spacingX = 10;
		cluepullDown.text = "증거파일";

		// The script gets this scene so its click can call ChangeLayer.
		BtnClue btnClueScript = btnCluePullDown.gameObject.AddComponent<BtnClue>();
		btnClueScript.scene = this;

		UISprite btnPersonPullDown= NGUITools.AddChild<UISprite>(main.gameObject);
		btnPerson = btnPersonPullDown.gameObject.AddComponent<UIButton>();
		btnPerson.defaultColor = new Color(0.5f,0.5f,0.5f);
		btnPerson.pressed = new Color(1.0f,1.0f,1.0f);
		btnPerson.disabledColor = new Color(1.0f,1.0f,1.0f);
		btnPersonPullDown.gameObject.AddComponent<BoxCollider>();
		btnPersonPullDown.name = "Btn";
		btnPersonPullDown.atlas = atlas;
		btnPersonPullDown.spriteName = "button1";
		btnPersonPullDown.type = UIBasicSprite.Type.Sliced;
		btnPersonPullDown.width = (int)(GameModule.Instance.width * 0.21563f);//411;
		btnPersonPullDown.height = 142;
		btnPersonPullDown.depth = 11;
		btnPersonPullDown.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.35833f, -410);
		btnPersonPullDown.ResizeCollider();

		WeldeniaLabel personpullDown= NGUITools.AddChild<WeldeniaLabel>(btnPersonPullDown.gameObject);
		personpullDown.depth = btnPersonPullDown.depth+1;
		personpullDown.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		personpullDown.fontSize = 58;
		personpullDown.width = btnPersonPullDown.width;
		personpullDown.height = btnPersonPullDown.height;
		personpullDown.spacingX = 10;
		personpullDown.text = "인물파일";

		BtnPerson btnPersonScript = btnPersonPullDown.gameObject.AddComponent<BtnPerson>();
		btnPersonScript.scene = this;

		// btnClue and btnPerson must be assigned before this point, because ChangeLayer sets their
		// state. This reopens the tab remembered in type.
		if (type == LAYER_TYPE.LAYER_CLUE)
			ChangeLayer (LAYER_TYPE.LAYER_CLUE);
		else if (type == LAYER_TYPE.LAYER_PERSON)
			ChangeLayer (LAYER_TYPE.LAYER_PERSON);
	}

	public void ChangeLayer(LAYER_TYPE _type)
	{
		// Skips calls made before ResetScene has built the window.
		if (window == null)
			return;
		switch (_type)
		{
		case LAYER_TYPE.LAYER_CLUE:
			if (null != curLayer)
				curLayer.End();
			// The previous layer is ended before the new one is created under the window, so only
			// one layer is shown.
			curLayer = ClueLayer.Create(window, this);
			btnClue.isEnabled = false;
			// The chosen tab is disabled and its sprite is tinted directly with the disabled
			// colour (white), while the other tab is re-enabled.
			btnClue.gameObject.GetComponent<UISprite>().color = btnClue.disabledColor;
			btnPerson.isEnabled = true;
			type = LAYER_TYPE.LAYER_CLUE;
			break;
		case LAYER_TYPE.LAYER_PERSON:
			if (null != curLayer)
				curLayer.End();
			curLayer = PersonLayer.Create(window, this);
			btnClue.isEnabled = true;
			btnPerson.isEnabled = false;
			// This branch tints with btnClue's disabled colour, which has the same value as
			// btnPerson's (white).
			btnPerson.gameObject.GetComponent<UISprite>().color = btnClue.disabledColor;
			type = LAYER_TYPE.LAYER_PERSON;
			break;
		}
	}
}
