/*
 * Shows the ending title card and then moves on to the next scene. SetEnding fills the two labels
 * and picks endState from the ending's NextString. Update runs a fade state machine: the panel
 * fades in, then waits in STAY until the full-screen button added by SetScreenBtn is clicked. It
 * then fades out and, in END, changes scene according to endState.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndingScene : Scene
{
    enum FadeState
    {
        IN,
        STAY,
        OUT,
        END
    }

    enum EndState
    {
        UNKNOWN,
        TITLE,
        NEXT_CHAPTER,
        STAFF_ROLL,
        NEXT_SCRIPT
    }

    WeldeniaLabel labelEndingDesc;
    WeldeniaLabel labelEndingName;

    UIButton btnScreen = null;

    private float effectTime = 1f;
    float curTime = 0;
    FadeState fadeState;
    /// <summary>
    /// endState stays at UNKNOWN, the first enum member, unless SetEnding matches a keyword.
    /// </summary>
    EndState endState;

    private EndingScene()
    {
        id = ID_TYPE.SCENE_ENDING;
    }

    public static EndingScene Create(GameObject parentObj)
    {
        var scene = NGUITools.AddChild<EndingScene>(parentObj);
        // This panel's alpha is what the fades drive.
        scene.panel = scene.gameObject.AddComponent<UIPanel>();
        return scene;
    }

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        switch (fadeState)
        {
            case FadeState.IN:
                curTime += Time.deltaTime;
                // The alpha equals elapsed seconds, so with effectTime 1 the panel goes from 0 to
                // 1 over one second; the cap below stops it at effectTime.
                float alpha = curTime;
                if (curTime > effectTime)
                {
                    alpha = effectTime;
                    fadeState = FadeState.STAY;
                    // Reset here so the fade-out later starts from 0; STAY does not touch curTime.
                    curTime = 0;
                    // The click target is added only now, so it does not pick up taps during the
                    // fade-in.
                    SetScreenBtn();
                }
                panel.alpha = alpha;

                break;
            case FadeState.OUT:
                curTime += Time.deltaTime;
                // Mirror of the fade-in: with effectTime 1, the alpha drops from 1 to 0 over one
                // second.
                alpha = effectTime - curTime;
                if (curTime > effectTime)
                {
                    alpha = 0;
                    fadeState = FadeState.END;
                }
                panel.alpha = alpha;
                break;
            // END has no exit state, so this branch runs on every frame while the scene stays in
            // END.
            case FadeState.END:
                if (endState == EndState.NEXT_CHAPTER)
                {
                    SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_INTERMISSION);

                    if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        // On Android and iOS, when the next chapter (current index + 1) is not
                        // permitted, the shop is opened on its Normal tab after the intermission
                        // change. The cast expects PopScene to have made the shop the current
                        // scene.
                        if (!NativeBridge.Instance.HasPermission(LEngine.Instance.CurrentChapterIndex + 1))
                        {
                            SceneMgr.Instance.PopScene(ID_TYPE.SCENE_SHOP);
                            (SceneMgr.Instance.CurScene as ShopScene).SelectTap(ShopScene.Tap.Normal);
                        }
                    }
                }
                else if (endState == EndState.TITLE)
                {
                    SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_TITLE);
                }
                else if (endState == EndState.STAFF_ROLL)
                {
                    SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_STAFFROLL);
                }
                else if (endState == EndState.NEXT_SCRIPT)
                {
                    SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_GAME);
                    LEngine.Instance.FireActionMethod();
                }
                else
                {
                    // Reached when NextString matched none of the keywords, leaving endState
                    // UNKNOWN.
                    Debug.Log(endState);
                }
                break;
        }

    }

    public override bool BuildScene()
    {
        UISprite backSpr = NGUITools.AddChild<UISprite>(gameObject);
        backSpr.name = "back";
        backSpr.atlas = Resources.Load<UIAtlas>("UI/title");
        backSpr.spriteName = "title00.jpg";
        backSpr.type = UIBasicSprite.Type.Tiled;
        backSpr.width = GameModule.Instance.width;
        backSpr.height = GameModule.Instance.height;
        backSpr.depth = 0;

		var endDescLabelObj = NGUITools.AddChild<WeldeniaLabel>(backSpr.gameObject);
        endDescLabelObj.name = "labelEndingDesc";
        endDescLabelObj.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
        endDescLabelObj.overflowMethod = WeldeniaLabel.Overflow.ResizeFreely;
        endDescLabelObj.fontSize = 50;
        endDescLabelObj.transform.localPosition = new Vector3(0, 100);
        endDescLabelObj.depth = 1;
        labelEndingDesc = endDescLabelObj;

        var endNameLabelObj = NGUITools.AddChild<WeldeniaLabel>(backSpr.gameObject);
        endNameLabelObj.name = "labelEndingName";
        endNameLabelObj.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
        endNameLabelObj.overflowMethod = WeldeniaLabel.Overflow.ShrinkContent;
        endNameLabelObj.width = 1500;
        endNameLabelObj.height = 150;
        endNameLabelObj.fontSize = 100;
        endNameLabelObj.depth = 1;
        
        labelEndingName = endNameLabelObj;

        
        // The panel starts fully transparent so the first Update frames fade it in.
        panel.alpha = 0;
        fadeState = FadeState.IN;
        return true;
    }

    public void SetEnding(int idx)
    {
        int chapterIndex = LEngine.Instance.CurrentChapterIndex;
        // Indexes of 1000 and up are EX endings: 1003 becomes ending 3 of chapter info 1001.
        if (idx >= 1000)
        {
            idx = idx % 1000;
            chapterIndex = 1001;
        }

        LeEnvironment.ChapterInfo info = LeEnvironment.Instance.GetChapterInfo(chapterIndex);
        LeEnvironment.EndingInfo endInfo = info.GetEndingInfo(idx);

        string str = "탐정의 왕 ";
        // Chapters 1 to 5 and 1001 add a suffix; any other chapter leaves only the fixed prefix.
        switch (chapterIndex)
        {
            case 1: str += "chapter 1"; break;
            case 2: str += "chapter 2"; break;
            case 3: str += "chapter 3"; break;
            case 4: str += "chapter 4"; break;
            case 5: str += "chapter 5"; break;
            case 1001: str += "EX"; break;
        }
        str = str + " Ending " + endInfo.EndingNumber;

        labelEndingDesc.text = str;
        labelEndingName.text = "<" + endInfo.Description.Trim() + ">";
        //next
        if (endInfo.NextString.Equals("타이틀"))
        {
            endState = EndState.TITLE;
        }
        else if (endInfo.NextString.Equals("챕터"))
        {
            endState = EndState.NEXT_CHAPTER;
        }
        else if (endInfo.NextString.Equals("진행"))
        {
            endState = EndState.NEXT_SCRIPT;
        }
        else if (endInfo.NextString.Equals("스탭롤"))
        {
            endState = EndState.STAFF_ROLL;
        }
    }

    public void SetScreenBtn()
    {
    	var btn = NGUITools.AddChild<UISprite>(gameObject);
        btn.atlas = Resources.Load<UIAtlas>("UI/atlas0");
        btn.spriteName = "blank";
        btn.width = GameModule.Instance.width;
        btn.height = GameModule.Instance.height;
        // Covers the whole screen at depth 2, above the background and labels at depths 0 and 1,
        // so its collider takes taps anywhere.
        btn.depth = 2;
        btn.gameObject.AddComponent<BoxCollider>();
        
        btn.ResizeCollider();

        btnScreen = btn.gameObject.AddComponent<UIButton>();
        btnScreen.onClick.Add(new EventDelegate(Click));
    }

    public override void End()
    {
        base.End();
    }

    protected override void ResetScene()
    {

    }

    void Click()
    {
        // Only starts the fade-out; the scene change itself happens in Update once the fade
        // reaches END.
        fadeState = FadeState.OUT;
    }

    public void Skip(bool val)
    {
        //스킵시
    }


    void FadeOutAndEnd()
    {
        
    }
}
