/*
 * Shows a full-screen darkened overlay on which the player picks one item from a scrollable
 * PointLayer, reports it to a handler and then destroys itself. The point-out Create fixes the
 * people category and passes the item's ID to pointOutHandler. The suggest Create adds a
 * PointerChanger for people and clues, and optionally a skip button, and passes a category word
 * with the ID to suggestHandler. SelectCategory and the Prev/Next methods end the old layer before
 * building the next. A tap on the centred card reaches Click through PointLayer.Click, which calls
 * the handler, GameModule.Instance.Action and End in that order.
 */
using UnityEngine;
using System;

/**
 * @file 	WeldeniaPointer.cs
 * @date	2013/11/25
 * @brief	드래그로 스크롤 되는 화면에 해당되는 개체 표시
 */

public class WeldeniaPointer : WeldeniaUI
{
    public enum ID_TYPE
    {
        ID_PERSON,
        ID_CLUE,
        ID_CASE,
        ID_MAP,
        ID_NONE
    }

    private UIPanel panel;    //!< UIPanel
    private PointLayer curPointLayer = null; //!< 현재 선택 중 혹은 표시 중인 카테고리
    /// <summary>
    /// Static, so suggest mode opens on clues if clues were shown last and on people otherwise;
    /// only SelectCategory updates it.
    /// </summary>
    private static ID_TYPE lastIdType = ID_TYPE.ID_NONE; //!< 마지막에 보고있던 카테고리의 인덱스

    /// <summary>
    /// Sits on the backdrop, and each new PointLayer points it at its own scroll view, so a drag
    /// anywhere on the backdrop scrolls the current strip.
    /// </summary>
    private UIDragScrollView drag;  //!< 레이어 스크롤용 드래그 개체

    private UISprite sprDes;    //!< 설명창 배경 NGUI sprite
    private UILabel labelDes;   //!< 설명창 내용물에 들어갈 글자 NGUI label

    private LeActionPointOut.PointOutHandler pointOutHandler = null;    //!< 지적하기 행동에서 넘어온 경우 핸들러
    private LeActionSuggest.SuggestHandler suggestHandler = null;       //!< 제시하기 행동에서 넘어온 경우 핸들러

    public int Depth
    {
        get
        {
            if (null != panel)
                return panel.depth;
            else
                return 0;
        }

        // The layer gets one more than the panel so its cards draw above the backdrop and
        // description box.
        set
        {
            if (null != panel)
                panel.depth = value;
            
            if (null != curPointLayer)
                curPointLayer.depth = value + 1;
        }
    }

    /// <summary>
    /// Reads the live layer's category, so a layer must exist.
    /// </summary>
    public ID_TYPE type { get { return curPointLayer.type; } }

    /**
     * 지적하기 행동에 쓰는 WeldeniaPointer를 생성
     * @param parent    WeldeniaPointer가 붙을 부모 객체
     * @param handler   지적하기 행동에 쓰이는 핸들러(null이면 지적하기 수행 안함)
     * @return          성공 시 메모리 공간상의 WeldeniaPointer의 위치, 실패 시 null
     */
    public static WeldeniaPointer Create(GameObject parent, LeActionPointOut.PointOutHandler handler)
    {
		// Init always returns true, so both Create overloads return the new pointer.
		WeldeniaPointer pointer = NGUITools.AddChild<WeldeniaPointer>(parent);
        if (!pointer.Init(handler))
        {
            pointer = null;
        }
		return pointer;
	}

	public static WeldeniaPointer Create(GameObject parent, LeActionSuggest.SuggestHandler handler, bool canSkip)
	{
		WeldeniaPointer pointer = NGUITools.AddChild<WeldeniaPointer>(parent);
		if (!pointer.Init(handler, canSkip))
        {
			pointer = null;
		}
        return pointer;
    }

    /**
     * @param canSkip   현재 화면에서 WeldeniaPointer를 통해 제시하지 않는다를 보여줄 지 선택
    **/
    private bool Init(bool canSkip)
    {
        UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        panel = this.gameObject.AddComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;

        UISprite back = NGUITools.AddChild<UISprite>(panel.gameObject);
        back.gameObject.AddComponent<BoxCollider>();
        drag = back.gameObject.AddComponent<UIDragScrollView>();
        back.atlas = atlas;
        back.spriteName = "white";
        back.color = new Color(0, 0, 0, 0.5f);
        // The backdrop covers the whole game screen in half-transparent black and carries the
        // collider that catches drags between cards.
        back.width = GameModule.Instance.width;
        back.height = GameModule.Instance.height;
        back.ResizeCollider();

        sprDes = NGUITools.AddChild<UISprite>(panel.gameObject);
        sprDes.atlas = back.atlas;
        sprDes.spriteName = "button1";
        sprDes.type = UIBasicSprite.Type.Sliced;
        sprDes.width = 500;
        sprDes.height = 150;
        // Description box near the bottom of the screen; Update writes the selected card's name
        // into labelDes and widens the box to fit.
        sprDes.transform.localPosition = new Vector3(0, -420, 0);
        labelDes = NGUITools.AddChild<UILabel>(sprDes.gameObject);
        labelDes.depth = 1;
        labelDes.width = sprDes.width;
        labelDes.height = sprDes.height;
        labelDes.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_MYEONGJO_BOLD);
        labelDes.fontSize = 50;

        if (canSkip)
        {
            UISprite skipSpr = NGUITools.AddChild<UISprite>(panel.gameObject);
            // Skip button sits 150 in from the left screen edge and calls Skip.
            skipSpr.transform.localPosition = new Vector3(-GameModule.Instance.width / 2f + 150, -400);
            skipSpr.depth = 1;
            skipSpr.atlas = atlas;
            skipSpr.spriteName = "button1";
            skipSpr.type = UIBasicSprite.Type.Sliced;
            skipSpr.width = 200;
            skipSpr.gameObject.AddComponent<BoxCollider>();
            skipSpr.ResizeCollider();
            UIButton skipBtn = skipSpr.gameObject.AddComponent<UIButton>();
            skipBtn.onClick.Add(new EventDelegate(Skip));
            UILabel skipLabel = NGUITools.AddChild<UILabel>(skipSpr.gameObject);
            skipLabel.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
            skipLabel.fontSize = 50;
            skipLabel.width = skipSpr.width;
            skipLabel.height = skipSpr.height;
            skipLabel.depth = skipSpr.depth + 1;
            skipLabel.text = "제시하지 않는다";
        }

        return true;
    }

    private bool Init(LeActionPointOut.PointOutHandler handler)
    {
        // Point-out mode has no skip button and no PointerChanger, and starts on people.
        Init(false);

        pointOutHandler = handler;

        SelectCategory(ID_TYPE.ID_PERSON);

        return true;
    }

    private bool Init(LeActionSuggest.SuggestHandler handler, bool canSkip)
    {
		Init(canSkip);

        suggestHandler = handler;
        PointerChanger changer = PointerChanger.Create(this);
        changer.transform.localPosition = new Vector3(0, 450, 0);
		// Going through the changer instead of SelectCategory also sets which of its buttons is
		// disabled.
		if (lastIdType == ID_TYPE.ID_CLUE)
		{
			changer.ChangeClue();
		}
		else
		{
			changer.ChangePerson();
		}

        return true;
    }

    void Update()
    {
        // Runs only while something is selected, so the old text stays until a new selection;
        // SelectCategory and Prev/Next clear it.
        if (curPointLayer != null && curPointLayer.SelectedInfo != null)
        {
            sprDes.height = 150;
            labelDes.text = curPointLayer.SelectedInfo.Name;
            // The box keeps a 500 minimum and otherwise pads the label by 100; for example, a
            // 450-wide label gives a 550-wide box.
            if (labelDes.width < 400)
            {
                sprDes.width = 500;
            }
            else
            {
                sprDes.width = labelDes.width + 100;
            }
        }
    }

    public void SelectCategory(ID_TYPE type)
    {
        if (curPointLayer != null)
        {
            // End only schedules destruction, so the old layer lingers until frame end while the
            // new one is built.
            curPointLayer.End();
        }

        curPointLayer = PointLayer.Create(this, type, drag);
        // Set after the new layer exists so the setter also puts that layer at the scene depth
        // plus 61.
        Depth = SceneMgr.Instance.CurScene.Depth + 60;
        this.labelDes.text = string.Empty;
        lastIdType = type;
    }

    public void PrevCategory()
    {
        // curPointLayer.type is read after End, which works because Destroy is deferred to the end
        // of the frame.
        curPointLayer.End();
        // In suggest mode the strip flips between people and clues based on the old layer's type;
        // otherwise the same category is rebuilt. lastIdType is not updated here.
        if (this.suggestHandler != null)
        {
            if (curPointLayer.type == ID_TYPE.ID_PERSON)
            {
                curPointLayer = PointLayer.Create(this, ID_TYPE.ID_CLUE, drag);
            }
            else
            {
				curPointLayer = PointLayer.Create(this, ID_TYPE.ID_PERSON, drag);
            }
        }
        else
        {
            curPointLayer = PointLayer.Create(this, curPointLayer.type, drag);
        }
        curPointLayer.transform.localPosition = new Vector3(0, 50);
        Depth = SceneMgr.Instance.CurScene.Depth + 60;
        this.labelDes.text = string.Empty;
    }

    public void NextCategory()
    {
        // Same steps as PrevCategory; with only two categories in suggest mode, next and previous
        // both flip.
        curPointLayer.End();
		if (this.suggestHandler != null)
		{
			if (curPointLayer.type == ID_TYPE.ID_PERSON)
			{
				curPointLayer = PointLayer.Create(this, ID_TYPE.ID_CLUE, drag);
			}
			else
			{
				curPointLayer = PointLayer.Create(this, ID_TYPE.ID_PERSON, drag);
			}
		}
		else
		{
			curPointLayer = PointLayer.Create(this, curPointLayer.type, drag);
		}
		curPointLayer.transform.localPosition = new Vector3(0, 50);
		Depth = SceneMgr.Instance.CurScene.Depth + 60;
		this.labelDes.text = string.Empty;
    }

    public void End()
    {
        Transform[] arrTransforms = GetComponentsInChildren<Transform>();
        foreach (Transform trans in arrTransforms)
        {
            if (trans == gameObject.transform)
                continue;		    
            Destroy(trans.gameObject);
        }
        Destroy(this.gameObject);
    }

    public void Click()
    {
        if (curPointLayer != null)
        {
            // pointOutHandler is checked first; the two handlers are set by different Create
            // overloads.
            if (this.pointOutHandler != null)
            {
				Debug.Log("curPointLayer.SelectedInfoID : " + curPointLayer.SelectedInfoID);
				this.pointOutHandler(curPointLayer.SelectedInfoID);
                GameModule.Instance.Action();
                End();
            }
            else if (this.suggestHandler != null)
            {
                // The category word follows the selected item's runtime type and matches the
                // PointerChanger labels. Any other type is only logged, yet Action and End still
                // run.
                if (curPointLayer.SelectedInfo is LePersonInfomation)
                {
                    this.suggestHandler("인물", curPointLayer.SelectedInfo.ID);
                }
                else if (curPointLayer.SelectedInfo is LeClueInfomation)
                {
                    this.suggestHandler("증거", curPointLayer.SelectedInfo.ID);
                }
                else
                {
                    Debug.Log("들어올 리가 없는 녀석이 들어왔다");
                }
                GameModule.Instance.Action();
                End();
            }
        }
    }

    public void Skip()
    {
        if (this.suggestHandler != null)
        {
            // A skip reports null for both category and ID; without a suggest handler the overlay
            // is still closed.
            this.suggestHandler(null, null);
        }
        GameModule.Instance.Action();
        End();
    }

    /// <summary>
    /// WeldeniaUI depth and colour do nothing here. Layering goes through the Depth property instead.
    /// </summary>
    protected override void SetDepth(int depth)
    {
    }

    /// <summary>
    /// Reports 0 whatever the panel depth is.
    /// </summary>
    protected override int GetDepth()
    {
        return 0;
    }

    protected override void SetColor(Color color)
    {
    }

    /// <summary>
    /// Returns an all-zero, fully transparent colour because colour is not used here.
    /// </summary>
    protected override Color GetColor()
    {
        return new Color();
    }
}
