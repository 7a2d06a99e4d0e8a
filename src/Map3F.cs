/*
 * Builds a scrollable, soft-clipped map panel for one floor and turns matching stage records into
 * tappable areas on a 2048x2048 background. Init walks every stage ID, keeps records whose Level
 * is "3층", and stores each in listStageInfo with its list index written into the area sprite's
 * name. A tap on an open area runs Click, which saves that index in infoIdx and asks for
 * confirmation. The confirmation calls Move, which reads the same index to load the stage's script
 * and close the popup.
 */
using UnityEngine;

using System.Collections.Generic;

public class Map3F : Map {

	/// <summary>
	/// Index into listStageInfo of the area last tapped. Click sets it and Move reads it, so Move
	/// relies on Click having run first.
	/// </summary>
	private int infoIdx = -1;
	/// <summary>
	/// Stage records placed on this floor, in placement order. A record's position here equals the
	/// number stored in its area sprite's name.
	/// </summary>
	List<LeStageInfomation> listStageInfo = new List<LeStageInfomation>();

	private Map3F() {
		floorType = FLOOR.G3F;
	}
	/// <summary>
	/// Adds the map as a child of parent and builds it. If Init returns false, the new object is
	/// destroyed and null is returned.
	/// </summary>
	public static Map3F Create(GameObject parent) {
		Map3F script = NGUITools.AddChild<Map3F>(parent);
		if (!script.Init()) {
			GameObject.Destroy(script.gameObject);
			script = null;
		}
		return script;
	}

	private bool Init() {
		panel = this.gameObject.AddComponent<UIPanel>();
		UIScrollView scrollView = this.gameObject.AddComponent<UIScrollView>();

		// Clip width follows the screen width: for a width of 1920 it is 1920 * 0.67396 - 20,
		// about 1274, with a fixed height of 880.
		panel.baseClipRegion = new Vector4(0.0f, 0.0f, GameModule.Instance.width * 0.67396f - 20f, 880f);
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.clipSoftness = new Vector2(10.0f, 10.0f);
		scrollView.movement = UIScrollView.Movement.Unrestricted;

		panel.name = "MapPanel";

		sprMapBack = NGUITools.AddChild<UISprite>(panel.gameObject);
		// The background needs a collider so drags on empty map space reach UIDragScrollView and
		// move the scroll view.
		sprMapBack.gameObject.AddComponent<BoxCollider>();
		UIDragScrollView dragView = sprMapBack.gameObject.AddComponent<UIDragScrollView>();

		sprMapBack.atlas = Resources.Load<UIAtlas>("map/atlas0");
		sprMapBack.spriteName = "3f";
		sprMapBack.width = 2048;
		sprMapBack.height = 2048;
		sprMapBack.ResizeCollider();

		dragView.scrollView = scrollView;

		UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
		Font font = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);

		string[] stageIDs = LeStageInfomationSaveHelper.Instance.GetStageIDList();
		Debug.Log("Stage Length : " + stageIDs.Length);

		for(int i = 0; i < stageIDs.Length; ++i) {
			LeStageInfomation stageInfo = LeStageInfomationSaveHelper.Instance.GetStageInfomation(stageIDs[i]);
			// Records below INVISIBLE and records with no Level are left off the map.
			if (stageInfo.Visibility < LeVisibility.INVISIBLE) continue;
			if (stageInfo.Level == null) continue;
			if (stageInfo.Level.Equals("3층") == true) {
				GameObject area = NGUITools.AddChild(sprMapBack.gameObject);

				// Stored locations are doubled to fit the 2048-pixel background, so a location x
				// of 100 places the area at 200.
				area.transform.localPosition = new Vector3(stageInfo.Location.x * 2.0f, stageInfo.Location.y * 2.0f);

				UISprite sprBack = NGUITools.AddChild<UISprite>(area);
				sprBack.atlas = atlas;
				sprBack.spriteName = "white";
				sprBack.type = UIBasicSprite.Type.Sliced;
				// Alpha is about 1/255, so the area is nearly invisible until pressed, when the
				// pressed color raises alpha to 1.
				sprBack.color = new Color(0.17254902f, 0.79607844f, 0.6862745f, 0.003921569f);
				sprBack.width = (int)(stageInfo.Location.width * 2.0f);
				sprBack.height = (int)(stageInfo.Location.height * 2.0f);
				sprBack.depth = 1;

				// Only records above GONE get a collider and button. Others are drawn but take no
				// taps.
				if (stageInfo.Visibility > LeVisibility.GONE) {
					sprBack.gameObject.AddComponent<BoxCollider>();
					sprBack.ResizeCollider();
					UIButton btn = sprBack.gameObject.AddComponent<UIButton>();

					btn.tweenTarget = null;
					btn.hover = new Color(0.17254902f, 0.79607844f, 0.6862745f, 0.003921569f);
					btn.pressed = new Color(0.17254902f, 0.79607844f, 0.6862745f, 1f);
					btn.disabledColor = new Color(0.17254902f, 0.79607844f, 0.6862745f, 1f);

					// Records above INVISIBLE and below 4 pass this sprite's GameObject to Click.
					// The other tappable ones only show the closed-area notice.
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

				WeldeniaLabel label = NGUITools.AddChild<WeldeniaLabel>(area);
				label.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
				label.fontSize = 30;
				label.width = sprBack.width - 10;
				label.height = sprBack.height - 10;
				label.depth = sprBack.depth + 1;

				if(stageInfo.Visibility > LeVisibility.VISIBLE) {
					label.text = stageInfo.Name;
					
					// A backslash in the name marks a line break: "A\B" becomes "A", newline, "B",
					// with no newline after the last part.
					string[] arText = label.text.Split(new char[] { '\\' });
					if(arText.Length > 1) {
						label.text = string.Empty;
						for(int j = 0; j < arText.Length; j++) {
							label.text += arText[j];
							if(j == arText.Length - 1) break;
							else label.text += '\n';
						}
					}
				} else {
					label.text = "?";
				}

				// The name is set to Count before Add, so it equals this record's index in
				// listStageInfo.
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
		// The message box gets this object and the method name Move as its callback.
		MessageBox.Create("이동하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Move");
	}

	void MoveToClosed() {
		SoundModule.Instance.PlayEffect ("button01");
		MessageBox.Create("현재는 이동할 수\n없는 구역입니다.", MessageBox.TYPE.OK);
	}

	void Move() {
		// A VISIBLE record becomes MEMORIZED once entered. Other values are left as they are.
		if (listStageInfo [infoIdx].Visibility == LeVisibility.VISIBLE)
			listStageInfo [infoIdx].Visibility = LeVisibility.MEMORIZED;
		GameModule.Instance.Camera.transform.localPosition = new Vector3 (0.0f, 0.0f);
		GameModule.Instance.LoadScript (LeScriptContainer.Instance [listStageInfo [infoIdx].ScriptCode]);
		SceneMgr.Instance.EndPopScene ();
		GameModule.Instance.Pause = false;
		GameModule.Instance.Action ();
	}

}
