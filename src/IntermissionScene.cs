/*
 * Builds three layers under one panel (a tiled backdrop, a label on it, and a blank sprite over
 * both), and the top layer's click handler reads the current chapter index to choose the next
 * scene.
 */
using UnityEngine;

/// <summary>
/// Full-screen card that EndingScene opens between chapters; a tap goes on to the next chapter's
/// title card. On the device the next chapter must be allowed by the store, as EndingScene and
/// TitleScene.ChTitle check; otherwise the tap opens the shop instead.
/// </summary>
public class IntermissionScene : Scene
{
	/// <summary>
	/// Set in BuildScene; the button on the top layer, whose onClick runs Click.
	/// </summary>
	UIButton btnScreen;

	private IntermissionScene()
	{
		id = ID_TYPE.SCENE_INTERMISSION;
	}

	public static IntermissionScene Create(GameObject parentObj)
	{
		IntermissionScene scene = NGUITools.AddChild<IntermissionScene>(parentObj);
		scene.panel = scene.gameObject.AddComponent<UIPanel>();
		return scene;
	}

	public override bool BuildScene()
	{
		UISprite backImg = NGUITools.AddChild<UISprite>(gameObject);
		backImg.name = "back";
		backImg.atlas = Resources.Load<UIAtlas>("UI/title");
		backImg.spriteName = "title00.jpg";
		backImg.type = UIBasicSprite.Type.Tiled;
		backImg.width = GameModule.Instance.width;
		backImg.height = GameModule.Instance.height;
		backImg.depth = 0;

		UILabel labelNext = NGUITools.AddChild<UILabel>(backImg.gameObject);
		labelNext.name = "labelNext";
		labelNext.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		labelNext.overflowMethod = UILabel.Overflow.ResizeFreely;
		labelNext.fontSize = 50;
		labelNext.depth = 1;
		labelNext.text = "다음 장으로";

		// 스크린 버튼.
		UISprite screenBtn = NGUITools.AddChild<UISprite>(gameObject);
		screenBtn.name = "screen";
		screenBtn.atlas = Resources.Load<UIAtlas>("UI/atlas0");
		screenBtn.spriteName = "blank";
		screenBtn.width = GameModule.Instance.width;
		screenBtn.height = GameModule.Instance.height;
		// Depth 2 keeps this blank sprite above the backdrop (0) and label (1), so its collider
		// takes a tap anywhere on the screen.
		screenBtn.depth = 2;
		screenBtn.gameObject.AddComponent<BoxCollider>();
		// Runs after width and height are set, so the new collider takes the full-screen size.
		screenBtn.ResizeCollider();
		btnScreen = screenBtn.gameObject.AddComponent<UIButton>();
		btnScreen.onClick.Add(new EventDelegate(Click));

		return true;
	}

	protected override void ResetScene()
	{
	}

	void Click()
	{
		// For example, from chapter 2 this is 3, the value used for both the permission check and
		// the title card.
		int nextChapter = LEngine.Instance.CurrentChapterIndex + 1;

		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (!NativeBridge.Instance.HasPermission(nextChapter))
			{
				SceneMgr.Instance.PopScene(ID_TYPE.SCENE_SHOP);
				(SceneMgr.Instance.CurScene as ShopScene).SelectTap(ShopScene.Tap.Normal);
				// Returning here skips the button sound and the move to the chapter title.
				return;
			}
		}

		SoundModule.Instance.PlayEffect("button01");
		// SetChapterID comes after ChangeScene because it is called on whichever scene is current.
		SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_CHTITLE);
		(SceneMgr.Instance.CurScene as ChTitleScene).SetChapterID(nextChapter);
	}
}
