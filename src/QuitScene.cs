/*
 * Popup that asks whether to quit the game. Create only adds the panel and leaves the object
 * inactive. BuildScene activates it and builds a half-transparent full-screen backdrop, an 800x500
 * window, a prompt label and YES and NO buttons. YES calls Application.Quit. NO unpauses the game
 * and pops this popup. ResetScene tears the popup down with End and builds it again.
 */
using UnityEngine;

public class QuitScene : PopScene {

	private QuitScene() {
		id = ID_TYPE.SCENE_QUIT;
	}

	public static  QuitScene Create(GameObject parentObj) {
		QuitScene script = NGUITools.AddChild<QuitScene>(parentObj);
		script.panel = script.gameObject.AddComponent<UIPanel>();
		// Kept inactive until BuildScene turns it on, so nothing shows before then.
		script.gameObject.SetActive (false);
		return script;
	}

	public override bool BuildScene() {
		//종료 메시지 박스 - 더블 체크

		this.gameObject.SetActive (true);

		UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
		Font font = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);

		UISprite back = NGUITools.AddChild<UISprite>(this.gameObject);
		back.atlas = atlas;
		back.spriteName = "white";
		// Half-transparent black dims the screen behind the window.
		back.color = new Color (0.0f, 0.0f, 0.0f, 0.5f);
		back.type = UIBasicSprite.Type.Sliced;
		back.width = GameModule.Instance.width;
		back.height = GameModule.Instance.height;
		// The collider is sized after width and height, so the full-screen back catches taps
		// meant for what is underneath.
		back.gameObject.AddComponent<BoxCollider> ();
		back.ResizeCollider ();
		back.name = "Back";
		// Depths stack backdrop 0, window 1, prompt and buttons 2, button labels 3.
		back.depth = 0;

		UISprite window = NGUITools.AddChild<UISprite>(this.gameObject);
		window.atlas = atlas;
		window.spriteName = "back2";
		window.type = UIBasicSprite.Type.Sliced;
		window.width = 800;
		window.height = 500;
		window.name = "Window";
		window.depth = 1;

		WeldeniaLabel quitText = NGUITools.AddChild<WeldeniaLabel>(window.gameObject);
		quitText.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		quitText.fontSize = 60;
		quitText.depth = 2;
		quitText.width = window.width - 40;
		quitText.height = 150;
		// ShrinkContent scales the prompt down if it does not fit the 760x150 area.
		quitText.overflowMethod = WeldeniaLabel.Overflow.ShrinkContent;
		quitText.spacingX = 15;
		quitText.transform.localPosition = new Vector3 (0.0F, 100.0f);
		quitText.text = "종료하시겠습니까?";

		UISprite yesButton = NGUITools.AddChild<UISprite>(window.gameObject);
		yesButton.atlas = atlas;
		yesButton.spriteName = "button1";
		yesButton.name = "Yes";
		yesButton.type = UIBasicSprite.Type.Sliced;
		yesButton.depth = 2;


		yesButton.width = 250;
		yesButton.height = 150;
		// The buttons sit 170 units left and right of the window center, 80 below it.
		yesButton.transform.localPosition = new Vector3 (-170.0F, -80.0f);
		yesButton.gameObject.AddComponent<BoxCollider>();
		yesButton.ResizeCollider();
		UIButton yes_btn = yesButton.gameObject.AddComponent<UIButton>();
		yes_btn.onClick.Add (new EventDelegate (QuitGame));

		WeldeniaLabel yesText = NGUITools.AddChild<WeldeniaLabel>(yesButton.gameObject);
		yesText.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		yesText.fontSize = 50;
		yesText.width = yesButton.width;
		yesText.height = yesButton.height;
		yesText.depth = 3;
		yesText.text = "YES";

		UISprite noButton = NGUITools.AddChild<UISprite>(window.gameObject);
		noButton.atlas = atlas;
		noButton.spriteName = "button1";
		noButton.name = "No";
		noButton.type = UIBasicSprite.Type.Sliced;
		noButton.depth = 2;


		noButton.width = 250;
		noButton.height = 150;
		noButton.transform.localPosition = new Vector3 (170.0F, -80.0f);
		noButton.gameObject.AddComponent<BoxCollider>();
		noButton.ResizeCollider();
		UIButton no_btn = noButton.gameObject.AddComponent<UIButton>();
		no_btn.onClick.Add (new EventDelegate (EraseQuitScene));

		WeldeniaLabel noText = NGUITools.AddChild<WeldeniaLabel>(noButton.gameObject);
		noText.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		noText.fontSize = 50;
		noText.width = noButton.width;
		noText.height = noButton.height;
		noText.depth = 3;
		noText.text = "NO";

		return true;
	}

	protected override void ResetScene() {
		// End runs before BuildScene, so a reset does not stack a second copy of the widgets.
		End ();

		BuildScene ();
	}

	public void QuitGame() {
		SoundModule.Instance.PlayEffect ("button01");
		Application.Quit();
	}

	public void EraseQuitScene() 
	{
		SoundModule.Instance.PlayEffect ("button01");
		// Unpausing before popping lets play resume once the popup closes.
		GameModule.Instance.Pause = false;
		PopThisScene ();
	}
}
