/*
 * Opening scene that shows a full-screen black sprite and moves on to the title scene. BuildScene
 * starts the opening BGM and makes the sprite a button that calls Skip. Update also calls Skip on
 * every frame it runs. Skip switches to the title scene and shows a notice only once, tracked by
 * IsSkipOpening.
 */
using UnityEngine;

public class OpeningScene : Scene {

	private bool isSoundPlay;
	UI2DSprite openingSprite;

	private float curTime = 0.0f;
	private bool isPlay = false;
	private float delay = 0.5f;

	private OpeningScene() {
		id = ID_TYPE.SCENE_OP;
	}
	
	public static OpeningScene Create(GameObject parentObj) {
		OpeningScene script = NGUITools.AddChild<OpeningScene>(parentObj);
		if(!script.Init()) {
			script.Release();
			script = null;
		}
		
		return script;
	}
	
	private bool Init() {
		panel = this.gameObject.AddComponent<UIPanel>();
		return true;
	}
	
	public override bool BuildScene() {

		SoundModule.Instance.SetBGM ("opening");
		openingSprite = NGUITools.AddChild<UI2DSprite>(this.gameObject);
		openingSprite.sprite2D = Resources.Load<Sprite>("Textures/white");
		openingSprite.color = new Color(0, 0, 0);
		openingSprite.width = 1920;
		openingSprite.height = 1080;
		openingSprite.gameObject.AddComponent<BoxCollider>();
		// The collider is sized to the 1920x1080 sprite so a tap anywhere skips.
		openingSprite.ResizeCollider();

		UIButton btn = openingSprite.gameObject.AddComponent<UIButton>();
		btn.onClick.Add(new EventDelegate(Skip));
		// All button colors are black, so pressing or hovering does not change how the screen
		// looks.
		btn.pressed = new Color(0, 0, 0);
		btn.hover = new Color(0, 0, 0);
		btn.disabledColor = new Color(0, 0, 0);
		return true;
	}
	
	protected override void ResetScene() {
	}
	
	void Start() {
	}
	
	void Update() {
		curTime += Time.deltaTime;
		if(curTime > delay && !isPlay) {
			isPlay = true;
		}
		isSoundPlay = true;
		SoundModule.Instance.PlayBGM(0.0f, false);
		Skip ();
	}

	void Skip() {
		SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_TITLE);

		UnityEngine.Resources.UnloadUnusedAssets ();

		// Setting IsSkipOpening after the notice keeps it from appearing on later calls.
		if (!LeEnvironment.Instance.IsSkipOpening) {
			MessageBox.Create(800, 500, 38, "전 편의 엔딩 세이프 파일을 로드하여,\n다음 편을 플레이할 수 있습니다.\n로드된 세이브 파일의\n플레이 정보가 연동합니다.", MessageBox.TYPE.OK);

			LeEnvironment.Instance.IsSkipOpening = true;
		}
	}
}
