/*
 * Builds the shared full-screen save/load slot browser: a backdrop, a title, a 3-by-3 grid of page
 * buttons, a close button, one autosave row and 45 numbered slot rows split into nine pages of
 * five. BuildScene reads the save list once and fills each row's memo, chapter and time labels. It
 * keeps buttons and labels in arrays indexed by slot number so subclasses can update a single row
 * later. A subclass calls WireSlots after BuildScene. WireSlots routes slot taps to the subclass's
 * BtnClick and chooses the visible page through InitPage and SetPage, which track the shown page
 * in the static curPage.
 */
using UnityEngine;
using System;

public abstract class SaveLoadView : PopScene
{
	/// <summary>
	/// Slot number of the row the user last picked, or -1 until one is picked; SaveScene sets it
	/// before asking to save.
	/// </summary>
	protected int curSelectedIdx = -1;

	/// <summary>
	/// One button and one container per page; index 0 to 8 matches the page button's GameObject
	/// name, which PageClick parses.
	/// </summary>
	protected UIButton[] btnPage = new UIButton[9];
	protected GameObject[] arrPage = new GameObject[9];
	
	/// <summary>
	/// Indexed by slot number: 0 is the autosave row and 1 to 45 are the numbered files, so each
	/// array holds 46 entries and the save list must have at least that many.
	/// </summary>
	protected UIButton[] btnSlot = new UIButton[46];
	protected UILabel[] labelMemoSlot = new UILabel[46];
	protected UILabel[] labelChapterSlot = new UILabel[46];
	protected UILabel[] labelTimeSlot = new UILabel[46];
	
	/// <summary>
	/// Static, so the last shown page survives a rebuild or a new view instance; -1 means no page
	/// has been shown yet, which lets InitPage jump to the newest save.
	/// </summary>
	protected static int curPage = -1;

	public override bool BuildScene()
	{
		// Create leaves the object inactive, so building turns it back on.
		gameObject.SetActive(true);
	
		UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");

		Font gothicFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);

		// 블랙 배경

		UISprite tblack = NGUITools.AddChild<UISprite>(gameObject);
		// The full-screen collider catches taps anywhere on the view, not only on the window;
		// ResizeCollider below sizes it once width and height are set.
		tblack.gameObject.AddComponent<BoxCollider>();
		tblack.atlas = atlas;
		tblack.spriteName = "white";
		tblack.color = new Color(0, 0, 0);
		tblack.type = UIBasicSprite.Type.Sliced;
		tblack.width = GameModule.Instance.width;
		tblack.height = GameModule.Instance.height;
		tblack.ResizeCollider();
		tblack.name = "Back";
		tblack.depth = 0;
		
		// 스카이블루 윈도우

		UISprite twindow = NGUITools.AddChild<UISprite>(tblack.gameObject);
		twindow.atlas = atlas;
		twindow.spriteName = "back3";
		twindow.type = UIBasicSprite.Type.Sliced;
		// The window is inset 10 pixels on each side of the screen.
		twindow.width = GameModule.Instance.width - 20;
		twindow.height = GameModule.Instance.height - 20;
		twindow.name = "Window";
		twindow.depth = 1;
		
		// 체커보드

		UISprite tcheck = NGUITools.AddChild<UISprite>(twindow.gameObject);
		tcheck.atlas = atlas;
		tcheck.spriteName = "check";
		// Tiled rather than sliced, so the pattern repeats over the whole window.
		tcheck.type = UIBasicSprite.Type.Tiled;
		tcheck.width = twindow.width;
		tcheck.height = twindow.height;
		tcheck.depth = 2;
		tcheck.name = "check";
			
		// 엣지 라인

		UISprite tline_edge_left = NGUITools.AddChild<UISprite>(twindow.gameObject);
		tline_edge_left.atlas = atlas;
		tline_edge_left.spriteName = "white";
		tline_edge_left.type = UIBasicSprite.Type.Sliced;
		tline_edge_left.width = 2;
		tline_edge_left.height = 1030;
		// Vertical divider left of centre at 22.135% of screen width; on a 1920-wide screen that
		// is about x = -425.
		tline_edge_left.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.22135F, 0);
		tline_edge_left.depth = 2;
		tline_edge_left.name = "line";
		tline_edge_left.color = new Color(44F / 255F, 203F / 255F, 175F / 255F);
		
		UISprite tline_edge_top = NGUITools.AddChild<UISprite>(twindow.gameObject);
		tline_edge_top.atlas = atlas;
		tline_edge_top.spriteName = "white";
		tline_edge_top.type = UIBasicSprite.Type.Sliced;
		tline_edge_top.width = 2;
		tline_edge_top.height = (int)(GameModule.Instance.width * 0.7F);
		tline_edge_top.transform.localPosition = new Vector3(GameModule.Instance.width * 0.12737F, 340);
		// Drawn as a 2-pixel-wide sprite whose height is 70% of screen width, then rotated 90
		// degrees so it lies horizontally above the slot rows at y = 340.
		tline_edge_top.transform.localEulerAngles = new Vector3(tline_edge_top.transform.localEulerAngles.x, tline_edge_top.transform.localEulerAngles.y, 90);
		tline_edge_top.depth = 2;
		tline_edge_top.name = "line";
		tline_edge_top.color = new Color(44F / 255F, 203F / 255F, 175F / 255F);
			
		// 라인
		
		for (int i = 0; i < 4; i++)
		{
			UISprite tline = NGUITools.AddChild<UISprite>(twindow.gameObject);
			tline.atlas = atlas;
			tline.spriteName = "line";
			tline.type = UIBasicSprite.Type.Sliced;
			tline.width = (int)(GameModule.Instance.width * 0.55F);
			tline.height = 2;
			// Separators at y = 160, 0, -160 and -320 fall between the five slot rows of a page,
			// which sit at y = 241, 81, -79, -239 and -399.
			tline.transform.localPosition = new Vector3(GameModule.Instance.width * 0.1F, 160 - 160 * i);
			tline.depth = 2;
			tline.name = "line";	
		}
		
		// 타이틀

		UISprite title = NGUITools.AddChild<UISprite>(twindow.gameObject);
		title.atlas = Resources.Load<UIAtlas>("UI/subjects");
		// The title art is picked from the scene id; for any other id the sprite name stays unset.
		if (id == ID_TYPE.SCENE_LOAD)
		{
			title.spriteName = "ui_title_load";
		}
		else if (id == ID_TYPE.SCENE_SAVE)
		{
			title.spriteName = "ui_title_save";
		}
		title.MakePixelPerfect();
		title.depth = 2;
		// Anchors the title in the top-left corner with a 20-pixel margin, using the size
		// MakePixelPerfect just set, so that call must come first.
		title.transform.localPosition = new Vector3(-GameModule.Instance.width/2 + title.width/2 + 20, GameModule.Instance.height/2 - title.height/2 - 20);

		// 페이지

		GameObject pageBtns = NGUITools.AddChild(twindow.gameObject);
		pageBtns.name = "PageBtns";
		pageBtns.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.41667F, -165);

		for (int i = 0; i < 9; i++)
		{
			UISprite sprPageBtn = NGUITools.AddChild<UISprite>(pageBtns.gameObject);
			// The name holds the zero-based page index that PageClick parses with int.Parse.
			sprPageBtn.name = i.ToString();
			sprPageBtn.atlas = atlas;
			sprPageBtn.spriteName = "button1";
			sprPageBtn.type = UIBasicSprite.Type.Sliced;
			sprPageBtn.width = 100;
			sprPageBtn.height = 100;
			// Three columns by three rows, 120 pixels apart: i = 5 lands at (240, -120).
			sprPageBtn.transform.localPosition = new Vector3(120 * (i % 3), -120 * (i / 3));
			sprPageBtn.depth = 2;

			BoxCollider collider = sprPageBtn.gameObject.AddComponent<BoxCollider>();
			// The 120-pixel collider is larger than the 100-pixel sprite, so it closes the
			// 20-pixel gap between neighbouring buttons.
			collider.size = new Vector3(120, 120);

			btnPage[i] = sprPageBtn.gameObject.AddComponent<UIButton>();
			btnPage[i].hover = new Color(1, 1, 1);
			btnPage[i].pressed = new Color(1, 1, 1);
			btnPage[i].disabledColor = new Color(1, 1, 1);
			
			EventDelegate.Parameter eParam = new EventDelegate.Parameter();
			eParam.obj = sprPageBtn.gameObject;
			eParam.expectedType = typeof(GameObject);
			// Bound by method name, so PageClick must keep this name and its single GameObject
			// parameter; the parameter passes this button's GameObject.
			EventDelegate ed = new EventDelegate(this, "PageClick");
			ed.parameters[0] = eParam;
			btnPage[i].onClick.Add(ed);

			UIImageButton swapImage = sprPageBtn.gameObject.AddComponent<UIImageButton>();
			// The pressed and disabled sprites match the sprite SetPage gives the current page's
			// button.
			swapImage.pressedSprite = "innerBack";
			swapImage.disabledSprite = "innerBack";
			swapImage.hoverSprite = "button1";

			UILabel label = NGUITools.AddChild<UILabel>(sprPageBtn.gameObject);
			label.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
			label.overflowMethod = UILabel.Overflow.ResizeFreely;
			label.fontSize = 40;
			// Shown numbers are one-based while the names stay zero-based.
			label.text = (i + 1).ToString();
			label.depth = 3;
		}

		// 닫기 버튼

		UISprite btnClose = NGUITools.AddChild<UISprite>(twindow.gameObject);
		btnClose.gameObject.AddComponent<BoxCollider>();
		btnClose.gameObject.AddComponent<UIButton>();
		btnClose.gameObject.AddComponent<BtnClose>();
		btnClose.name = "BtnClose";
		btnClose.atlas = atlas;
		btnClose.spriteName = "close";
		btnClose.MakePixelPerfect();
		btnClose.ResizeCollider();
		// One depth above the window so it draws over it.
		btnClose.depth = twindow.depth + 1;
		// Top-right corner with a 25-pixel margin, from the close sprite's pixel-perfect size.
		btnClose.transform.localPosition = new Vector3(GameModule.Instance.width / 2F - btnClose.width / 2F - 25, GameModule.Instance.height / 2F - btnClose.height / 2F - 25);
			
		// 오토 세이브 슬롯

		LeSaveManager.SaveInfomation[] saveInfos = LeSaveManager.Instance.GetSaveInfomationList();

		int autoSaveIdx = 0;
		
		GameObject tbutton = NGUITools.AddChild(twindow.gameObject);
		tbutton.transform.localPosition = new Vector3(GameModule.Instance.width * 0.1F, 430);
		// The row's name is its slot number; WireSlots passes this parent, not the button sprite,
		// to BtnClick, which parses the name.
		tbutton.name = "0";
			
		UISprite button = NGUITools.AddChild<UISprite>(tbutton);
		button.atlas = atlas;
		button.spriteName = "white";
		button.type = UIBasicSprite.Type.Sliced;
		button.width = (int)(GameModule.Instance.width * 0.6F);
		button.height = 147;
		// Alpha 1/255 keeps the row almost invisible at rest while its collider still takes taps;
		// pressing raises alpha to 127/255 for a visible highlight.
		button.color = new Color(44F / 255F, 203F / 255F, 175F / 255F, 1F / 255F);
		button.gameObject.AddComponent<BoxCollider>();
		button.ResizeCollider();
		button.depth = 5;
		
		UIButton button_button = button.gameObject.AddComponent<UIButton>();
		button_button.pressed = new Color(44F / 255F, 203F / 255F, 175F / 255F, 127F / 255F);
		button_button.hover = new Color(44F / 255F, 203F / 255F, 175F / 255F, 1F / 255F);
		button_button.disabledColor = new Color(44F / 255F, 203F / 255F, 175F / 255F, 127F / 255F);
		btnSlot[0] = button_button;
		
		UILabel slotName = NGUITools.AddChild<UILabel>(tbutton);
		slotName.trueTypeFont = gothicFont;
		slotName.fontSize = 30;
		slotName.text = "AutoSave";
		slotName.transform.localPosition = new Vector3(-button.width * 0.45F, 0);
		slotName.width = (int)(button.width * 0.1F);
		slotName.height = 32;
		slotName.depth = 2;
		
		UILabel olabel = NGUITools.AddChild<UILabel>(tbutton);
		olabel.overflowMethod = UILabel.Overflow.ClampContent;
		olabel.alignment = NGUIText.Alignment.Center;
		olabel.trueTypeFont = gothicFont;
		olabel.fontSize = 40;
		// This later assignment overrides the centre set above; empty and untitled rows switch
		// back to centre below.
		olabel.alignment = NGUIText.Alignment.Left;
		olabel.transform.localPosition = new Vector3(-button.width * 0.11F, 0);
		olabel.depth = 2;
		olabel.spacingX = 4;
		olabel.spacingY = 6;
		olabel.width = (int)(button.width * 0.55F);
		olabel.height = 110;

		// Memo text is EMPTY for no save, a fixed title chosen by chapterIndex when the memo is
		// null or empty, and otherwise the stored memo in thumbPath; a chapterIndex outside the
		// listed cases leaves the label blank.
		if (saveInfos[autoSaveIdx] == null)
		{
			olabel.alignment = NGUIText.Alignment.Center;
			olabel.text = "EMPTY";
		}
		else if (saveInfos[autoSaveIdx].thumbPath == null || saveInfos[autoSaveIdx].thumbPath.Equals(string.Empty))
		{
			olabel.alignment = NGUIText.Alignment.Center;
			switch (saveInfos[autoSaveIdx].chapterIndex)
			{
			case 1:
				olabel.text = "서막          탐정의 장";
				break;
			case 2:
				olabel.text = "상편          탐정의 장";
				break;
			case 3:
				olabel.text = "중편          절망의 장";
				break;
			case 4:
				olabel.text = "하편          각성의 장";
				break;
			case 5:
				olabel.text = "하편          각성의 장";
				break;
			case 101:
				olabel.text = "빵 통조림 도난사건";
				break;
			case 102:
				olabel.text = "탐정 실격";
				break;
			case 103:
				olabel.text = "나의 작은 악어";
				break;
			case 104:
				olabel.text = "잠자는 한울님이여";
				break;
			}
		}
		else
		{
			olabel.text = saveInfos[autoSaveIdx].thumbPath;
		}
		
		labelMemoSlot[autoSaveIdx] = olabel;
		
		UILabel ochapterlabel = NGUITools.AddChild<UILabel>(tbutton);
		ochapterlabel.overflowMethod = UILabel.Overflow.ShrinkContent;
		ochapterlabel.alignment = NGUIText.Alignment.Center;
		ochapterlabel.trueTypeFont = gothicFont;
		ochapterlabel.fontSize = 45;
		ochapterlabel.pivot = UIWidget.Pivot.Center;
		ochapterlabel.transform.localPosition = new Vector3(0, 0);
		ochapterlabel.depth = 2;
		ochapterlabel.spacingX = 4;
		// An empty slot leaves the chapter label with no text.
		if (saveInfos[autoSaveIdx] == null)
		{
		}
		else
		{
			switch (saveInfos[autoSaveIdx].chapterIndex)
			{
			case 1:
				ochapterlabel.text = "chapter1";
				break;
			case 2:
				ochapterlabel.text = "chapter2";
				break;
			case 3:
				ochapterlabel.text = "chapter3";
				break;
			case 4:
				ochapterlabel.text = "chapter4";
				break;
			case 5:
				ochapterlabel.text = "chapter5";
				break;
			case 101:
				ochapterlabel.text = "Case1";
				break;
			case 102:
				ochapterlabel.text = "Case2";
				break;
			case 103:
				ochapterlabel.text = "Case3";
				break;
			case 104:
				ochapterlabel.text = "Case4";
				break;
			}
		}

		// Set after the earlier origin placement, so the chapter tag sits 28% of the row width
		// right of centre.
		ochapterlabel.transform.localPosition = new Vector3(button.width * 0.28F, 0);
		ochapterlabel.width = (int)(button.width * 0.2F);
		labelChapterSlot[autoSaveIdx] = ochapterlabel;

		UILabel otimelabel = NGUITools.AddChild<UILabel>(tbutton);
		otimelabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		otimelabel.alignment = NGUIText.Alignment.Left;
		otimelabel.trueTypeFont = gothicFont;
		otimelabel.fontSize = 25;
		otimelabel.width = button.width;
		otimelabel.height = 100;
		otimelabel.transform.localPosition = new Vector3(0, 0);
		otimelabel.depth = 2;
		// The BottomRight pivot anchors the two-line stamp by its lower-right corner at 56% of row
		// width, just past the row's right edge.
		otimelabel.pivot = UIWidget.Pivot.BottomRight;
		otimelabel.transform.localPosition = new Vector3(button.width * 0.56F, -30);
		if (saveInfos[autoSaveIdx] == null)
		{
			otimelabel.text = string.Empty;
		}
		else
		{
			// Year % 100 keeps the last two digits but is not padded, so a year ending in 07 shows
			// 7; month, day, hour, minute and second are padded to two digits by {0:00}.
			otimelabel.text = saveInfos[autoSaveIdx].time.Year % 100 + "년 " + String.Format("{0:00}", saveInfos[autoSaveIdx].time.Month) + "월 " + String.Format("{0:00}", saveInfos[autoSaveIdx].time.Day) + "일\n" + 
				String.Format("{0:00}", saveInfos[autoSaveIdx].time.Hour) + "시 " + String.Format("{0:00}", saveInfos[autoSaveIdx].time.Minute) + "분 " + String.Format("{0:00}", saveInfos[autoSaveIdx].time.Second) + "초";
		}
		labelTimeSlot[autoSaveIdx] = otimelabel;	

		// 1번 ~ 45번 슬롯

		for (int i = 0; i < 9; i++)
		{
			arrPage[i] = NGUITools.AddChild(twindow.gameObject);
			arrPage[i].name = "Page" + i;
			// All nine page containers sit at the same spot; only the visibility set by SetPage
			// tells them apart.
			arrPage[i].transform.localPosition = new Vector3(GameModule.Instance.width * 0.1F, 241);	
			
			for (int j = 0; j < 5; j++)
			{
				// Slot number from page and row: page 2, row 3 gives 2 * 5 + 3 + 1 = 14, so pages
				// cover slots 1-5, 6-10 and so on up to 41-45, and slot 0 stays the autosave row.
				int idx = i * 5 + j + 1;

				GameObject tbutton0 = NGUITools.AddChild(arrPage[i]);
				// Rows step down 160 pixels from the page origin.
				tbutton0.transform.localPosition = new Vector3(0, j * -160);
				tbutton0.name = (idx).ToString();

				UISprite button0 = NGUITools.AddChild<UISprite>(tbutton0);
				button0.atlas = atlas;
				button0.spriteName = "white";
				button0.type = UIBasicSprite.Type.Sliced;
				button0.width = (int)(GameModule.Instance.width * 0.6F);
				button0.height = 150;
				button0.color = new Color(44F / 255F, 203F / 255F, 175F / 255F, 1F / 255F);
				button0.gameObject.AddComponent<BoxCollider>();
				button0.ResizeCollider();
				button0.depth = 5;
									
				UIButton button0_button = button0.gameObject.AddComponent<UIButton>();
				button0_button.pressed = new Color(44F / 255F, 203F / 255F, 175F / 255F, 127F / 255F);
				button0_button.hover = new Color(44F / 255F, 203F / 255F, 175F / 255F, 1F / 255F);
				button0_button.disabledColor = new Color(44F / 255F, 203F / 255F, 175F / 255F, 127F / 255F);
				btnSlot[idx] = button0_button;
			
				UILabel slotName0 = NGUITools.AddChild<UILabel>(tbutton0);
				slotName0.trueTypeFont = gothicFont;
				slotName0.fontSize = 30;
				// Zero-padded to two digits, so slot 7 reads File. 07.
				slotName0.text = "File. " + String.Format("{0:00}", (i * 5 + j + 1));
				slotName0.transform.localPosition = new Vector3(-button0.width * 0.45F, 0);
				slotName0.width = (int)(button0.width * 0.1F);
				slotName0.height = 32;
				slotName0.depth = 2;

				UILabel olabel0 = NGUITools.AddChild<UILabel>(tbutton0);
				olabel0.overflowMethod = UILabel.Overflow.ClampContent;
				olabel0.alignment = NGUIText.Alignment.Center;
				olabel0.trueTypeFont = gothicFont;
				olabel0.fontSize = 40;
				olabel0.alignment = NGUIText.Alignment.Left;
				olabel0.transform.localPosition = new Vector3(-button0.width * 0.11F, 0);
				olabel0.depth = 2;
				olabel0.spacingX = 4;
				olabel0.spacingY = 6;
				olabel0.width = (int)(button0.width * (55F / 100F));
				olabel0.height = 110;
									
				// Same memo, chapter and time rules as the autosave row above, applied to slot
				// idx.
				if (saveInfos[idx] == null)
				{
					olabel0.alignment = NGUIText.Alignment.Center;
					olabel0.text = "EMPTY";
				}
				else if (saveInfos[idx].thumbPath == null || saveInfos[idx].thumbPath.Equals(string.Empty))
				{
					olabel0.alignment = NGUIText.Alignment.Center;
					switch (saveInfos[idx].chapterIndex)
					{
					case 1:
						olabel0.text = "서막          탐정의 장";
						break;
					case 2:
						olabel0.text = "상편          탐정의 장";
						break;
					case 3:
						olabel0.text = "중편          절망의 장";
						break;
					case 4:
						olabel0.text = "하편          각성의 장";
						break;
					case 5:
						olabel0.text = "하편          각성의 장";
						break;
					case 101:
						olabel0.text = "빵 통조림 도난사건";
						break;
					case 102:
						olabel0.text = "탐정 실격";
						break;
					case 103:
						olabel0.text = "나의 작은 악어";
						break;
					case 104:
						olabel0.text = "잠자는 한울님이여";
						break;
					}
				}
				else
				{
					olabel0.text = saveInfos[idx].thumbPath;
				}
				
				labelMemoSlot[idx] = olabel0;
								
				UILabel ochapterlabel0 = NGUITools.AddChild<UILabel>(tbutton0);
				ochapterlabel0.overflowMethod = UILabel.Overflow.ShrinkContent;
				ochapterlabel0.alignment = NGUIText.Alignment.Center;
				ochapterlabel0.trueTypeFont = gothicFont;
				ochapterlabel0.fontSize = 45;
				ochapterlabel0.pivot = UIWidget.Pivot.Center;
				ochapterlabel0.transform.localPosition = new Vector3(0, 0);
				ochapterlabel0.depth = 2;
				ochapterlabel0.spacingX = 4;
				if (saveInfos[idx] == null)
				{
				}
				else
				{
					switch (saveInfos[idx].chapterIndex)
					{
					case 1:
						ochapterlabel0.text = "chapter1";
						break;
					case 2:
						ochapterlabel0.text = "chapter2";
						break;
					case 3:
						ochapterlabel0.text = "chapter3";
						break;
					case 4:
						ochapterlabel0.text = "chapter4";
						break;
					case 5:
						ochapterlabel0.text = "chapter5";
						break;
					case 101:
						ochapterlabel0.text = "Case1";
						break;
					case 102:
						ochapterlabel0.text = "Case2";
						break;
					case 103:
						ochapterlabel0.text = "Case3";
						break;
					case 104:
						ochapterlabel0.text = "Case4";
						break;
					}
				}

				ochapterlabel0.transform.localPosition = new Vector3(button0.width * 0.28F, 0);
				ochapterlabel0.width = (int)(button0.width * 0.2F);
				labelChapterSlot[idx] = ochapterlabel0;
					
				UILabel otimelabel0 = NGUITools.AddChild<UILabel>(tbutton0);
				otimelabel0.overflowMethod = UILabel.Overflow.ResizeFreely;
				otimelabel0.alignment = NGUIText.Alignment.Left;
				otimelabel0.trueTypeFont = gothicFont;
				otimelabel0.fontSize = 25;
				otimelabel0.width = button0.width;
				otimelabel0.height = 100;
				otimelabel0.transform.localPosition = new Vector3(0, 0);
				otimelabel0.depth = 2;
				otimelabel0.pivot = UIWidget.Pivot.BottomRight;
				otimelabel0.transform.localPosition = new Vector3(button0.width * 0.56F, -30);
				if (saveInfos[idx] == null)
				{
					otimelabel0.text = string.Empty;
				}
				else
				{
					otimelabel0.text = saveInfos[idx].time.Year % 100 + "년 " + String.Format("{0:00}", saveInfos[idx].time.Month) + "월 " + String.Format("{0:00}", saveInfos[idx].time.Day) + "일\n" + 
						String.Format("{0:00}", saveInfos[idx].time.Hour) + "시 " + String.Format("{0:00}", saveInfos[idx].time.Minute) + "분 " + String.Format("{0:00}", saveInfos[idx].time.Second) + "초";
				}
				
				labelTimeSlot[idx] = otimelabel0;
			}
		}

		// Every page is still active here; hiding pages and wiring taps wait for WireSlots.
		return true;
	}
	
	/// <summary>
	/// Hands each slot's tap to the subclass's BtnClick, then opens the page.
	/// </summary>
	protected void WireSlots()
	{
		for (int i = 0; i < btnSlot.Length; i++)
		{
			EventDelegate.Parameter eParam = new EventDelegate.Parameter();
			eParam.obj = btnSlot[i].gameObject.transform.parent.gameObject;
			eParam.expectedType = typeof(GameObject);
			EventDelegate ed = new EventDelegate(this, "BtnClick");
			ed.parameters[0] = eParam;
			btnSlot[i].onClick.Add(ed);
		}

		InitPage();
	}

	/// <summary>
	/// Chooses the page to show: with no page shown yet it scans slots 1 to 45 for the latest save
	/// time and opens that page, otherwise it reopens curPage. The autosave slot is not part of the
	/// scan.
	/// </summary>
	protected void InitPage()
	{
		LeSaveManager.SaveInfomation[] saveInfos = LeSaveManager.Instance.GetSaveInfomationList();
		// Starting at 1970 means a save must be later than that to count; the strict comparison
		// keeps the earlier page when two saves share a time.
		DateTime updateTime = new DateTime(1970, 1, 1);
		
		int updatePage = -1;

		for (int i = 0; i < 9; i++)
		{
			// Every page is hidden first, so only the one SetPage activates ends up visible.
			arrPage[i].SetActive(false);
			
			for (int j = 0; j < 5; j++)
			{
				int idx = i * 5 + j + 1;
				
				if (saveInfos[idx] == null)
				{
					continue;
				}
				
				// The scan runs only while curPage is -1, so after the first showing the view
				// returns to the page the user left.
				if (curPage == -1 && updateTime.Ticks < saveInfos[idx].time.Ticks)
				{
					updateTime = saveInfos[idx].time;
					updatePage = i;
				}
			}
		}
		
		if (updatePage != -1)
		{
			SetPage(updatePage);
		}
		else if (curPage == -1)
		{
			// No saves were found on first showing, so page 0 opens.
			SetPage(0);
		}
		else
		{
			SetPage(curPage);
		}
	}

	protected override void ResetScene()
	{
		// End destroys the children and this object, then BuildScene runs again.
		End();
		BuildScene();
	}

	private void PageClick(GameObject gobj)
	{
		SoundModule.Instance.PlayEffect("button01");

		// The button's name is its zero-based page index, set when the grid was built.
		int idx = int.Parse(gobj.name);
		
		SetPage(idx);
	}

	private void SetPage(int page)
	{
		// Restores the previously shown page's button to enabled with its normal sprite and hides
		// that page; skipped while curPage is -1. The page argument must be 0 to 8, the size of
		// btnPage and arrPage.
		if (curPage > -1 && curPage < 10)
		{
			btnPage[curPage].isEnabled = true;
			btnPage[curPage].gameObject.GetComponent<UISprite>().spriteName = "button1";

			arrPage[curPage].SetActive(false);
		}
		
		curPage = page;

		// The current page's button is disabled and shows the pressed sprite, so tapping it again
		// does nothing.
		btnPage[curPage].isEnabled = false;
		btnPage[curPage].gameObject.GetComponent<UISprite>().spriteName = "innerBack";

		arrPage[curPage].SetActive(true);
	}
	
	void Update()
	{
	}
}
