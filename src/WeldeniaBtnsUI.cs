/*
 * Holds two classes. BtnMap pauses the game and pops the map scene when clicked. WeldeniaBtnsUI is
 * the in-game top bar, with a MENU button at the top-right corner and a DETECTIVE NOTE button at
 * the top-left. Init builds both buttons under one UIPanel, gives each a collider, UIButton,
 * UIButtonScale and its own click component, and positions them from GameModule's screen size.
 * SetDetective can hide the detective button later.
 */
using UnityEngine;

public class BtnMap : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// Runs when NGUI sends its OnClick message to this object; the game is paused before the map
	/// scene is popped.
	/// </summary>
	void OnClick()
	{
		GameModule.Instance.Pause = true;
		SceneMgr.Instance.PopScene(ID_TYPE.SCENE_MAP);
	}
}

public class WeldeniaBtnsUI : WeldeniaUI
{
	public UIPanel panel;
	GameObject objDetective;

	public static WeldeniaBtnsUI Create(GameObject parent)
	{
		WeldeniaBtnsUI o = NGUITools.AddChild<WeldeniaBtnsUI>(parent);
		// A failed Init releases the half-built object before null is returned.
		if(!o.Init()) { o.Release(); o = null; }
		return o;
	}

	bool Init()
	{
		panel = gameObject.AddComponent<UIPanel>();

		//sprite 스프라이트 설정
		Menu menu = NGUITools.AddChild<Menu>(panel.gameObject);
		menu.name = "Menu";
		//메뉴 버튼
		UISprite sprMenu = NGUITools.AddChild<UISprite>(panel.gameObject);
		sprMenu.gameObject.AddComponent<BoxCollider>();
		UIButton btnMenu = sprMenu.gameObject.AddComponent<UIButton>();
		// A white pressed colour keeps the sprite from darkening while held; UIButtonScale gives
		// the press feedback instead.
		btnMenu.pressed = new Color(1,1,1);
		sprMenu.gameObject.AddComponent<UIButtonScale>();
		// BtnMenu gets the Menu created above, which is moved to the button's position below.
		sprMenu.gameObject.AddComponent<BtnMenu>().menu = menu;
		
		sprMenu.name = "MenuBtn";
		
		sprMenu.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
		sprMenu.spriteName = "button0";
		sprMenu.width = 380;
		sprMenu.height = 84;
		// The y scale of -1 flips the sprite vertically; the label below is flipped the same way,
		// so its text ends up upright.
		sprMenu.gameObject.transform.localScale = new Vector3(1,-1);
		sprMenu.type = UIBasicSprite.Type.Sliced;
		sprMenu.ResizeCollider();
		// Puts the button's centre half its size in from the top-right corner: on a 1920x1080
		// screen this is (960 - 190, 540 - 42) = (770, 498).
		sprMenu.transform.localPosition = new Vector3(GameModule.Instance.width / 2f - sprMenu.width / 2f, GameModule.Instance.height / 2f - sprMenu.height / 2f);
		menu.transform.localPosition = sprMenu.transform.localPosition;
		sprMenu.depth = 5;
		//label메뉴 텍스트
		WeldeniaLabel lblMenu = NGUITools.AddChild<WeldeniaLabel>(sprMenu.gameObject);
		lblMenu.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		lblMenu.fontSize = 34;
		lblMenu.width = sprMenu.width;
		lblMenu.height = sprMenu.height;
		lblMenu.spacingX = 8;
		lblMenu.depth = 6;
		// 0.65882355 is 168/255, giving an orange.
		lblMenu.color = new Color(1.0f, 0.65882355f, 0.0f);
		lblMenu.transform.localScale = new Vector3(1, -1);
		lblMenu.maxLineCount = 2;
		lblMenu.text = "MENU";


		//탐정 버튼
		//sprite 스프라이트 설정
		UISprite sprDetective = NGUITools.AddChild<UISprite>(panel.gameObject);
		sprDetective.gameObject.AddComponent<BoxCollider>();
		UIButton btnDetective = sprDetective.gameObject.AddComponent<UIButton>();
		btnDetective.pressed = new Color(1,1,1);
		sprDetective.gameObject.AddComponent<UIButtonScale>();
		sprDetective.gameObject.AddComponent<BtnDetective>();
		
		sprDetective.name = "DetectiveBtn";
		
		sprDetective.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
		sprDetective.spriteName = "button0";
		sprDetective.width = 380;
		sprDetective.height = 84;
		// Flipped on both axes so the sprite mirrors the menu button; the label's (-1,-1) scale
		// undoes the flip for the text.
		sprDetective.gameObject.transform.localScale = new Vector3(-1,-1);
		sprDetective.type = UIBasicSprite.Type.Sliced;
		sprDetective.ResizeCollider();
		// Mirrors the menu position: on a 1920x1080 screen this is (-770, 498), at the top-left
		// corner.
		sprDetective.transform.localPosition = new Vector3(-GameModule.Instance.width / 2f + sprDetective.width / 2f, GameModule.Instance.height / 2f - sprDetective.height / 2f);
		sprDetective.depth = 5;
		//label탐정수첩 텍스트
		WeldeniaLabel lblDetective = NGUITools.AddChild<WeldeniaLabel>(sprDetective.gameObject);
		lblDetective.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		lblDetective.fontSize = 34;
		lblDetective.width = sprDetective.width;
		lblDetective.height = sprDetective.height;
		lblDetective.depth = 6;
		lblDetective.color = new Color(1.0f, 0.65882355F, 0.0f);
		lblDetective.transform.localScale = new Vector3(-1, -1);
		lblDetective.text = "DETECTIVE NOTE";

		objDetective = sprDetective.gameObject;

		return true;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	protected override void SetDepth(int depth)
	{
		// panel is null until Init runs, so before then depth reads 0 and writes are dropped.
		if(null != panel) panel.depth = depth;
	}
	
	protected override int GetDepth()
	{
		if(null != panel) return panel.depth;
		return 0;
	}
	
	protected override void SetColor(Color color)
	{
		
	}
	
	protected override Color GetColor()
	{
		return new Color();
	}
	
	public void SetDetective(bool val)
	{
		// Toggles the whole detective button, its label included.
		objDetective.SetActive(val);
	}
}
