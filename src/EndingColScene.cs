/*
 * Builds the ending collection screen: a column of six chapter tabs on the left, each with a
 * hidden page holding a vertical scroll view of that chapter's endings. Each tab is named by its
 * index, so BtnClick can parse the name back and pass it to SelectPage. SelectPage shows one page
 * at a time and tracks it in selectedIdx. The sixth tab and page use chapter info 1001, labelled
 * EX. Only endings marked open get number and description labels; the others show an empty frame.
 */
using UnityEngine;

public class EndingColScene : CollectionScene
{
    private UIScrollView scroll;

    /// <summary>
    /// Both arrays are indexed by tab position 0 to 5 and must match the tab loop count.
    /// </summary>
    private GameObject[] arrChapter = new GameObject[6];
    private UISprite[] arrSprBtn = new UISprite[6];

    /// <summary>
    /// -1 means no page is shown yet, so the first SelectPage has nothing to hide.
    /// </summary>
    private int selectedIdx = -1;

    private EndingColScene()
    {
        id = ID_TYPE.SCENE_ENDINGCOL;
    }

    public static EndingColScene Create(GameObject parent)
    {
        // If Init reports failure, the new GameObject is destroyed and null is returned, so
        // callers must check the result.
        EndingColScene inst = NGUITools.AddChild<EndingColScene>(parent);
        if (!inst.Init())
        {
            Destroy(inst.gameObject);
            inst = null;
        }

        return inst;
    }
    public override bool BuildScene()
    {
        // Loaded ahead of the base build because it is reused for the left line, the tabs and
        // every ending frame.
        UIAtlas atlas = Resources.Load<UIAtlas>("UI/atlas0");
        base.BuildScene();

        {
            //왼쪽에 선.
            UISprite spr = NGUITools.AddChild<UISprite>(window.gameObject);
            spr.atlas = atlas;
            spr.spriteName = "white";
            spr.type = UIBasicSprite.Type.Sliced;
            spr.border = new Vector4(1, 1, 1, 1);
            spr.width = 2;
            spr.height = 1030;
            // Thin vertical divider; for a width of 1920 it sits about 425 units left of centre.
            spr.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.22135f, 0.0f);
            spr.depth = 13;
            spr.name = "line";

            spr.color = new Color(44.0f / 255, 203f / 255, 175f / 255);
        }

        UISprite fileSpr = NGUITools.AddChild<UISprite>(window);
        fileSpr.atlas = Resources.Load<UIAtlas>("UI/subjects");
        fileSpr.spriteName = "ui_title_ed";
        fileSpr.MakePixelPerfect();
        fileSpr.depth = 2;
        // Pins the title sprite to the top-left corner with a 20-unit margin, offsetting by half
        // its pixel-perfect width and height.
        fileSpr.transform.localPosition = new Vector3(-GameModule.Instance.width / 2 + fileSpr.width / 2 + 20, GameModule.Instance.height / 2 - fileSpr.height / 2 - 20);


        GameObject rtChapter = NGUITools.AddChild(window);
        rtChapter.transform.localPosition = new Vector3(GameModule.Instance.width * 0.13773f, 0.0f);

        // One tab and one page per pass; i is both the tab index and the chapter slot (i + 1, or
        // 1001 when i is 5).
        for (int i = 0; i < 6; i++)
        {
            UISprite spr = NGUITools.AddChild<UISprite>(window.gameObject);

            UIButton btn = spr.gameObject.AddComponent<UIButton>();
            // Unselected tabs are grey. SelectPage disables the current tab, and the white
            // disabledColor makes it stand out as selected.
            btn.defaultColor = new Color(0.5f, 0.5f, 0.5f);
            btn.pressed = new Color(1f, 1f, 1f);
            btn.disabledColor = new Color(1f, 1f, 1f);
            spr.gameObject.AddComponent<BoxCollider>();
            // The name carries the index that BtnClick parses, so it must stay a plain integer
            // string.
            spr.name = i.ToString();
            spr.atlas = atlas;
            spr.spriteName = "button1";
            spr.type = UIBasicSprite.Type.Sliced;
            spr.width = (int)(GameModule.Instance.width * 0.21563f);
            spr.height = 110;
            spr.depth = 11;
            // Tabs step down 130 units from y 200, so tab 0 is at 200 and tab 5 at -450.
            spr.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.35833f, 200 - 130 * i);

            // Called after width and height are set so the BoxCollider matches the final size.
            spr.ResizeCollider();

            WeldeniaLabel shanlabel = NGUITools.AddChild<WeldeniaLabel>(spr.gameObject);
            shanlabel.depth = spr.depth + 1;
            shanlabel.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
            shanlabel.fontSize = 50;
            shanlabel.width = spr.width;
            shanlabel.height = spr.height;
            shanlabel.spacingX = 10;
            if (i == 5)
            {
                shanlabel.text = "EX";
            }
            else
            {
                shanlabel.text = "Chapter" + (i + 1);
            }

            EventDelegate.Parameter prm = new EventDelegate.Parameter();
            prm.obj = spr.gameObject;
            prm.expectedType = typeof(GameObject);

            // NGUI resolves BtnClick by name and passes the tab's own GameObject as its single
            // argument.
            EventDelegate dlg = new EventDelegate(this, "BtnClick");
            dlg.parameters[0] = prm;

            btn.onClick.Add(dlg);

            arrSprBtn[i] = spr;

            //=========================챕터 컨테이너
            arrChapter[i] = NGUITools.AddChild(rtChapter);
            // All pages are children of rtChapter and share one offset, so only activation decides
            // which page is visible.
            arrChapter[i].name = "Page" + i;
            arrChapter[i].transform.localPosition = new Vector3(-0.03f * GameModule.Instance.width, 0.0f);
            UIScrollView sc = NGUITools.AddChild<UIScrollView>(arrChapter[i]);
            sc.movement = UIScrollView.Movement.Vertical;
            sc.disableDragIfFits = true;

            UIPanel panel = sc.gameObject.GetComponent<UIPanel>();
            panel.depth = 201;
            panel.clipping = UIDrawCall.Clipping.SoftClip;
            // Soft clipping to a 1920 by 1000 region hides entries scrolled past the page edges.
            panel.baseClipRegion = new Vector4(0, 0, 1920, 1000);

            //스크롤바.
            UIScrollBar scBar = NGUITools.AddChild<UIScrollBar>(arrChapter[i]);
            scBar.transform.localPosition = new Vector3(GameModule.Instance.width * 0.355f, -30f, 0.0f);

            UISprite scFore = NGUITools.AddChild<UISprite>(scBar.gameObject);
            scFore.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
            scFore.spriteName = "scrollbar";
            scFore.type = UIBasicSprite.Type.Sliced;
            scFore.width = 14;
            scFore.height = 884;
            scFore.depth = 5;

            UISprite scBack = NGUITools.AddChild<UISprite>(scBar.gameObject);
            scBack.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
            scBack.spriteName = "scrollframe";
            scBack.type = UIBasicSprite.Type.Sliced;
            scBack.width = 30;
            scBack.height = 900;
            scBack.depth = 6;

            scBar.foregroundWidget = scFore;
            scBar.backgroundWidget = scBack;
            // The 14 by 884 foreground sits inside the 30 by 900 frame and fills from the top.
            scBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;

            sc.verticalScrollBar = scBar;
            // Reset after the bar is attached so the view starts at its top.
            sc.ResetPosition();


            LeEnvironment.ChapterInfo info;
            if (i == 5)
            {
                info = LeEnvironment.Instance.GetChapterInfo(1001);
            }
            else
            {
                info = LeEnvironment.Instance.GetChapterInfo(i + 1);
            }
            // A chapter with no info keeps its tab, but its page stays empty and inactive.
            if(info == null)
            {
                arrChapter[i].SetActive(false);
                continue;
            }

            int[] arr = info.GetEndingNumberList();
            int count = arr.Length;

            for (int j = 0; j < arr.Length; j++)
            {
                LeEnvironment.EndingInfo endingInfo = info.GetEndingInfo(arr[j]);

                UISprite sprFrame = NGUITools.AddChild<UISprite>(sc.gameObject);
                sprFrame.atlas = atlas;
                sprFrame.spriteName = "backIconSmall";
                sprFrame.type = UIBasicSprite.Type.Sliced;
                sprFrame.width = (int)(GameModule.Instance.width * 0.30677f);
                sprFrame.height = 147;
                sprFrame.depth = 3;

                // Two columns 0.32 of the width apart and rows 160 units apart, with the first row
                // raised so the grid is centred. For 5 endings, (5 + 1) / 2 * 80 - 80 gives 160,
                // so the rows land at y 160, 0 and -160.
                sprFrame.transform.localPosition = new Vector3(-(0.16f * GameModule.Instance.width) + 0.32f * GameModule.Instance.width * (j % 2), (count + 1) / 2 * 80 - 80 - 160 * (j / 2));

                int w = (int)(GameModule.Instance.width * 0.25f);
                UISprite spr1 = NGUITools.AddChild<UISprite>(sprFrame.gameObject);
                spr1.atlas = atlas;
                spr1.spriteName = "white";
                spr1.type = UIBasicSprite.Type.Sliced;
                spr1.border = new Vector4(1, 1, 1, 1);
                // Alpha 1/255 keeps this hit area nearly invisible while it carries the collider
                // and UIDragScrollView, so dragging over any entry scrolls the page.
                spr1.color = new Color(44.0f / 255, 203f / 255, 175f / 255, 1f/255);
                spr1.width = w;
                spr1.height = 147;

                spr1.gameObject.AddComponent<BoxCollider>();

                spr1.ResizeCollider();

                UIDragScrollView drag = spr1.gameObject.AddComponent<UIDragScrollView>();
                drag.scrollView = sc;

                // Closed endings get no labels, only the empty frame.
                if (endingInfo.isOpen)
                {
                    EventDelegate.Parameter prm1 = new EventDelegate.Parameter();
                    prm1.obj = spr1.gameObject;
                    prm1.expectedType = typeof(GameObject);

                    EventDelegate dlg1 = new EventDelegate(this, "SelectEnding");
                    dlg1.parameters[0] = prm1;

                    spr1.name = i.ToString();

                    WeldeniaLabel label1 = NGUITools.AddChild<WeldeniaLabel>(sprFrame.gameObject);
                    label1.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
                    label1.fontSize = 20;
                    label1.overflowMethod = WeldeniaLabel.Overflow.ResizeFreely;
                    label1.depth = 4;
                    label1.transform.localPosition = new Vector3(0, 30);
                    label1.text = "Ending " + endingInfo.EndingNumber;

                    WeldeniaLabel label2 = NGUITools.AddChild<WeldeniaLabel>(sprFrame.gameObject);
                    label2.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
                    label2.fontSize = 46;
                    label2.width = w - 10;
                    label2.height = 50;
                    label2.depth = 4;
                    label2.transform.localPosition = new Vector3(0, -10);
                    label2.text = endingInfo.Description.Trim();
                }
            }
      

            // Every page starts hidden; SelectPage(0) below then shows the first.
            arrChapter[i].SetActive(false);
        }
        SelectPage(0);

        return true;
    }

    void Start () {
		
	}

    void Update ()
    {

    }

    void BtnClick(GameObject gobj)
    {
        SoundModule.Instance.PlayEffect("button01");
        // The tab's name is its index, set when it was built.
        int idx = int.Parse(gobj.name);
        SelectPage(idx);
    }

    /// <summary>
    /// Hides the previous page and restores its tab to grey and clickable. It then shows page idx
    /// and disables that tab, so it cannot be clicked again while shown. idx must be 0 to 5.
    /// </summary>
    void SelectPage(int idx)
    {
        if (selectedIdx> -1)
        {
            arrChapter[selectedIdx].SetActive(false);

            arrSprBtn[selectedIdx].color = new Color(0.5f, 0.5f, 0.5f);
            arrSprBtn[selectedIdx].gameObject.GetComponent<UIButton>().isEnabled = true;
        }

        selectedIdx = idx;
        arrChapter[idx].SetActive(true);

        arrSprBtn[selectedIdx].color = new Color(1f, 1f, 1f);
        arrSprBtn[selectedIdx].gameObject.GetComponent<UIButton>().isEnabled = false;

        int[] arr = LeEnvironment.Instance.GetChapterInfo(1).GetEndingNumberList();



    }

    //엔딩보기
    void SelectEnding(GameObject obj)
    {
        SoundModule.Instance.PlayEffect("button01");
        // Shows a fixed-text OK message box instead of opening the ending.
        MessageBox.Create(45, "준비중입니다.", MessageBox.TYPE.OK, null, string.Empty, 0);
    }

    //수집 아닌 엔딩.
    void CantOpenEnding()
    {
        SoundModule.Instance.PlayEffect("button01");

        MessageBox.Create(45, "수집된 엔딩이 아닙니다.", MessageBox.TYPE.OK, null, string.Empty, 0);
    }
}
