/*
 * Scrolls credit text upward in time with the ending track, then fades the scene out and returns
 * to the title scene. BuildScene turns each line of a text asset into a label stacked downward and
 * sets the speed so the full height scrolls in the track's play time. Update runs a three-state
 * machine: scrolling, stopped and waiting for a click, and fading. Click and Skip change that
 * state; skipping multiplies both scroll speed and BGM pitch by the same factor, so the music
 * keeps pace with the text.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class StaffRollScene : Scene {
	public enum State {
		STAFFROLL_MOVE,
		STAFFROLL_MOVE_END,
		FADEOUT
	};

	private List<UILabel> listLabelStaffRoll = new List<UILabel>();
	private UILabel labelStaffroll = null;
	private GameObject panelStaffRoll = null;
	/// <summary>
	/// Sum of fontSize + spacingY over all lines; it is also the distance the panel travels.
	/// </summary>
	private int totalHeight = 0;
	private float speed = 0f;
	private readonly float skipSpeed = 8f;
	private float fadeTime = 2f;
	private bool canSkip = false;
	private bool isSkip = false;
	private float curTime = 0;
	private State state = State.STAFFROLL_MOVE;

	private StaffRollScene() {
		this.id = ID_TYPE.SCENE_STAFFROLL;
	}

	public bool IsStaffrollEnd {
		get {
			if (this.state == State.STAFFROLL_MOVE_END) {
				return true;
			} else {
				return false;
			}
		}
	}

	public bool CanSkip {
		get { return this.canSkip; }
	}

	public bool IsSkip {
		get { return this.isSkip; }
	}

	/// <summary>
	/// Adds the UIPanel used as this.panel, whose alpha is faded out in the FADEOUT state.
	/// </summary>
	public static StaffRollScene Create(GameObject parentObj) {
		StaffRollScene scene = NGUITools.AddChild<StaffRollScene>(parentObj);

		scene.panel = scene.gameObject.AddComponent<UIPanel>();

		return scene;
	}

	private void Awake() {
	}

	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void Update() {
		if (this.state == State.STAFFROLL_MOVE) {
			// A speed of 0 means either BuildScene has not run yet or the roll has already
			// stopped.
			if (this.panelStaffRoll != null && this.speed != 0f) {
				float tempSpeed = this.speed;

				if (this.isSkip) {
					tempSpeed *= skipSpeed;
				}
				this.panelStaffRoll.transform.localPosition = new Vector3(0f, this.panelStaffRoll.transform.localPosition.y + Time.deltaTime * (tempSpeed));

				// The panel starts at -height/2 and stops at totalHeight - height/2, so it moves
				// exactly totalHeight. With height 1080 and totalHeight 3000, it goes from -540 to
				// 2460.
				if (this.panelStaffRoll.transform.localPosition.y > (this.totalHeight - GameModule.Instance.height / 2f)) {
					this.panelStaffRoll.transform.localPosition = new Vector3(0, this.totalHeight - GameModule.Instance.height / 2f);
					this.speed = 0f;
					// While skipping, the roll goes straight to the fade; otherwise it stops and
					// waits for Click.
					if (this.isSkip) {
						this.FadeOutAndEnd();
					} else {
						this.state = State.STAFFROLL_MOVE_END;
					}
				}
			}
		} else if (this.state == State.FADEOUT) {
			this.curTime += Time.deltaTime;
			// Alpha falls linearly from 1 to 0 over fadeTime; after 0.5 s of the 2 s fade it is
			// 0.75.
			this.panel.alpha = 1 - (this.curTime / this.fadeTime);
			if (this.curTime > this.fadeTime) {
				this.panel.alpha = 0;
				SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_TITLE);
			}
		}
	}

	public override bool BuildScene() {
		SoundModule.Instance.SetBGM("too_dark_too_cool");
		SoundModule.Instance.PlayBGM(0f, false);
		float len = SoundModule.Instance.GetBGMPlayTime();

		TextAsset tempTextAsset = WeldeniaResources.Instance.Load<TextAsset>("UI/staffroll");
		var str = new StringReader(tempTextAsset.text);
		string line;
		this.totalHeight = 0;

		this.panelStaffRoll = NGUITools.AddChild(this.gameObject);
		int offset = 0;
		while((line = str.ReadLine()) != null) {
			int fontSize = 80;
			int spacingY = 10;
			string contents = string.Empty;

			// A line beginning with '{' sets its own font size. Substring(1, 3) takes the three
			// characters after the brace and splits them on '}', so "{60}Name" yields size 60 and
			// the text "Name". This needs at least four characters on the line. Empty lines still
			// add a blank 80-point slot.
			if (line.Length > 0) {
				if (line[0].Equals('{')) {
					string[] tempStr = line.Substring(1, 3).Split('}');
					fontSize = int.Parse(tempStr[0]);
					contents = line.Split('}')[1];
				} else {
					contents = line;
				}
			}
			totalHeight += fontSize + spacingY;

			UILabel label = NGUITools.AddChild<UILabel>(this.panelStaffRoll);
			label.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_MYEONGJO_BOLD);
			label.fontSize = fontSize;
			label.spacingY = 10;
			label.spacingX = 10;
			label.overflowMethod = UILabel.Overflow.ShrinkContent;
			label.width = GameModule.Instance.width;
			label.text = contents;
			label.depth = 3;
			// Centres each label in its own slot. The first 80-point line has a slot of 90, so the
			// label sits at -45 and the next slot starts at -90.
			label.transform.localPosition = new Vector3(0, offset - (fontSize + spacingY) / 2);

			offset -= fontSize + spacingY;

			this.listLabelStaffRoll.Add(label);
		}

		// The top of the text begins at the bottom edge of the screen, so the credits enter from
		// below.
		this.panelStaffRoll.transform.localPosition = new Vector3(0, -GameModule.Instance.height / 2f);

		this.speed = totalHeight / len;

		UI2DSprite logoObj = NGUITools.AddChild<UI2DSprite>(this.panelStaffRoll.gameObject);
		logoObj.sprite2D = WeldeniaResources.Instance.Load<Sprite>("Textures/blacklogo");
		logoObj.MakePixelPerfect();
		// At the stop position totalHeight - height/2, this logo's screen y becomes 0, so it ends
		// up centred.
		logoObj.transform.localPosition = new Vector3(0, -totalHeight + GameModule.Instance.height / 2f);
		logoObj.depth = 2;

		// A full-screen black sprite catches clicks; all of its button colours are black, so
		// hovering or pressing shows no change.
		UISprite tempSkipButton = NGUITools.AddChild<UISprite>(this.gameObject);
		tempSkipButton.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
		tempSkipButton.spriteName = "white";
		tempSkipButton.type = UIBasicSprite.Type.Sliced;
		tempSkipButton.border = new Vector4(1, 1, 1, 1);
		tempSkipButton.width = GameModule.Instance.width;
		tempSkipButton.height = GameModule.Instance.height;
		tempSkipButton.color = new Color(0, 0, 0);
		tempSkipButton.gameObject.AddComponent<BoxCollider>();
		tempSkipButton.ResizeCollider();
		UIButton tempButton = tempSkipButton.gameObject.AddComponent<UIButton>();
		tempButton.hover = new Color(0, 0, 0);
		tempButton.pressed = new Color(0, 0, 0);
		tempButton.disabledColor = new Color(0, 0, 0);
		tempButton.onClick.Add(new EventDelegate(this.Click));

		this.state = State.STAFFROLL_MOVE;

		return true;
	}

	public override void End() {
		base.End();

		SoundModule.Instance.StopBGM(0f);
	}

	protected override void ResetScene() {

	}

	/// <summary>
	/// Once the roll has stopped, a click fades out at once; while it is still scrolling, the
	/// message box asks first and calls FadeOutAndEnd by name.
	/// </summary>
	public void Click() {
		if (this.state == State.STAFFROLL_MOVE_END) {
			this.FadeOutAndEnd();
		} else {
			MessageBox.Create("스탭롤을 종료하시겠습니까.", MessageBox.TYPE.OK_CANCEL, this, "FadeOutAndEnd", 0f);
		}
	}

	/// <summary>
	/// Has an effect only while scrolling, so the pitch cannot change during the stop or the fade.
	/// </summary>
	public void Skip(bool val) {
		if (this.state == State.STAFFROLL_MOVE) {
			this.isSkip = val;

			if (this.isSkip) {
				SoundModule.Instance.SetBGMPitch(this.skipSpeed);
			} else {
				SoundModule.Instance.SetBGMPitch(1f);
			}
		}
	}

	/// <summary>
	/// Skip(false) must run before the state changes, because Skip ignores calls outside
	/// STAFFROLL_MOVE; reversing the order would leave the BGM pitch raised.
	/// </summary>
	private void FadeOutAndEnd() {
		this.Skip(false);
		this.state = State.FADEOUT;
	}
}
