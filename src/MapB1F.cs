/*
 * Builds the basement map panel the same way as the other floor maps, keeping stage records whose
 * Level is "지하". Each one becomes an opaque grey sprite placed directly on the 2048x2048
 * background, with its label as a child. Each sprite's name holds its index in listStageInfo.
 * Click stores that index and asks for confirmation, and Move uses it to load the stage's script
 * and close the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapB1F : Map {
	
	/// <summary>
	/// Set by Click and read by Move, so Move relies on Click having run first.
	/// </summary>
	private int infoIdx = -1;
	List<LeStageInfomation> listStageInfo = new List<LeStageInfomation>();

	private MapB1F() {
		floorType = FLOOR.B1F;
	}
	public static MapB1F Create(GameObject parent) {
		MapB1F script = NGUITools.AddChild<MapB1F>(parent);
		if (!script.Init()) {
			GameObject.Destroy(script.gameObject);
			script = null;
		}
		return script;
	}

	private bool Init() {
		panel = this.gameObject.AddComponent<UIPanel>();
		UIScrollView scrollView = this.gameObject.AddComponent<UIScrollView>();

		// For a screen width of 1920 the clip width is about 1294 - 20 = 1274, with a height of
		// 880.
		panel.baseClipRegion = new Vector4(0.0f, 0.0f, GameModule.Instance.width * 0.67396f - 20f, 880f);
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.clipSoftness = new Vector2(10.0f, 10.0f);
		scrollView.movement = UIScrollView.Movement.Unrestricted;

		panel.name = "MapPanel";

		sprMapBack = NGUITools.AddChild<UISprite>(panel.gameObject);
		sprMapBack.gameObject.AddComponent<BoxCollider>();
		UIDragScrollView dragView = sprMapBack.gameObject.AddComponent<UIDragScrollView>();

		sprMapBack.atlas = Resources.Load<UIAtlas>("map/atlas0");
		sprMapBack.spriteName = "b1f";
		sprMapBack.width = 2048;
		sprMapBack.height = 2048;
		sprMapBack.ResizeCollider();
		
		dragView.scrollView = scrollView;

		UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
		Font font = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);

		string[] stageIDs = LeStageInfomationSaveHelper.Instance.GetStageIDList();
		
		foreach (string id in stageIDs) {
			LeStageInfomation stageInfo = LeStageInfomationSaveHelper.Instance.GetStageInfomation(id);
			// Records below INVISIBLE or without a Level are skipped.
			if (stageInfo.Visibility < LeVisibility.INVISIBLE) continue;
			if (stageInfo.Level == null) continue;
			if (stageInfo.Level.Equals("지하") == true) {
				UISprite sprBack = NGUITools.AddChild<UISprite>(sprMapBack.gameObject);
				sprBack.atlas = atlas;
				sprBack.spriteName = "white";
				sprBack.type = UIBasicSprite.Type.Sliced;
				sprBack.color = new Color(0.4509804f, 0.5137255f, 0.6078432f);

				// Locations are doubled for the 2048-pixel background: a location width of 150
				// gives a 300-wide sprite.
				sprBack.transform.localPosition = new Vector3(stageInfo.Location.x * 2.0f, stageInfo.Location.y * 2.0f);
				sprBack.width = (int)(stageInfo.Location.width * 2.0f);
				sprBack.height = (int)(stageInfo.Location.height * 2.0f);
				sprBack.depth = 1;

				// Only records above GONE become tappable. No hover or pressed colors are set
				// here.
				if (stageInfo.Visibility > LeVisibility.GONE) {
					sprBack.gameObject.AddComponent<BoxCollider>();
					sprBack.ResizeCollider();
					UIButton btn = sprBack.gameObject.AddComponent<UIButton>();

					btn.tweenTarget = null;

					// Records above INVISIBLE and below 4 route the tap to Click with this sprite.
					// Other tappable records show the closed-area notice.
					if (stageInfo.Visibility > LeVisibility.INVISIBLE && stageInfo.Visibility < 4) {
						EventDelegate.Parameter param = new EventDelegate.Parameter();
						param.obj = sprBack.gameObject;
						param.expectedType = typeof (GameObject);
						EventDelegate eventDelegate = new EventDelegate (this, "Click");
						eventDelegate.parameters [0] = param;
						btn.onClick.Add (eventDelegate);
					}
					else {
						EventDelegate eventDelegate = new EventDelegate(this, "MoveToClosed");
						btn.onClick.Add(eventDelegate);
					}
				}

				WeldeniaLabel label = NGUITools.AddChild<WeldeniaLabel>(sprBack.gameObject);
				label.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
				label.fontSize = 35;
				label.width = sprBack.width - 10;
				label.height = sprBack.height - 10;
				label.depth = sprBack.depth + 1;

				// The name appears only above VISIBLE. Otherwise "?" is shown.
				if(stageInfo.Visibility > LeVisibility.VISIBLE) {
					label.text = stageInfo.Name;

					// Each backslash becomes a newline, and no newline is added after the final
					// part.
					string[] arText = label.text.Split(new char[] { '\\' });
					if(arText.Length > 1) {
						label.text = string.Empty;
						for(int i = 0; i < arText.Length; i++) {
							label.text += arText[i];
							if(i == arText.Length - 1) break;
							else label.text += '\n';
						}
					}
				} else {
					label.text = "?";
				}

				// Set before Add, so the name matches the record's list index that Click parses.
				sprBack.name = (listStageInfo.Count).ToString();
				listStageInfo.Add(stageInfo);
			}
		}
		
		return true;
	}
	
	void Start() {
	}
	
	void Update() {
	}
	
	void Click(GameObject objIdx) {
		SoundModule.Instance.PlayEffect ("button04");
		infoIdx = int.Parse (objIdx.name);
		MessageBox.Create("이동하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Move");
	}
	
	void MoveToClosed() {
		SoundModule.Instance.PlayEffect ("button01");
		MessageBox.Create("현재는 이동할 수\n없는 구역입니다.", MessageBox.TYPE.OK);
	}
	
	void Move() {
		if (listStageInfo [infoIdx].Visibility == LeVisibility.VISIBLE)
			listStageInfo [infoIdx].Visibility = LeVisibility.MEMORIZED;
		GameModule.Instance.Camera.transform.localPosition = new Vector3 (0.0f, 0.0f);
		// The popup is closed and the game unpaused before Action starts the loaded script.
		GameModule.Instance.LoadScript (LeScriptContainer.Instance [listStageInfo [infoIdx].ScriptCode]);
		SceneMgr.Instance.EndPopScene ();
		GameModule.Instance.Pause = false;
		GameModule.Instance.Action ();
	}
}
