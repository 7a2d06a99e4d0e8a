/*
 * Provides a full-screen invisible button that advances the game when the screen is tapped. Awake
 * builds a screen-sized "blank" sprite with a collider and a UIButton wired to Click. Click first
 * cancels skip mode if it is on; otherwise it cancels auto mode and advances the game through
 * GameModule.Action.
 */
using UnityEngine;

public class ScreenBtn : WeldeniaUI
{
	private UIPanel panel;
	private UISprite sprite;

	public static ScreenBtn Create(string name, GameObject cameraObj)
	{
		// AddChild adds the component, so Awake has already built the sprite and wired Click
		// before the name is set.
		ScreenBtn btn = NGUITools.AddChild<ScreenBtn>(cameraObj);
		btn.name = name;
		
		return btn;
	}

	void Awake()
	{
		panel = gameObject.AddComponent<UIPanel>();
		UISprite spr = new System.WeakReference(NGUITools.AddChild<UISprite>(gameObject)).Target as UISprite;
	
		GameObject obj = spr.gameObject;
		obj.AddComponent<BoxCollider>();
		UIButton btn = obj.AddComponent<UIButton>();
		btn.onClick.Add(new EventDelegate(Click));

		spr.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
		spr.spriteName = "blank";

		spr.width = GameModule.Instance.width;
		spr.height = GameModule.Instance.height;
		// Runs after width and height are set, so the collider covers the whole screen.
		spr.ResizeCollider();
	}

	// Use this for initialization
	void Start () {
		
	}
		

	// Update is called once per frame
	void Update () {
		
	}

	void Click()
	{
		//자동 상태 해제
		if(GameModule.Instance.Skip)
		{
			// While skipping, a tap only turns skip off and does not advance the game.
			GameModule.Instance.Skip = !GameModule.Instance.Skip;
			return;
		}

		//자동 상태 해제
		if(GameModule.Instance.IsAuto)
		{
			GameModule.Instance.IsAuto = false;
		}

		// When the registered text window is in the INTERRUPT state, Action is passed 2 instead of
		// being called with no argument.
		if(WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow") && ((WeldeniaTextWindow)WeldeniaUIMgr.Instance.DicUIs["TextWindow"]).Type == WeldeniaTextWindow.State.INTERRUPT)
		{
			GameModule.Instance.Action(2);
		}
		else
		{
			GameModule.Instance.Action();
		}
	}

		
	protected override void SetDepth(int depth)
	{
		panel.depth = depth;
	}
	
	protected override int GetDepth()
	{
		return panel.depth;
	}
	
	protected override void SetColor(Color color)
	{
		
	}
	
	protected override Color GetColor()
	{
		return new Color();
	}
}
