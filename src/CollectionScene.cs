/*
 * Base for full-screen collection popups. Init adds the panel the subclass factories rely on.
 * BuildScene builds a black backing that blocks input, a patterned inner window, an empty subject
 * label and a close button. Subclasses call base.BuildScene and then add their own content under
 * `window`. Close pops the scene and returns to the menu music.
 */
using UnityEngine;

public abstract class CollectionScene : PopScene
{
   	protected WeldeniaLabel labelSubject;
	/// <summary>
	/// The inner window that subclasses parent their content to.
	/// </summary>
	protected GameObject window;

    protected CollectionScene(){}

    protected bool Init()
    {
        panel = gameObject.AddComponent<UIPanel>();

		return true;
    }

	public override bool BuildScene()
	{
		UIAtlas atlas = Resources.Load<UIAtlas>("UI/atlas0");
		
		//배경 가리기
		UISprite back = NGUITools.AddChild<UISprite>(this.gameObject);
		// The collider on the full-screen backing takes clicks, so nothing behind the popup
		// reacts.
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
		
		//그 안에 배경 판.
		UISprite backSpr = NGUITools.AddChild<UISprite>(back.gameObject);
		backSpr.name = "Window";
		backSpr.atlas = atlas;
		backSpr.spriteName = "back3";
		backSpr.type = UIBasicSprite.Type.Sliced;
		// The window is 20 units smaller than the screen, leaving a 10-unit black border on each
		// side.
		backSpr.width = GameModule.Instance.width-20;
		backSpr.height = GameModule.Instance.height-20;
		backSpr.depth = 0;
		window = backSpr.gameObject;

		UISprite check = NGUITools.AddChild<UISprite>(backSpr.gameObject);
		check.atlas = atlas;
		check.spriteName = "check";
		check.type = UIBasicSprite.Type.Tiled;
		check.width = backSpr.width;
		check.height = backSpr.height;
		check.depth = 1;
		check.name = "check";

		//타이틀
		labelSubject = NGUITools.AddChild<WeldeniaLabel>(backSpr.gameObject);
		labelSubject.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		labelSubject.fontSize = 70;
		labelSubject.depth = 12;
		labelSubject.overflowMethod = WeldeniaLabel.Overflow.ResizeFreely;
		labelSubject.spacingX = 15;
		labelSubject.alignment = WeldeniaLabel.Alignment.LEFT;
		labelSubject.transform.localPosition = new Vector3(-GameModule.Instance.width / 2f + 40, GameModule.Instance.height / 2f - 40);
		// This second assignment wins, so the label ends up at depth 2.
		labelSubject.depth = 2;
		labelSubject.text = string.Empty;

		//닫기 버튼.
		UISprite close = NGUITools.AddChild<UISprite>(backSpr.gameObject);

		BoxCollider exCollider = close.gameObject.AddComponent<BoxCollider>();
		UIButton btnClose = close.gameObject.AddComponent<UIButton>();
		close.name = "BtnClose";
		close.atlas = atlas;
		close.spriteName = "close";
		close.MakePixelPerfect();

		// A fixed 120×120 hit area, whatever size the sprite is.
		exCollider.size = new Vector3(120, 120, 0);
		close.depth = 10;
		// Places the button in the top-right corner, 25 units in from both edges.
		close.transform.localPosition = new Vector3(GameModule.Instance.width / 2f - close.width / 2f - 25, GameModule.Instance.height / 2f - close.height / 2f - 25);
		btnClose.onClick.Add(new EventDelegate(Close));

		return true;
	}

	protected override void ResetScene()
	{
	}

	void Close()
	{
		SoundModule.Instance.PlayEffect("button01");
		PopThisScene();
		// Frees assets left unreferenced after the pop, then switches to the main menu music.
		Resources.UnloadUnusedAssets();
		SoundModule.Instance.SetBGM("mainmenu");
		SoundModule.Instance.PlayBGM(0, true);
	}
};
