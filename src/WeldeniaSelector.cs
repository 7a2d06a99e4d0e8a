using UnityEngine;

/**
 * @file 	WeldeniaSelector.cs
 * @date	2013/12/18
 * @brief	선택하기 행동에서 표시되는 선택지
 */

public class WeldeniaSelector : WeldeniaUI
{
    private UIPanel panel;       //!< UIPanel   

    private UISprite[] arrSpr;  //!< NGUI sprite 배열
    private UIButton[] arrBtn;  //!< NGUI button 배열

    private LeActionSelect.SelectHandler handler;  //!< 선택하기 행동에 쓰이는 핸들러

    /**
     * @param name      선택지 이름
     * @param parentObj WeldeniaSelector가 붙을 부모 객체
     * @param arrList   선택지의 종류 배열
     * @param handler   선택지를 클릭했을 때 받을 핸들러
     */
    public static WeldeniaSelector Create(string name, GameObject parentObj, string[] arrList, LeActionSelect.SelectHandler handler)
    {
        WeldeniaSelector selector = NGUITools.AddChild<WeldeniaSelector>(parentObj);
        if (!selector.Init(name, arrList, handler))
        {
            selector = null;
        }
        return selector;
    }
    
    void Awake()
    {
    }

	void Start ()
    {

	}

    bool Init(string name, string[] arrList, LeActionSelect.SelectHandler handler)
    {
		// Clears the skip flag when the choices come up.
		GameModule.Instance.Skip = false;
        this.gameObject.name = name;
        panel = this.gameObject.AddComponent<UIPanel>();
        // Goes through WeldeniaUI to SetDepth, which adds the scene depth. It has to come after the
        // panel is created, or it does nothing.
        depth = 52;

        arrSpr = new UISprite[arrList.Length];
        arrBtn = new UIButton[arrList.Length];
		
        UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
		Font font = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);

        // The top button's y, which centres the stack on 150. Each button steps down by its height
        // plus 40, e.g. 3 buttons 100 high start at 150 + 140 = 290 and end at 10. This assumes
        // the placed sprite's height matches the atlas height.
        float posY = 150 + (arrList.Length - 1) * (atlas.GetSprite("selectBtn0").height + 40) * 0.5f;

        for (int idx = 0; idx < arrList.Length; idx++)
        {
            arrSpr[idx] = NGUITools.AddChild<UISprite>(this.gameObject);
            arrSpr[idx].atlas = atlas;
            arrSpr[idx].spriteName = "selectBtn0";
            arrSpr[idx].MakePixelPerfect();
            arrSpr[idx].transform.localPosition = new Vector3(0, posY);
            arrSpr[idx].gameObject.AddComponent<BoxCollider>();
            arrSpr[idx].ResizeCollider();
            arrBtn[idx] = arrSpr[idx].gameObject.AddComponent<UIButton>();
            arrBtn[idx].hover = new Color(1f, 1f, 1f);
            arrBtn[idx].pressed = new Color(1f, 1f, 1f);
            arrSpr[idx].gameObject.AddComponent<UIButtonScale>();
            BtnCallMethod btnMethod = arrSpr[idx].gameObject.AddComponent<BtnCallMethod>();
            btnMethod.inst = this;
            btnMethod.methodName = "Click";
            // BtnCallMethod passes string parameters, so the index goes in as text and is parsed
            // back in Click.
            btnMethod.parameter = new string[1];
			btnMethod.parameter[0] = idx.ToString();

            WeldeniaLabel label = NGUITools.AddChild<WeldeniaLabel>(arrSpr[idx].gameObject);
			label.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
            label.width = arrSpr[idx].width;
            label.height = arrSpr[idx].height;
            label.fontSize = 55;
            label.depth = 1;
            label.text = arrList[idx];

            posY -= arrSpr[idx].height + 40;
        }

        this.handler = handler;

        return true;
    }

	void Update ()
    {
	}

    /**
     * @param idx   선택지의 arrSpr 배열의 인덱스를 WeldeniaUI 형식으로 저장
     */
    public void Click(string[] idx)
    {
        SoundModule.Instance.PlayEffect("button04");
        handler(int.Parse(idx[0]));
        WeldeniaUIMgr.Instance.DicUIs.Remove("Selector");
        Release();
        GameModule.Instance.Action();
    }

    protected override void SetDepth(int depth)
    {
        // Stored depth is relative to the current scene, e.g. 52 at scene depth 10 gives a panel
        // depth of 62.
        if (panel != null)
            panel.depth = depth + SceneMgr.Instance.CurScene.Depth;
    }

    protected override int GetDepth()
    {
        if (panel != null)
            return panel.depth - SceneMgr.Instance.CurScene.Depth;
        else
            return 0;
    }

    protected override void SetColor(Color color)
    {	
    }

    protected override Color GetColor()
    {
        return new Color();
    }
}
