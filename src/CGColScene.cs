/*
 * Collection screen that shows unlocked CG images grouped by chapter. BuildScene adds six chapter
 * tabs to the base window, each paired with a hidden page that holds a vertical scroll view of
 * thumbnails; tab 0–4 means chapter 1–5, and tab 5 means chapter 1001, labelled EX. Clicking a tab
 * goes through BtnClick to SelectPage, which hides the previous page and shows the chosen one.
 * Clicking an unlocked thumbnail calls SelectCG, which opens a full-screen viewer that DestroyCG
 * closes; a locked thumbnail shows a message instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGColScene : CollectionScene
{
	UIScrollView scroll;

	/// <summary>
	/// Both arrays are indexed by tab position 0–5, filled in BuildScene and read by SelectPage.
	/// </summary>
	GameObject[] arrChapter = new GameObject[6];
	UISprite[] arrSprBtn = new UISprite[6];
	/// <summary>
	/// It stays -1 until the first SelectPage, so that call has no previous page to hide.
	/// </summary>
	int selectedPageIdx = -1;

	private CGColScene()
	{
		id = ID_TYPE.SCENE_CGCOL;
	}

	/// <summary>
	/// If Init fails, the new object is destroyed and null is returned.
	/// </summary>
	public static CGColScene Create(GameObject parent)
	{
		CGColScene scene = NGUITools.AddChild<CGColScene>(parent);

		if (!scene.Init())
		{
			Destroy(scene.gameObject);
			scene = null;
		}

		return scene;
	}

	public override bool BuildScene()
	{
		UIAtlas atlas = Resources.Load<UIAtlas>("UI/atlas0");

		// The base call creates `window`, which everything below is parented to, so it must run
		// first.
		base.BuildScene();

		UISprite vline = NGUITools.AddChild<UISprite>(window.gameObject);
		vline.atlas = atlas;
		vline.spriteName = "white";
		vline.type = UIBasicSprite.Type.Sliced;
		vline.border = new Vector4(1, 1, 1, 1);
		vline.width = 2;
		vline.height = 1030;
		// A divider between the tabs and the pages; at a width of 1920 it sits at x ≈ -425.
		vline.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.22135f, 0);
		vline.depth = 13;
		vline.name = "line";
		vline.color = new Color32(44, 203, 175, 255);

		//타이틀
		UISprite sprSubject = NGUITools.AddChild<UISprite>(window.gameObject);
		sprSubject.atlas = Resources.Load<UIAtlas>("UI/subjects");
		sprSubject.spriteName = "ui_title_cg";
		sprSubject.MakePixelPerfect();
		sprSubject.depth = 2;
		sprSubject.transform.localPosition = new Vector3(-GameModule.Instance.width / 2 + sprSubject.width / 2 + 20, GameModule.Instance.height / 2 - sprSubject.height / 2 - 20);

		GameObject gobjMenu = NGUITools.AddChild(window);
		gobjMenu.transform.localPosition = new Vector3(GameModule.Instance.width * 0.13773f, 0);

		for (int i = 0;i < 6;i++)
		{
			UISprite menuBtn = NGUITools.AddChild<UISprite>(window.gameObject);
			UIButton button = menuBtn.gameObject.AddComponent<UIButton>();
			button.defaultColor = new Color(0.5f, 0.5f, 0.5f);
			button.pressed = new Color(1, 1, 1);
			button.disabledColor = new Color(1, 1, 1);
			menuBtn.gameObject.AddComponent<BoxCollider>();

			// The tab's name holds its index, and BtnClick parses it back.
			menuBtn.name = i.ToString();
			menuBtn.atlas = atlas;
			menuBtn.spriteName = "button1";
			menuBtn.type = UIBasicSprite.Type.Sliced;
			menuBtn.width = (int)(GameModule.Instance.width * 0.21563f);
			menuBtn.height = 110;
			menuBtn.depth = 11;
			// Tabs are spaced 130 apart going down from y=200, so the EX tab (i=5) lands at -450.
			menuBtn.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.35833f, 200-130*i);			
			menuBtn.ResizeCollider();

			WeldeniaLabel lblBtn = NGUITools.AddChild<WeldeniaLabel>(menuBtn.gameObject);
			lblBtn.depth = menuBtn.depth + 1;
			lblBtn.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
			lblBtn.fontSize = 50;
			lblBtn.width = menuBtn.width;
			lblBtn.height = menuBtn.height;
			lblBtn.spacingX = 10;
			if (i == 5)
				lblBtn.text = "EX";
			else
				lblBtn.text = "Chapter" + (i+1);

			// Passes the tab's own GameObject to BtnClick.
			EventDelegate.Parameter param = new EventDelegate.Parameter();
			param.obj = menuBtn.gameObject;
			param.expectedType = typeof(GameObject);
			EventDelegate e = new EventDelegate(this, "BtnClick");
			e.parameters[0] = param;
			button.onClick.Add(e);
			arrSprBtn[i] = menuBtn;
			
			arrChapter[i] = NGUITools.AddChild(gobjMenu);
			arrChapter[i].name = "Page" + i;
			arrChapter[i].transform.localPosition = new Vector3(-GameModule.Instance.width * 0.02f, 0);
			
			UIScrollView scrollview = NGUITools.AddChild<UIScrollView>(arrChapter[i]);
			scrollview.movement = UIScrollView.Movement.Vertical;
			scrollview.disableDragIfFits = true;
			UIPanel sPanel = scrollview.gameObject.GetComponent<UIPanel>();
			// Depth 201 keeps the page panels below the viewer panel that SelectCG creates at
			// depth 210.
			sPanel.depth = 201;
			sPanel.clipping = UIDrawCall.Clipping.SoftClip;
			sPanel.baseClipRegion = new Vector4(0, 0, 1920, 1000);
			
			// This collider lets drags on empty parts of a page still scroll its list.
			BoxCollider bc = arrChapter[i].AddComponent<BoxCollider>();
			bc.size = new Vector3(1000, 1080);
			UIDragScrollView sv = arrChapter[i].AddComponent<UIDragScrollView>();
			sv.scrollView = scrollview;

			UIScrollBar scrollbar = NGUITools.AddChild<UIScrollBar>(arrChapter[i]);
			scrollbar.transform.localPosition = new Vector3(GameModule.Instance.width * 0.355f, -30, 0);
			UISprite sbar = NGUITools.AddChild<UISprite>(scrollbar.gameObject);
			sbar.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
			sbar.spriteName = "scrollbar";
			sbar.type = UIBasicSprite.Type.Sliced;
			sbar.width = 14;
			sbar.height = 884;
			sbar.depth = 5;
			
			UISprite sframe = NGUITools.AddChild<UISprite>(scrollbar.gameObject);
			sframe.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
			sframe.spriteName = "scrollframe";
			sframe.type = UIBasicSprite.Type.Sliced;
			sframe.width = 30;
			sframe.height = 900;
			sframe.depth = 6;
			
			scrollbar.foregroundWidget = sbar;
			scrollbar.backgroundWidget = sframe;
			scrollbar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
			scrollview.verticalScrollBar = scrollbar;
			scrollview.ResetPosition();
			
			LeEnvironment.ChapterInfo ce;
			if (i == 5)
				ce = LeEnvironment.Instance.GetChapterInfo(1001);
			else
				ce = LeEnvironment.Instance.GetChapterInfo(i+1);

			// A chapter that isn't found gets no thumbnails and stays hidden, but selecting its
			// tab still shows the empty page with its scroll bar.
			if (ce == null)
			{
				arrChapter[i].SetActive(false);
				continue;
			}
			string[] cgList = ce.GetCgNameList();

			for (int j = 0,endJ = cgList.Length;j < endJ;j++)
			{
				LeEnvironment.CgInfo ci = ce.GetCgInfo(cgList[j]);

				UISprite sprBack = NGUITools.AddChild<UISprite>(scrollview.gameObject);
				sprBack.atlas = atlas;
				sprBack.spriteName = "backIconSmall";
				sprBack.type = UIBasicSprite.Type.Sliced;
				sprBack.width = 256;
				sprBack.height = 144;
				sprBack.depth = 3;
				// Three per row, with columns at -0.2w, 0 and +0.2w. The top row sits at
				// rows*100-100, and each row is 200 lower. For example, 7 CGs give (7+2)/3 = 3
				// rows, at y = 200, 0 and -200.
				sprBack.transform.localPosition
					= new Vector3(-(0.2f * GameModule.Instance.width) + 0.2f * GameModule.Instance.width * (j % 3), ((endJ+2) / 3) * 100 - 100 - 200 * (j / 3));
				
				//버튼 맵핑
				UISprite sprButton = NGUITools.AddChild<UISprite>(sprBack.gameObject);
				sprButton.atlas = atlas;
				sprButton.spriteName = "white";
				sprButton.type = UIBasicSprite.Type.Sliced;
				sprButton.border = new Vector4(1, 1, 1, 1);
				// Alpha 1 out of 255 makes the overlay almost invisible; the pressed colour at
				// alpha 0.5 shows the press.
				sprButton.color = new Color32(44, 203, 175, 1);
				sprButton.width = sprBack.width;
				sprButton.height = sprBack.height;
				sprButton.gameObject.AddComponent<BoxCollider>();
				sprButton.ResizeCollider();

				UIButton btnCollect = sprButton.gameObject.AddComponent<UIButton>();
				btnCollect.defaultColor = sprButton.color;
				btnCollect.pressed = new Color(44 / 255f, 203 / 255f, 175 / 255f, 0.5f);
				btnCollect.hover = sprButton.color;
				sprButton.depth = 5;
				// With this, a drag that starts on a thumbnail still scrolls the list.
				UIDragScrollView drag = sprButton.gameObject.AddComponent<UIDragScrollView>();
				drag.scrollView = scrollview;

				if (ci.isOpen)
				{
					//파일 찾아서 매칭
					UIAtlas sprAtlas = null;
					// Checks the numbered atlases AtlasPath+0, +1, … in order and takes the first
					// whose key list contains the CG's png; if none lists it, sprAtlas stays null.
					for (int atlasI = 0;atlasI < ci.AtlasCount;atlasI++)
					{
						string atlasPath = ci.AtlasPath + atlasI;
						List<string> allfile = WeldeniaJsonKeyCashes.Instance.AtlasKey(atlasPath);
						if (allfile.Contains(ci.Path + ".png"))
						{
							sprAtlas = Resources.Load<UIAtlas>(atlasPath);
							break;
						}
					}
					
					UISprite cgIcon = NGUITools.AddChild<UISprite>(sprBack.gameObject);
					cgIcon.atlas = sprAtlas;
					cgIcon.spriteName = ci.Path;
					cgIcon.depth = 4;
					cgIcon.width = sprBack.width-10;
					cgIcon.height = sprBack.height-10;
					
					EventDelegate.Parameter paramCG = new EventDelegate.Parameter();
					paramCG.obj = cgIcon.gameObject;
					paramCG.expectedType = typeof(GameObject);
					EventDelegate cg = new EventDelegate(this, "SelectCG");
					cg.parameters[0] = paramCG;
					btnCollect.onClick.Add(cg);
					// SelectCG reads this name back to find the CG.
					cgIcon.name = cgList[j];
				}
				else
				{
					// Locked CGs get only the message handler.
					btnCollect.onClick.Add(new EventDelegate(CantOpenCG));
				}
			}
			
			// Every page starts hidden; SelectPage(0) below shows the first tab.
			arrChapter[i].SetActive(false);
		}
		SelectPage(0);

		return true;
	}

	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	void BtnClick(GameObject gobj)
	{
		SoundModule.Instance.PlayEffect("button01");
		// Parses the index stored in the tab's name in BuildScene.
		int id = int.Parse(gobj.name);
		SelectPage(id);
	}

	void SelectPage(int idx)
	{
		// Sets the previous tab back to grey and makes it clickable again.
		if (selectedPageIdx > -1)
		{
			arrChapter[selectedPageIdx].SetActive(false);
			arrSprBtn[selectedPageIdx].color = new Color(0.5f, 0.5f, 0.5f);
			arrSprBtn[selectedPageIdx].gameObject.GetComponent<UIButton>().isEnabled = true;
		}

		selectedPageIdx = idx;
		arrChapter[idx].SetActive(true);
		arrSprBtn[selectedPageIdx].color = new Color(1, 1, 1, 1);
		// The chosen tab is disabled so clicking it again does nothing; its white disabledColor
		// keeps it looking selected.
		arrSprBtn[selectedPageIdx].gameObject.GetComponent<UIButton>().isEnabled = false;

		int[] test = LeEnvironment.Instance.GetChapterInfo(1).GetEndingNumberList();
	}

	void SelectCG(GameObject obj)
	{
		SoundModule.Instance.PlayEffect("button01");
		// Uses the same tab-to-chapter mapping as BuildScene: index 5 becomes chapter 1001.
		int ch = selectedPageIdx + 1;
		if (ch == 6)
			ch = 1001;
		LeEnvironment.CgInfo ci = LeEnvironment.Instance.GetChapterInfo(ch).GetCgInfo(obj.name);
		
		// The new panel at depth 210 covers the page panels at 201.
		UIPanel sprWindow = NGUITools.AddChild<UIPanel>(window.gameObject);
		sprWindow.depth = 210;
		
		UISprite sprBack = NGUITools.AddChild<UISprite>(sprWindow.gameObject);
		sprBack.depth = 50;
		sprBack.atlas = Resources.Load<UIAtlas>("UI/atlas0");
		sprBack.spriteName = "white";
		sprBack.type = UIBasicSprite.Type.Sliced;
		sprBack.width = GameModule.Instance.width;
		sprBack.height = GameModule.Instance.height;
		sprBack.color = new Color32(0, 0, 0, 255);
		
		UISprite sprButton = NGUITools.AddChild<UISprite>(sprBack.gameObject);
		sprButton.depth = 51;
		UISprite cg = obj.GetComponent<UISprite>();
		
		sprButton.atlas = cg.atlas;
		sprButton.spriteName = cg.spriteName;
		// Fits the image to the screen height and keeps its aspect ratio. For example, a 720×405
		// sprite on a 1080-high screen gives a factor of about 2.667 and a width of 1920.
		float aspaect = (float)GameModule.Instance.height / (float)sprButton.GetAtlasSprite().height;
		sprButton.width = (int)(sprButton.GetAtlasSprite().width * aspaect);
		sprButton.height = GameModule.Instance.height;
		// The collider on the full-screen black backing catches a click anywhere.
		sprBack.gameObject.AddComponent<BoxCollider>();
		sprBack.ResizeCollider();
		
		UIButton btnCollect = sprBack.gameObject.AddComponent<UIButton>();
		btnCollect.hover = new Color32(0, 0, 0, 255);
		btnCollect.pressed = new Color32(0, 0, 0, 255);
		
		EventDelegate.Parameter paramCG = new EventDelegate.Parameter();
		// Destroying sprWindow removes the whole viewer, backing and image included.
		paramCG.obj = sprWindow.gameObject;
		paramCG.expectedType = typeof(GameObject);
		EventDelegate cgE = new EventDelegate(this, "DestroyCG");
		cgE.parameters[0] = paramCG;
		btnCollect.onClick.Add(cgE);
	}

	void CantOpenCG()
	{
		SoundModule.Instance.PlayEffect("button01");
		MessageBox.Create(45, "수집된 CG가 아닙니다.", MessageBox.TYPE.OK);
	}

	void DestroyCG(GameObject obj)
	{
		Destroy(obj);
	}
};
