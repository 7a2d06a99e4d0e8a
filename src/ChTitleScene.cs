/*
 * Chapter title card that fades in, waits for a tap, then fades out before the chapter starts.
 * Create attaches the scene with a panel, and BuildScene builds the background and two labels and
 * starts at alpha 0 in the IN state. SetChapterID fills the text and stores the id, and it needs
 * the labels, so it must follow BuildScene. Update steps through IN → STAY → OUT → END using the
 * panel alpha. A full-screen button added at the end of fade-in switches to OUT, and END changes
 * to the game scene and loads the stored chapter.
 */
using UnityEngine;

public class ChTitleScene : Scene
{
	enum FadeState
	{
		IN, STAY, OUT, END
	};

	UILabel labelChapterDesc;
	UILabel labelChapterName;
	UIButton btnScreen;

	private float curTime;
	float effectTime = 1.0f;
	FadeState fadeState;
	int curStartChapterId;

	private ChTitleScene()
	{
		id = ID_TYPE.SCENE_CHTITLE;
	}

	public static ChTitleScene Create(GameObject parentObj)
	{
		ChTitleScene go = NGUITools.AddChild<ChTitleScene>(parentObj);
		go.panel = go.gameObject.AddComponent<UIPanel>();
		return go;
	}

	void Awake()
	{
		// The game module is paused as soon as this component exists.
		GameModule.Instance.Pause = true;
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (fadeState)
		{
		case FadeState.IN:
			{
				curTime += Time.deltaTime;
				// Alpha equals the seconds elapsed, so with effectTime 1 it reaches full after one
				// second.
				float alpha = curTime;
				if (curTime > effectTime)
				{
					alpha = effectTime;
					fadeState = FadeState.STAY;
					// Resetting the timer lets OUT start from full alpha.
					curTime = 0;
					// The tap button is added only now, so taps during the fade-in do nothing.
					SetScreenBtn();
				}
				panel.alpha = alpha;
			}
			break;
		case FadeState.OUT:
			{
				curTime += Time.deltaTime;
				// Alpha falls from 1 to 0 over effectTime.
				float alpha = effectTime - curTime;
				if (curTime > effectTime)
				{
					alpha = 0;
					fadeState = FadeState.END;
				}
				panel.alpha = alpha;
			}
			break;
		// STAY has no case, so Update waits there until Click switches to OUT.
		case FadeState.END:
			{
				SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_GAME);
				LEngine.Instance.LoadChapter(curStartChapterId);
			}
			break;
		}
	}

	public override bool BuildScene()
	{
		//배경판.
		UISprite backImg = NGUITools.AddChild<UISprite>(this.gameObject);
		backImg.name = "back";
		backImg.atlas = Resources.Load<UIAtlas>("UI/title");
		backImg.spriteName = "title00.jpg";
		backImg.type = UIBasicSprite.Type.Tiled;
		backImg.width = GameModule.Instance.width;
		backImg.height = GameModule.Instance.height;
		backImg.depth = 0;

		labelChapterDesc = NGUITools.AddChild<UILabel>(backImg.gameObject);
		labelChapterDesc.name = "labelEndingDesc";
		labelChapterDesc.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		labelChapterDesc.overflowMethod = UILabel.Overflow.ResizeFreely;
		labelChapterDesc.fontSize = 50;
		labelChapterDesc.transform.localPosition = new Vector3(0, 100);
		labelChapterDesc.depth = 1;


		labelChapterName = NGUITools.AddChild<UILabel>(backImg.gameObject);
		labelChapterName.name = "labelEndingName";
		labelChapterName.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		labelChapterName.overflowMethod = UILabel.Overflow.ResizeFreely;
		labelChapterName.fontSize = 100;
		labelChapterName.depth = 1;

		panel.alpha = 0;
		fadeState = FadeState.IN;

		return true;
	}

	public void SetChapterID(int idx)
	{
		// Chapters 1–5 append to this prefix; mini cases 101–104 replace it.
		labelChapterDesc.text = "탐정의 왕 ";
		switch (idx)
		{
		case 1:
			labelChapterDesc.text += " 서막 ~prelude~";
			labelChapterName.text = "Chapter 1";
			break;
		case 2:
			labelChapterDesc.text += " 상편 ~탐정의 장~";
			labelChapterName.text = "Chapter 2";
			break;
		case 3:
			labelChapterDesc.text += " 중편 ~절망의 장~";
			labelChapterName.text = "Chapter 3";
			break;
		case 4:
			labelChapterDesc.text += " 하편 ~각성의 장~";
			labelChapterName.text = "Chapter 4";
			break;
		case 5:
			labelChapterDesc.text += " 하편 ~각성의 장~";
			labelChapterName.text = "Chapter 5";
			break;
		case 101:
			labelChapterDesc.text = "Mini Case.01";
			labelChapterName.text = "빵 통조림 도난사건";
			break;
		case 102:
			labelChapterDesc.text = "Mini Case.02";
			labelChapterName.text = "탐정 실격";
			break;
		case 103:
			labelChapterDesc.text = "Mini Case.03";
			labelChapterName.text = "나의 작은 악어";
			break;
		case 104:
			labelChapterDesc.text = "Mini Case.04";
			labelChapterName.text = "잠자는 한울님이여";
			break;
		}

		// For an id not listed above, the description keeps only the prefix and the name label is
		// left as it was, but the id is still stored for LoadChapter.
		curStartChapterId = idx;
	}

	public void SetScreenBtn()
	{
		// 스크린 버튼.
		UISprite screenBtn = NGUITools.AddChild<UISprite>(this.gameObject);
		screenBtn.atlas = Resources.Load<UIAtlas>("UI/atlas0");
		screenBtn.spriteName = "blank";
		screenBtn.width = GameModule.Instance.width;
		screenBtn.height = GameModule.Instance.height;
		screenBtn.depth = 2;
		screenBtn.gameObject.AddComponent<BoxCollider>();
		screenBtn.ResizeCollider();
		btnScreen = screenBtn.gameObject.AddComponent<UIButton>();
		btnScreen.onClick.Add(new EventDelegate(Click));
	}

	public override void End()
	{
		base.End();
		// After base.End, frees any assets no longer referenced.
		Resources.UnloadUnusedAssets();
	}

	protected override void ResetScene()
	{
		
	}
	
	void Click()
	{
		// Only reachable after fade-in, because that is when the screen button is created.
		fadeState = FadeState.OUT;
	}
};
