/*
 * Builds the second-floor map from stages whose Level is "2층", drawn over the "2f" background
 * sprite with labels at size 30. Init runs once from Create and reads every stage ID from the save
 * helper. It appends each placed stage to listStageInfo and names that stage's sprite with the
 * matching index. Click turns the name back into infoIdx and asks for confirmation. Move reads the
 * same index, marks a VISIBLE stage MEMORIZED and hands control back to the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class Map2F : Map
{
    #region PRIVATE_MEMBER_VARIABLES
    /// <summary>
    /// -1 until the first Click stores a sprite's parsed list index.
    /// </summary>
    private int infoIdx = -1;
    private List<LeStageInfomation> listStageInfo = new List<LeStageInfomation>();
    #endregion

    #region CONSTRUCTORS
    private Map2F()
    {
        // Gives FloorType the G2F value before Init runs.
        floorType = FLOOR.G2F;
    }
    #endregion

    #region USER_DEFINED_METHODS
    public static Map2F Create(GameObject parent)
    {
        Map2F map = NGUITools.AddChild<Map2F>(parent);
        if (!map.Init())
        {
            Destroy(map.gameObject);
            map = null;
        }
        return map;
    }

    private bool Init()
    {
        // Stored in the base panel field, which the Depth property reads and writes, so Depth
        // needs Init to have run.
        panel = gameObject.AddComponent<UIPanel>();
        UIScrollView scrollView = gameObject.AddComponent<UIScrollView>();

        panel.baseClipRegion = new Vector4(0, 0f, (GameModule.Instance.width * 0.67396f) - 20f, 880f);
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        panel.clipSoftness = new Vector2(10, 10);
        // Unrestricted movement lets the 2048 x 2048 background be dragged on both axes beyond the
        // clip edges.
        scrollView.movement = UIScrollView.Movement.Unrestricted;

        panel.name = "MapPanel";

        sprMapBack = NGUITools.AddChild<UISprite>(panel.gameObject);
        sprMapBack.gameObject.AddComponent<BoxCollider>();
        UIDragScrollView dragScroll = sprMapBack.gameObject.AddComponent<UIDragScrollView>();

        sprMapBack.atlas = Resources.Load<UIAtlas>("map/atlas0"); ;
        sprMapBack.spriteName = "2f";
        sprMapBack.width = 2048;
        sprMapBack.height = 2048;
        // Resized after width and height are set so the collider covers the full square.
        sprMapBack.ResizeCollider();
        // Drags on the background are forwarded to the scroll view added above.
        dragScroll.scrollView = scrollView;

        UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        Font font = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);

        string[] stageIDs = LeStageInfomationSaveHelper.Instance.GetStageIDList();
        foreach (string id in stageIDs)
        {
            LeStageInfomation stageInfo = LeStageInfomationSaveHelper.Instance.GetStageInfomation(id);

            if (stageInfo.Visibility < LeVisibility.INVISIBLE)
                continue;

            if (stageInfo.Level == null)
                continue;

            // The same string keys this map in MapScene's dicMaps.
            if (stageInfo.Level.Equals("2층"))
            {
                GameObject childObj = NGUITools.AddChild(sprMapBack.gameObject);
                childObj.transform.localPosition = new Vector3(stageInfo.Location.x * 2, stageInfo.Location.y * 2);

                UISprite childBtn = NGUITools.AddChild<UISprite>(childObj);
                childBtn.atlas = atlas;
                childBtn.spriteName = "white";
                childBtn.type = UIBasicSprite.Type.Sliced;
                childBtn.color = new Color(44f / 255f, 203f / 255f, 175f / 255f, 1f / 255f);
                childBtn.width = (int)(stageInfo.Location.width * 2);
                childBtn.height = (int)(stageInfo.Location.height * 2);
                childBtn.depth = 1;

                // Only stages above GONE get a collider and a UIButton; below that, the sprite and
                // label are drawn but cannot be tapped.
                if (stageInfo.Visibility > LeVisibility.GONE)
                {
                    childBtn.gameObject.AddComponent<BoxCollider>();
                    childBtn.ResizeCollider();
                    UIButton btn = childBtn.gameObject.AddComponent<UIButton>();
                    btn.tweenTarget = null; // 이거 중요..
                    btn.hover = new Color(44f / 255f, 203f / 255f, 175f / 255f, 1f / 255f);
                    // Hover keeps the faint resting alpha, while pressed and disabled use full
                    // alpha so a touched area lights up.
                    btn.pressed = new Color(44f / 255f, 203f / 255f, 175f / 255f, 1);
                    btn.disabledColor = new Color(44f / 255f, 203f / 255f, 175f / 255f, 1);

                    if (stageInfo.Visibility > LeVisibility.INVISIBLE && stageInfo.Visibility < 4)
                    {
                        EventDelegate.Parameter param = new EventDelegate.Parameter();

                        param.obj = childBtn.gameObject;
                        param.expectedType = typeof(GameObject);

                        // The delegate reaches the private Click by name, with the sprite's
                        // GameObject as its single argument.
                        EventDelegate del = new EventDelegate(this, "Click");
                        del.parameters[0] = param;
                        btn.onClick.Add(del);
                    }
                    else
                    {
                        EventDelegate.Set(btn.onClick, MoveToClosed);
                    }
                }

                WeldeniaLabel lbl = NGUITools.AddChild<WeldeniaLabel>(childObj);
                lbl.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
                lbl.fontSize = 30;
                // The label is inset 10 px from the area, so a 120 x 80 area gets a 110 x 70
                // label, drawn one depth above it.
                lbl.width = childBtn.width - 10;
                lbl.height = childBtn.height - 10;
                lbl.depth = childBtn.depth + 1;

                // Names show only above VISIBLE; anything lower shows a question mark instead.
                if (stageInfo.Visibility > LeVisibility.VISIBLE)
                {
                    lbl.text = stageInfo.Name;

                    string[] arText = lbl.text.Split('\\');
                    if (arText.Length > 1)
                    {
                        lbl.text = string.Empty;
                        for (int i = 0; i < arText.Length; ++i)
                        {
                            lbl.text += arText[i];
                            if (i == (arText.Length - 1))
                                break;
                            else
                                lbl.text += '\n';
                        }
                    }
                }
                else
                {
                    lbl.text = "?";
                }

                // Keep this before Add: the name must be the index the stage receives, so Click
                // can find it again.
                childBtn.name = listStageInfo.Count.ToString();
                listStageInfo.Add(stageInfo);
            }
        }

        return true;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    private void Click(GameObject objIdx)
    {
        SoundModule.Instance.PlayEffect("button04");

        // int.Parse succeeds because every Click-bound sprite was named with a list index.
        infoIdx = int.Parse(objIdx.name);

        MessageBox.Create("이동하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Move", 0f);
    }

    private void MoveToClosed()
    {
        // The message box is given a null target and an empty method name, unlike Click, and
        // offers only OK.
        SoundModule.Instance.PlayEffect("button01");

        MessageBox.Create("현재는 이동할 수\n없는 구역입니다.", MessageBox.TYPE.OK, null, string.Empty, 0f);
    }

    private void Move()
    {
        // A stage entered while VISIBLE is recorded as MEMORIZED before its script loads.
        if (listStageInfo[infoIdx].Visibility == LeVisibility.VISIBLE)
            listStageInfo[infoIdx].Visibility = LeVisibility.MEMORIZED;

        GameModule.Instance.Camera.transform.localPosition = new Vector3(0f, 0f);
        GameModule.Instance.LoadScript(LeScriptContainer.Instance[listStageInfo[infoIdx].ScriptCode]);

        SceneMgr.Instance.EndPopScene();
        GameModule.Instance.Pause = false;

        GameModule.Instance.Action();
    }
    #endregion
}
