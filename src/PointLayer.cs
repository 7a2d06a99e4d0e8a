/*
 * Builds one horizontally scrolling strip of cards for a single category (people, cases, clues or
 * stages) inside a WeldeniaPointer, and tracks which card sits nearest the centre. Create adds the
 * component and runs Init, which fills arrItem and arrItemInfo in step so one index names both a
 * card and its data, and which points the pointer's backdrop drag at this strip. Each frame Update
 * enlarges cards near the centre and recomputes selectedItemIdx. A tap reaches Click through
 * BtnPointCol, and only the centred card is passed on to the pointer. The static lastItemName and
 * lastSelectedIdx let a newly built strip return to the last committed card.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/**
 * @file 	PointLayer.cs
 * @date	2014/02/01
 * @brief	WeldeniaPointer의 실제 내용물 표시
 */

public class PointLayer : MonoBehaviour 
{
	/// <summary>
	/// Serves as the grid spacing between card centres and also as the distance over which Update
	/// shrinks a card from full size (scale 1) back to its resting scale of 0.5.
	/// </summary>
	private static readonly float cellWidth = 450; //!< WeldeniaPointer의 실제 Grid의 width
    /// <summary>
    /// Static, so it outlives this layer: Click sets it when a card is committed, and the next
    /// layer of any category compares it with each card's Name while it is built.
    /// </summary>
    private static string lastItemName; //!< 마지막에 보고 있던 개체의 이름
    /// <summary>
    /// Static index into the new layer's arrItem, or -1; Update replays a click on that card once
    /// and then clears it. If several cards share the remembered Name, the last one wins.
    /// </summary>
    private static int lastSelectedIdx = -1; //!< 마지막에 보고 있던 개체의 이름을 가지고 현재 카테고리 arrItemInfo의 인덱스를 검색한 값

    private WeldeniaPointer pointer; //!< WeldeniaPointer

    private List<GameObject> arrItem = new List<GameObject>(); //!< 실제 내용물 순번 배열
    private List<LeAbstractInfomation> arrItemInfo = new List<LeAbstractInfomation>();  //!< 실제 내용물에 대한 정보 배열

    public UIScrollView scrollView; //!< scrollView
    private UIPanel panel; //!< UIPanel

    /// <summary>
    /// Stays -1 until the first Update that finds at least one card; from then on each Update sets
    /// it to the card nearest the origin.
    /// </summary>
    private int selectedItemIdx = -1; //!< 현재 표시 위치 좌측 정렬 기준 가장 가깝게 있는 개체의 Index
	
    public WeldeniaPointer.ID_TYPE type; //!< 현재 카테고리

    /// <summary>
    /// Write-only, and the value is dropped until Init has added the panel. WeldeniaPointer sets it
    /// to one above its own panel depth.
    /// </summary>
    public int depth
    {
        set
        {
            if (null != panel)
                panel.depth = value;
        }
    }

    /**
     * 실제 내용물 정보 (selectedItemIdx = -1이면 null)
     */
    public LeAbstractInfomation SelectedInfo
    {
        get
        {
            if (selectedItemIdx == -1)
                return null;

            if (selectedItemIdx < arrItemInfo.Count)
                return arrItemInfo[selectedItemIdx];
            else
                return null;
        }
    }

    /**
     * 실제 내용물 정보의 ID (SelectedInfo가 null이면 null)
     */
    public string SelectedInfoID
    {
        get
        {
            if (SelectedInfo != null)
                return SelectedInfo.ID;
            else
                return null;
        }
    }

    /// <summary>
    /// Adds the layer as a child of the pointer's object. Init always returns true, so the null
    /// branch is not reached by the shown code.
    /// </summary>
    public static PointLayer Create(WeldeniaPointer parent, WeldeniaPointer.ID_TYPE id, UIDragScrollView drag)
    {
        PointLayer pointLayer = NGUITools.AddChild<PointLayer>(parent.gameObject);
        if (!pointLayer.Init(parent, id, drag))
        {
            pointLayer = null;
        }
        return pointLayer;
    }
	
    /**
	 * @param pointer	자신을 보유하는 WeldeniaPointer
	 * @param id		표시할 카테고리
	 * @param drag		카테고리의 스크롤바를 조절할 UIDragScrollView
	**/
    private bool Init(WeldeniaPointer pointer, WeldeniaPointer.ID_TYPE id, UIDragScrollView drag)
    {
        arrItem.Clear();

        this.pointer = pointer;
        this.type = id;

        // Panel and scroll view sit on the layer object itself, and NGUI's scroll view moves this
        // transform as it scrolls, so Update adds this.transform to each card's local position
        // when it measures distance.
        panel = this.gameObject.AddComponent<UIPanel>();
        scrollView = this.gameObject.AddComponent<UIScrollView>();
        // Dragging stays enabled even when every card fits, and clipping is off, so cards outside
        // the panel bounds are still drawn.
        scrollView.disableDragIfFits = false;
        scrollView.momentumAmount = 200;
        panel.clipping = UIDrawCall.Clipping.None;

        // Cards hang under the grid on this child; UICenterOnChild snaps the nearest card to the
        // centre after a drag, and Recenter below applies it once after layout.
        UICenterOnChild center = NGUITools.AddChild<UICenterOnChild>(panel.gameObject);
        UIGrid grid = center.gameObject.AddComponent<UIGrid>();
        grid.arrangement = UIGrid.Arrangement.Horizontal;
        grid.cellWidth = cellWidth;
        grid.pivot = UIWidget.Pivot.Left;

        UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");

        // Each category reads its ID list from its own save helper and builds the same card; only
        // the name source and the picture differ. ID_NONE adds no cards.
        if (id == WeldeniaPointer.ID_TYPE.ID_PERSON)
        {
            string[] personIdArr = LePersonInfomationSaveHelper.Instance.GetPersonIDList();
            int idx = 0;
            foreach (string personId in personIdArr)
            {
                LePersonInfomation person = LePersonInfomationSaveHelper.Instance.GetPersonInfomation(personId);
                // Hidden entries are skipped without advancing idx, so btn.idx equals the card's
                // position in both lists.
                if (person.Visibility < LeVisibility.VISIBLE)
                    continue;

                // 600 by 600 background shown at half scale. Its collider, UICenterOnClick,
                // UIButton and BtnPointCol make a tap centre the card and report idx, and its
                // UIDragScrollView lets a drag that starts on the card scroll this strip.
                UISprite back = NGUITools.AddChild<UISprite>(grid.gameObject);
                back.atlas = atlas;
                back.spriteName = "back0";
                back.type = UIBasicSprite.Type.Sliced;
                back.width = 600;
                back.height = 600;
                back.name = personId;
                back.depth = 0;
                back.gameObject.AddComponent<BoxCollider>();
                back.ResizeCollider();
                back.gameObject.AddComponent<UICenterOnClick>();
                back.gameObject.AddComponent<UIButton>();
                BtnPointCol btn = back.gameObject.AddComponent<BtnPointCol>();
                btn.idx = idx;
                btn.PointLayer = this;
                UIDragScrollView drag2 = back.gameObject.AddComponent<UIDragScrollView>();
                drag2.scrollView = this.scrollView;

				// The picture is the first atlas sprite, inset 50 on each side at depth 1 above
				// the background; a person with no sprites shows the bare background.
				if (person.SpriteCount > 0)
				{
					UISprite main = NGUITools.AddChild<UISprite>(back.gameObject);
					LeAtlas leAtlasInfo = person.AtlasList[0];
					main.atlas = leAtlasInfo.Atlas;
					main.spriteName = leAtlasInfo.SpriteName;
					main.width = back.width - 100;
					main.height = back.height - 100;
					main.depth = 1;
				}

				back.transform.localScale = new Vector3(0.5f, 0.5f);

                arrItem.Add(back.gameObject);
                arrItemInfo.Add(person);

                // Queues this card for the click replay in Update when its Name matches the last
                // committed one.
                if (person.Name.Equals(lastItemName))
                    lastSelectedIdx = idx;

                idx++;
            }
        }
        else if (id == WeldeniaPointer.ID_TYPE.ID_CASE)
        {
            int idx = 0;
            string[] caseArr = LeCaseInfomationSaveHelper.Instance.GetCaseIDList();
            foreach (string caseID in caseArr)
            {
                LeCaseInfomation caseInfo = LeCaseInfomationSaveHelper.Instance.GetCaseInfomation(caseID);
                if (caseInfo.Visibility < LeVisibility.VISIBLE)
					continue;

                UISprite back = NGUITools.AddChild<UISprite>(grid.gameObject);
                back.atlas = atlas;
                back.spriteName = "back0";
                back.type = UIBasicSprite.Type.Sliced;
                back.width = 600;
                back.height = 600;
                back.name = caseInfo.Name;
                back.depth = 0;
                back.gameObject.AddComponent<BoxCollider>();
                back.ResizeCollider();
                back.gameObject.AddComponent<UICenterOnClick>();
                back.gameObject.AddComponent<UIButton>();
                BtnPointCol btn = back.gameObject.AddComponent<BtnPointCol>();
                btn.idx = idx;
                btn.PointLayer = this;
                UIDragScrollView drag2 = back.gameObject.AddComponent<UIDragScrollView>();
                drag2.scrollView = this.scrollView;

                if (caseInfo.SpriteCount > 0)
                {
                    // Other categories use a Unity Sprite through UI2DSprite, inset 25 on each
                    // side.
                    UI2DSprite main = NGUITools.AddChild<UI2DSprite>(back.gameObject);
                    main.sprite2D = caseInfo.GetSpriteList[0].Sprite_;
                    main.width = back.width - 50;
                    main.height = back.height - 50;
                }

				back.transform.localScale = new Vector3(0.5f, 0.5f);

                arrItem.Add(back.gameObject);
                arrItemInfo.Add(caseInfo);

                if (caseInfo.Name.Equals(lastItemName))
                    lastSelectedIdx = idx;

                idx++;
            }
        }
        else if (id == WeldeniaPointer.ID_TYPE.ID_CLUE)
        {
            int idx = 0;
            string[] clueArr = LeClueInfomationSaveHelper.Instance.GetClueIdList();
            foreach (string clueID in clueArr)
            {
                LeClueInfomation clue = LeClueInfomationSaveHelper.Instance.GetClueInfomation(clueID);
                if (clue.Visibility < LeVisibility.VISIBLE)
                    continue;

                UISprite back = NGUITools.AddChild<UISprite>(grid.gameObject);
                back.atlas = atlas;
                back.spriteName = "back0";
                back.type = UIBasicSprite.Type.Sliced;
                back.width = 600;
                back.height = 600;
                back.name = clue.Name;
                back.depth = 0;
                back.gameObject.AddComponent<BoxCollider>();
                back.ResizeCollider();
                back.gameObject.AddComponent<UICenterOnClick>();
                back.gameObject.AddComponent<UIButton>();
                BtnPointCol btn = back.gameObject.AddComponent<BtnPointCol>();
                btn.idx = idx;
                btn.PointLayer = this;
                UIDragScrollView drag2 = back.gameObject.AddComponent<UIDragScrollView>();
                drag2.scrollView = this.scrollView;

                if (clue.SpriteCount > 0)
                {
                    UI2DSprite main = NGUITools.AddChild<UI2DSprite>(back.gameObject);
                    main.sprite2D = clue.GetSpriteList[0].Sprite_;
                    main.width = back.width - 50;
                    main.height = back.height - 50;
                }

				back.transform.localScale = new Vector3(0.5f, 0.5f);

                arrItem.Add(back.gameObject);
                arrItemInfo.Add(clue);

                if (clue.Name.Equals(lastItemName))
                    lastSelectedIdx = idx;

                idx++;
            }
        }
        else if (id == WeldeniaPointer.ID_TYPE.ID_MAP)
        {
            int idx = 0;
            string[] stageArr = LeStageInfomationSaveHelper.Instance.GetStageIDList();
            foreach (string stageID in stageArr)
            {
                LeStageInfomation stage = LeStageInfomationSaveHelper.Instance.GetStageInfomation(stageID);
                if (stage.Visibility < LeVisibility.VISIBLE)
					continue;

                UISprite back = NGUITools.AddChild<UISprite>(grid.gameObject);
                back.atlas = atlas;
                back.spriteName = "back0";
                back.type = UIBasicSprite.Type.Sliced;
                back.width = 600;
                back.height = 600;
                back.name = stage.Name;
                back.depth = 0;
                back.gameObject.AddComponent<BoxCollider>();
                back.ResizeCollider();
                back.gameObject.AddComponent<UICenterOnClick>();
                back.gameObject.AddComponent<UIButton>();
                BtnPointCol btn = back.gameObject.AddComponent<BtnPointCol>();
                btn.idx = idx;
                btn.PointLayer = this;
                UIDragScrollView drag2 = back.gameObject.AddComponent<UIDragScrollView>();
                drag2.scrollView = this.scrollView;

                if (stage.SpriteCount > 0)
                {
                    UI2DSprite main = NGUITools.AddChild<UI2DSprite>(back.gameObject);
                    main.sprite2D = stage.GetSpriteList[0].Sprite_;
                    main.width = back.width - 50;
                    main.height = back.height - 50;
                }

				back.transform.localScale = new Vector3(0.5f, 0.5f);

                arrItem.Add(back.gameObject);
                arrItemInfo.Add(stage);

                if (stage.Name.Equals(lastItemName))
                    lastSelectedIdx = idx;

                idx++;
            }
        }

        // Lays the cards out 450 apart from the left pivot, then centres the nearest one before
        // the first Update measures distances.
        grid.Reposition();
        center.Recenter();
        // Redirects the pointer's backdrop drag to this strip, so a drag on empty backdrop scrolls
        // the current category.
        drag.scrollView = this.scrollView;
        selectedItemIdx = -1;

        return true;
    }

	void Start ()
    {
	}
	
	void Update ()
    {
        // Replays the click queued by Init. SendMessage calls OnClick on every component of the
        // card that defines it, so UICenterOnClick centres the card; BtnPointCol forwards to
        // Click, which acts only if idx already equals selectedItemIdx.
        if (lastSelectedIdx != -1)
        {
            arrItem[lastSelectedIdx].SendMessage("OnClick");
            lastSelectedIdx = -1;
        }

		// With no visible cards nothing is measured, selectedItemIdx stays -1, and SelectedInfo
		// stays null.
		if (arrItem.Count == 0)
			return;
		
		// First pass picks the nearest card without rescaling. Distance runs from the origin to
		// the card's local position plus this layer's, which carries the scroll offset.
		if (selectedItemIdx == -1)
		{
			float dis = 0;
			for (int idx = 0; idx < arrItem.Count; idx++)
			{
				if (idx == 0)
				{
					this.selectedItemIdx = 0;
					dis = Vector3.Distance(arrItem[0].transform.localPosition + this.transform.localPosition, new Vector3(0, 0));
				}
				else
				{
					float buf = Vector3.Distance(arrItem[idx].transform.localPosition + this.transform.localPosition, new Vector3(0, 0));
					// Strict comparison, so on a tie the lower index keeps the selection.
					if (dis > buf)
					{
						this.selectedItemIdx = idx;
						dis = Vector3.Distance(arrItem[idx].transform.localPosition + this.transform.localPosition, new Vector3(0, 0));
					}
				}
			}
		}
		else
		{
            float minD = 0;
            float curD = 0;
			for (int idx = 0; idx < arrItem.Count; idx++)
			{
                curD = Vector3.Distance(arrItem[idx].transform.localPosition + this.transform.localPosition, new Vector3(0, 0));
                // Scale falls off linearly with distance. At 0 the card is 0.5+0.5 = 1, at 225 it
                // is 0.5+0.25 = 0.75, and at 450 or more val is zero or negative, is clamped, and
                // leaves 0.5.
                float val = 0.5f * ((cellWidth - curD) / cellWidth);
                if (val < 0)
                    val = 0;
                arrItem[idx].transform.localScale = new Vector3(0.5f + val, 0.5f + val);
                if (idx == 0)
                {
                    this.selectedItemIdx = 0;
                    minD = curD;
                }
                else
                {
                    if (minD > curD)
                    {
                        this.selectedItemIdx = idx;
                        minD = curD;
                    }
                }
			}
		}
	}

    public void End()
    {
		if (this.gameObject == null)
			return;

        // Children are destroyed one by one before the layer itself. Unity's Destroy takes effect
        // at frame end, so fields such as type can still be read right after End returns.
        Transform[] arrTransforms = GetComponentsInChildren<Transform>();
        foreach (Transform trans in arrTransforms)
        {
            if (trans == gameObject.transform)
                continue;
			
            Destroy(trans.gameObject);
        }
        Destroy(this.gameObject);
    }

    public void Click(int idx)
    {
        // Only the centred card commits; a tap on any other card just lets UICenterOnClick slide
        // it to the centre.
        if (idx != this.selectedItemIdx)
            return;

        if (null != this.pointer)
        {
            Debug.Log("Set Item Info : " + arrItemInfo[selectedItemIdx].Name);
            // Stored statically so the next layer built, in any category, reselects a card with
            // this Name.
            lastItemName = arrItemInfo[selectedItemIdx].Name;
            this.pointer.Click();
        }
    }
}
