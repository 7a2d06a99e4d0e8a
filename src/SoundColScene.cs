/*
 * Builds a scrollable two-column grid of music tiles and plays the matching track as background
 * music when a tile is clicked. Create adds the scene under a parent and calls Init, destroying
 * the object if Init fails. BuildScene draws a divider, a title and a clipped scroll panel filled
 * with one tile per entry of a track list, then adds a scroll bar. Each tile's GameObject is named
 * after its track file, and SelectSound reads that name back, so the name is the only link between
 * a tile and its track.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundColScene : CollectionScene {
	/// <summary>
	/// Pairs the track file name handed to SoundModule.SetBGM with the label text shown on that
	/// track's tile.
	/// </summary>
	private class SoundNamePair {
		public string FileName;
		public string Subject;

		public SoundNamePair(string filename, string subject) {
			this.FileName = filename;
			this.Subject = subject;
		}
	}

	private UIScrollView scroll = null;

	private SoundColScene() {
		this.id = ID_TYPE.SCENE_SOUNDCOL;
	}

	/// <summary>
	/// Returns null when Init fails, after destroying the new GameObject, so callers must check the
	/// result.
	/// </summary>
	public static SoundColScene Create(GameObject parent) {
		SoundColScene scene = NGUITools.AddChild<SoundColScene>(parent);

		if (!scene.Init()) {
			GameObject.Destroy(scene.gameObject);
			scene = null;
		}

		return scene;
	}

	public override bool BuildScene() {
		UIAtlas atlas = Resources.Load<UIAtlas>("UI/atlas0");

		base.BuildScene();

		UISprite line = NGUITools.AddChild<UISprite>(this.window.gameObject);
		line.atlas = atlas;
		line.spriteName = "white";
		line.type = UIBasicSprite.Type.Sliced;
		line.border = new Vector4(1, 1, 1, 1);
		line.width = 2;
		line.height = 1030;
		line.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.25f, 0);
		line.depth = 13;
		line.name = "line";
		line.color = new Color(44f / 255f, 203f / 255f, 175f / 255f);

		UISprite Soundtit = NGUITools.AddChild<UISprite>(this.gameObject);
		Soundtit.atlas = Resources.Load<UIAtlas>("UI/subjects");
		Soundtit.spriteName = "ui_title_sound";
		Soundtit.MakePixelPerfect();
		Soundtit.depth = 2;
		// Anchors the title to the top-left corner: half the screen is subtracted and half the
		// sprite added back, so the sprite's left and top edges sit 20 units in from the screen
		// edges.
		Soundtit.transform.localPosition = new Vector3(-GameModule.Instance.width / 2 + Soundtit.width / 2 +20, GameModule.Instance.height / 2 - Soundtit.height / 2 - 20);

		// List order fixes the layout: entry i goes to column i % 2 and row i / 2.
		List<SoundNamePair> tempList = new List<SoundNamePair>();
		tempList.Add(new SoundNamePair("anger", "분노"));
		tempList.Add(new SoundNamePair("battle", "결전 배틀"));
		tempList.Add(new SoundNamePair("chase", "긴박감 추격"));
		tempList.Add(new SoundNamePair("comic", "코믹"));
		tempList.Add(new SoundNamePair("daily", "일상"));
		tempList.Add(new SoundNamePair("execution", "처형"));
		tempList.Add(new SoundNamePair("horror", "공포"));
		tempList.Add(new SoundNamePair("kanasii", "슬픔"));
		tempList.Add(new SoundNamePair("lonely", "쓸쓸고독"));
		tempList.Add(new SoundNamePair("mainmenu", "메인메뉴"));
		tempList.Add(new SoundNamePair("mess", "엉망진창"));
		tempList.Add(new SoundNamePair("recall", "회상"));
		tempList.Add(new SoundNamePair("resolution", "해결 자백"));
		tempList.Add(new SoundNamePair("reversal", "반전"));
		tempList.Add(new SoundNamePair("shogeki", "충격"));
		tempList.Add(new SoundNamePair("suspense", "서스펜스"));
		tempList.Add(new SoundNamePair("tension", "긴장 불안감"));
		tempList.Add(new SoundNamePair("weirdness", "기괴함"));
		tempList.Add(new SoundNamePair("yukai", "유쾌"));
		tempList.Add(new SoundNamePair("rednight", "오프닝 ~빨간밤~"));
		tempList.Add(new SoundNamePair("too_dark_too_cool", "엔딩 ~Too dark Too cool~"));

		UIPanel itemPanel = NGUITools.AddChild<UIPanel>(this.window.gameObject);
		itemPanel.clipping = UIDrawCall.Clipping.SoftClip;
		// With 21 entries, 90 * 22 / 2 = 990, so the clip centre is at local y 528 while the panel
		// sits at y -528. The two offsets cancel, so the 1920 by 900 visible area stays centred on
		// the window.
		itemPanel.baseClipRegion = new Vector4(0, -462 + 90 * (tempList.Count + 1) / 2, 1920, 900);
		itemPanel.clipSoftness = new Vector2(0, 4);
		itemPanel.depth = this.panel.depth + 1;
		itemPanel.transform.localPosition = new Vector3(GameModule.Instance.width * 0.1f, 462 - 90 * (tempList.Count + 1) / 2);

		UIScrollView tempScrollView = itemPanel.gameObject.AddComponent<UIScrollView>();
		tempScrollView.movement = UIScrollView.Movement.Vertical;
		tempScrollView.disableDragIfFits = true;

		// An invisible full-screen collider below the tiles forwards drags to the scroll view, so
		// dragging in the gaps between tiles also scrolls the list.
		UI2DSprite checkColliderObj = NGUITools.AddChild<UI2DSprite>(this.window.gameObject);
		checkColliderObj.sprite2D = Resources.Load<Sprite>("Textures/blank");
		checkColliderObj.width = GameModule.Instance.width;
		checkColliderObj.height = GameModule.Instance.height;
		checkColliderObj.gameObject.AddComponent<BoxCollider>();
		checkColliderObj.ResizeCollider();
		checkColliderObj.depth = 3;
		UIDragScrollView tempDragScrollView = checkColliderObj.gameObject.AddComponent<UIDragScrollView>();
		tempDragScrollView.scrollView = tempScrollView;
		
		for (int i = 0; i < tempList.Count; i++) {
			UISprite sprite = NGUITools.AddChild<UISprite>(tempScrollView.gameObject);
			sprite.atlas = atlas;
			sprite.spriteName = "backIconSmall";
			sprite.type = UIBasicSprite.Type.Sliced;
			sprite.width = (int)(GameModule.Instance.width * 0.30677f);
			sprite.height = 147;
			sprite.depth = 3;
			// Columns sit at -0.1724 and +0.1724 of the screen width. Rows are 180 apart, starting
			// at 990 - 90 = 900 for 21 entries, so the last row (i = 20) lands at -900.
			sprite.transform.localPosition = new Vector3(-(0.1724f * GameModule.Instance.width) + 0.3448f * GameModule.Instance.width * (i % 2), ((tempList.Count + 1) / 2) * 90 - 90 - 180 * (i / 2));

			int tempBoxWidth = (int)(GameModule.Instance.width * 0.30677f);
			UISprite tempBox = NGUITools.AddChild<UISprite>(sprite.gameObject);
			tempBox.atlas = atlas;
			tempBox.spriteName = "white";
			tempBox.type = UIBasicSprite.Type.Sliced;
			tempBox.border = new Vector4(1, 1, 1, 1);
			// The overlay is almost fully transparent; defaultColor and hover reuse that colour,
			// so a tile only visibly changes while it is pressed.
			tempBox.color = new Color(44f / 255f, 203f / 255f, 175f / 255f, 1f / 255f);
			tempBox.width = (int)(GameModule.Instance.width * 0.30677f);
			tempBox.height = 147;
			tempBox.gameObject.AddComponent<BoxCollider>();
			tempBox.ResizeCollider();
			// Each tile needs its own drag forwarder, because its collider catches the press
			// before the full-screen collider does.
			tempDragScrollView = tempBox.gameObject.AddComponent<UIDragScrollView>();
			tempDragScrollView.scrollView = tempScrollView;
			UIButton tempButton = tempBox.gameObject.AddComponent<UIButton>();
			tempButton.defaultColor = tempBox.color;
			tempButton.pressed = new Color(44f / 255f, 203f / 255f, 175f / 255f, 0.5f);
			tempButton.hover = tempBox.color;
			tempBox.depth = 5;

			// Passes the tile's own GameObject as the argument to SelectSound. The delegate finds
			// SelectSound by its name string, so renaming that method breaks every tile.
			EventDelegate.Parameter p = new EventDelegate.Parameter();
			p.obj = tempBox.gameObject;
			p.expectedType = typeof(GameObject);
			EventDelegate tempDelegate = new EventDelegate(this, "SelectSound");
			tempDelegate.parameters[0] = p;
			tempButton.onClick.Add(tempDelegate);

			// SelectSound uses this name as the BGM key.
			tempBox.name = tempList[i].FileName;

			WeldeniaLabel label = NGUITools.AddChild<WeldeniaLabel>(sprite.gameObject);
			label.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
			label.fontSize = 46;
			label.width = (int)(GameModule.Instance.width * 0.3f);
			label.height = 50;
			label.depth = 4;
			label.transform.localPosition = new Vector3(0, 0);
			label.text = tempList[i].Subject;
		}

		UIScrollBar scrollBar = NGUITools.AddChild<UIScrollBar>(this.window.gameObject);
		scrollBar.transform.localPosition = new Vector3(GameModule.Instance.width * 0.463f, 0);
		UISprite barForeground = NGUITools.AddChild<UISprite>(scrollBar.gameObject);
		barForeground.atlas = Resources.Load<UIAtlas>("UI/atlas0");
		barForeground.spriteName = "scrollbar";
		barForeground.type = UIBasicSprite.Type.Sliced;
		barForeground.width = 14;
		barForeground.height = 784;
		barForeground.depth = 5;
		UISprite barBackground = NGUITools.AddChild<UISprite>(scrollBar.gameObject);
		barBackground.atlas = Resources.Load<UIAtlas>("UI/atlas0");
		barBackground.spriteName = "scrollframe";
		barBackground.type = UIBasicSprite.Type.Sliced;
		barBackground.width = 30;
		barBackground.height = 800;
		barBackground.depth = 6;

		// The thin track sprite is the moving thumb and the wider frame is the background.
		scrollBar.foregroundWidget = barForeground;
		scrollBar.backgroundWidget = barBackground;
		scrollBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;

		// Linking the scroll bar and then calling ResetPosition moves the content back to its
		// start.
		tempScrollView.verticalScrollBar = scrollBar;
		tempScrollView.ResetPosition();
		
		return true;
	}

	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void Update() {
	}

	/// <summary>
	/// Plays the click effect, then switches the BGM to the track named by the clicked tile's
	/// GameObject.
	/// </summary>
	void SelectSound(GameObject obj) {
		SoundModule.Instance.PlayEffect("button01");
		SoundModule.Instance.SetBGM(obj.name);
		SoundModule.Instance.PlayBGM(0f, false);
		
	}
}
