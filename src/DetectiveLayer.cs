/*
 * Base for the detective list screens. Init draws the divider lines and a clipped, vertically
 * scrolling panel. A subclass then fills listInfo and calls MakeMoreUI, which lays the entries out
 * as a two-column grid of buttons. Clicking a button calls CreateDescWindow, which opens a modal
 * window for that entry and marks it and its descriptions as read. The window's close button calls
 * CloseDescWindow, which destroys the window and hides that entry's new badge. selectedIdx and the
 * parallel lists listInfo and listNewObj carry state between these calls.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

public abstract class DetectiveLayer : MonoBehaviour {
    protected DetectiveScene scene;

    /// <summary>
    /// Filled by the subclass's Init before MakeMoreUI runs. An entry's index is its grid position
    /// and also its button's name.
    /// </summary>
    protected List<LeAbstractInfomation> listInfo = new List<LeAbstractInfomation>();

    protected UIPanel panel;
    protected UIScrollView scroll;
    protected UIPanel panelDescWindow;

    /// <summary>
    /// Holds one new badge per listInfo entry, in the same order, so selectedIdx indexes both
    /// lists.
    /// </summary>
    protected List<GameObject> listNewObj = new List<GameObject>();

    /// <summary>
    /// Stays -1 until a button is clicked. CreateDescWindow sets it by parsing the clicked button's
    /// name.
    /// </summary>
    protected int selectedIdx = -1;

    protected DetectiveLayer() {
    }

    /// <summary>
    /// Builds the frame shared by every layer. It must run before MakeMoreUI, because MakeMoreUI
    /// parents its items to panel and binds their drags to scroll.
    /// </summary>
    protected virtual bool Init(GameObject gobj, DetectiveScene _scene) {
        scene = _scene;

        UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");

        UISprite spriteCol = NGUITools.AddChild<UISprite>(gameObject);
        spriteCol.atlas = atlas;
        spriteCol.spriteName = "white";
        spriteCol.type = UIBasicSprite.Type.Sliced;
        spriteCol.border = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
        spriteCol.width = 2;
        spriteCol.height = 1030;
        // The x offset scales with screen width. For example, a width of 1920 puts the line at
        // about -425.
        spriteCol.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.22135f, 0.0f);
        spriteCol.depth = 13;
        spriteCol.name = "line";
        spriteCol.color = new Color(44.0f / 255.0f, 203.0f / 255.0f, 175.0f / 255.0f);

        UISprite spriteRow = NGUITools.AddChild<UISprite>(gameObject);
        spriteRow.atlas = atlas;
        spriteRow.spriteName = "line";
        spriteRow.type = UIBasicSprite.Type.Sliced;
        spriteRow.border = new Vector4(400.0f, 1.0f, 400.0f, 1.0f);
        spriteRow.width = 800;
        spriteRow.height = 2;
        spriteRow.transform.localPosition = new Vector3(238.0f, 0.0f);
        // The 800-wide line is rotated 90 degrees about Z, so it stands as a vertical line at x
        // 238.
        spriteRow.transform.localEulerAngles = new Vector3(spriteRow.transform.localEulerAngles.x, spriteRow.transform.localEulerAngles.y, 90.0f);
        spriteRow.depth = 11;

        // set panel
        panel = NGUITools.AddChild<UIPanel>(gameObject);
        panel.name = "Panel";
        panel.depth = 210;
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        // The clip width scales with the screen (about 1262 at a width of 1920). The height is
        // fixed at 850.
        panel.baseClipRegion = new Vector4(0, 0, GameModule.Instance.width * 0.65729f, 850);
        panel.clipSoftness = new Vector2(0, 10);
        // This offset of -341 cancels the panel's +341 position, so the clip area stays centred on
        // the layer. Panel-local y 0, where the first row sits, then lies 341 above centre, near
        // the top of the clip area (which spans local y -766 to 84).
        panel.clipOffset = new Vector2(0, -341);
        panel.transform.localPosition = new Vector3(GameModule.Instance.width * 0.13773f, 341);

        scroll = panel.gameObject.AddComponent<UIScrollView>();
        scroll.movement = UIScrollView.Movement.Vertical;
        // Dragging is turned off when all rows already fit in the clip area.
        scroll.disableDragIfFits = true;

        return true;
    }

    /// <summary>
    /// Adds one cell per listInfo entry under the scroll panel. Each cell has a click area, an
    /// optional icon, a new badge and a name. Column is i % 2 and row is i / 2 (integer division),
    /// with 156 units between rows.
    /// </summary>
    protected void MakeMoreUI() {
        UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");

        for (int i = 0; i < listInfo.Count; ++i) {
            // Separators start at the third item, so the first row gets none. Each one sits 78
            // above its item, halfway to the row before it.
            if (i != 0 && i != 1) {
                UISprite spriteLine = NGUITools.AddChild<UISprite>(panel.gameObject);
                spriteLine.name = "ItemLine";
                spriteLine.atlas = atlas;
                spriteLine.spriteName = "line";
                spriteLine.type = UIBasicSprite.Type.Sliced;
                spriteLine.border = new Vector4(200.0f, 1.0f, 200.0f, 1.0f);
                spriteLine.width = (int)(GameModule.Instance.width * 0.30677f);
                spriteLine.height = 2;
                // For i = 3 at a width of 1920: column 1 and row 1, so x = -331 + 662 = 331 and y
                // = -156 + 78 = -78.
                spriteLine.transform.localPosition = new Vector3(-(0.1724f * GameModule.Instance.width) + (0.3448f * GameModule.Instance.width) * (i % 2), (-156 * (i / 2)) + 78);
            }

            GameObject dummy = NGUITools.AddChild(panel.gameObject);
            // The cell uses the same column x as its separator but sits at y = -156 * row, with no
            // +78.
            dummy.transform.localPosition = new Vector3(-(0.1724f * GameModule.Instance.width) + (0.3448f * GameModule.Instance.width) * (i % 2), (-156 * (i / 2)));

            int buttonWidth = (int)(GameModule.Instance.width * 0.30677f);

            UISprite spriteBtn = NGUITools.AddChild<UISprite>(dummy);
            spriteBtn.atlas = atlas;
            spriteBtn.spriteName = "white";
            spriteBtn.type = UIBasicSprite.Type.Sliced;
            spriteBtn.border = new Vector4(1, 1, 1, 1);
            // The alpha is 1/255, so the button is nearly invisible but its collider still takes
            // clicks. A press tints it to half alpha, and hover keeps the default colour, so
            // hovering shows no change.
            spriteBtn.color = new Color(44.0f / 255.0f, 203.0f / 255.0f, 175.0f / 255.0f, 1.0f / 255.0f);
            spriteBtn.width = (int)(GameModule.Instance.width * 0.30677f);
            spriteBtn.height = 147;
            spriteBtn.gameObject.AddComponent<BoxCollider>();
            // The collider is resized after width and height are set, so it matches the 147-high
            // cell.
            spriteBtn.ResizeCollider();

            UIButton btn = spriteBtn.gameObject.AddComponent<UIButton>();
            btn.defaultColor = spriteBtn.color;
            btn.pressed = new Color(44.0f / 255.0f, 203.0f / 255.0f, 175.0f / 255.0f, 0.5f);
            btn.hover = spriteBtn.color;

            spriteBtn.depth = 5;

            // Drags that start on a button are passed to the list's scroll view, so the grid
            // scrolls even when touched over a button.
            UIDragScrollView dragScroll = spriteBtn.gameObject.AddComponent<UIDragScrollView>();
            dragScroll.scrollView = scroll;

            EventDelegate.Parameter param = new EventDelegate.Parameter();
            param.obj = spriteBtn.gameObject;
            param.expectedType = typeof(GameObject);

            // The delegate calls CreateDescWindow by name and passes the button's GameObject. The
            // method reads the item index back from the name set below.
            EventDelegate ed = new EventDelegate(this, "CreateDescWindow");
            ed.parameters[0] = param;

            btn.onClick.Add(ed);

            spriteBtn.name = i.ToString();

            // An icon is drawn only when the entry has sprites, and it always uses the first entry
            // in AtlasList.
            if (listInfo[i].SpriteCount > 0) {
                UISprite spriteBack = NGUITools.AddChild<UISprite>(dummy);
                spriteBack.atlas = atlas;
                spriteBack.spriteName = "backIconSmall";
                spriteBack.type = UIBasicSprite.Type.Sliced;
                spriteBack.width = 130;
                spriteBack.height = 130;
                spriteBack.depth = 0;
                spriteBack.transform.localPosition = new Vector3(-buttonWidth * 0.32034f, 0);

                // When the trimmed summary text equals the fixed word 사망, the sprite name is
                // looked up in the Icon/person/atlas1 resource atlas instead of the entry's own
                // atlas. CreateDescWindow makes the same choice for its thumbnail.
                if (listInfo[i].GetSummaryDescription() != null && listInfo[i].GetSummaryDescription().Description.Trim().Equals("사망")) {
                    UISprite spriteIcon = NGUITools.AddChild<UISprite>(spriteBack.gameObject);
                    LeAtlas leatlas = listInfo[i].AtlasList[0];
                    spriteIcon.atlas = Resources.Load<UIAtlas>("Icon/person/atlas1");
                    spriteIcon.spriteName = leatlas.SpriteName;
                    // Making the icon 6 smaller than the 130 backing leaves a 3-unit border on
                    // each side.
                    spriteIcon.width = spriteBack.width - 6;
                    spriteIcon.height = spriteBack.height - 6;
                    spriteIcon.depth = 1;
                } else {
                    UISprite spriteIcon = NGUITools.AddChild<UISprite>(spriteBack.gameObject);
                    LeAtlas leatlas = listInfo[i].AtlasList[0];
                    spriteIcon.atlas = leatlas.Atlas;
                    spriteIcon.spriteName = leatlas.SpriteName;
                    spriteIcon.width = spriteBack.width - 6;
                    spriteIcon.height = spriteBack.height - 6;
                    spriteIcon.depth = 1;
                }

            }

            UISprite spriteNew = NGUITools.AddChild<UISprite>(dummy);
            spriteNew.atlas = atlas;
            spriteNew.spriteName = "new";
            spriteNew.MakePixelPerfect();
            spriteNew.transform.localPosition = new Vector3(buttonWidth * 0.11695f, 36);
            // VISIBLE shows the badge and MEMORIZED hides it. Any other value leaves the badge as
            // it was created.
            if (listInfo[i].Visibility == LeVisibility.VISIBLE) // new
            {
                spriteNew.gameObject.SetActive(true);
            } else if (listInfo[i].Visibility == LeVisibility.MEMORIZED) {
                spriteNew.gameObject.SetActive(false);
            }
            spriteNew.depth = 0;
            // A badge is added for every item, whatever its visibility, so listNewObj stays
            // aligned with listInfo.
            listNewObj.Add(spriteNew.gameObject);

            WeldeniaLabel label = NGUITools.AddChild<WeldeniaLabel>(dummy);
            label.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
            label.fontSize = 46;
            label.width = (int)(GameModule.Instance.width * 0.185f);
            label.height = 70;
            label.transform.localPosition = new Vector3(buttonWidth * 0.11695f, -9);
            label.depth = 0;
            label.text = listInfo[i].Name;
        }
    }

    /// <summary>
    /// Called through the button delegate with that button's GameObject. It builds a modal window
    /// with a thumbnail, a scrollable list of descriptions, the entry's name and a close button.
    /// While building, it marks the entry and all its descriptions as read.
    /// </summary>
    protected void CreateDescWindow(GameObject gobj) {
        SoundModule.Instance.PlayEffect("button01");

        selectedIdx = int.Parse(gobj.name);
        LeAbstractInfomation info = listInfo[selectedIdx];
        // The entry is marked read right away, but its badge in the grid is hidden only when
        // CloseDescWindow runs.
        if (info.Visibility == LeVisibility.VISIBLE) // new
        {
            info.Visibility = LeVisibility.MEMORIZED;    // read
        }

        UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");

        panelDescWindow = NGUITools.AddChild<UIPanel>(gameObject);
        // The list panel is 210, this window is 211 and the description panel is 212, so each
        // draws above the one before.
        panelDescWindow.depth = panel.depth + 1;
        panelDescWindow.name = "DescriptionWindowPanel";

        UISprite backGround = NGUITools.AddChild<UISprite>(panelDescWindow.gameObject);
        backGround.atlas = atlas;
        backGround.spriteName = "white";
        backGround.type = UIBasicSprite.Type.Sliced;
        backGround.border = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
        backGround.color = new Color(0, 0, 0, 0.5f);
        backGround.width = GameModule.Instance.width;
        backGround.height = GameModule.Instance.height;
        // A full-screen, half-transparent backdrop with a collider catches clicks, so the list
        // buttons behind the window cannot be pressed.
        backGround.gameObject.AddComponent<BoxCollider>();
        backGround.ResizeCollider();
        backGround.depth = 0;

        UISprite back = NGUITools.AddChild<UISprite>(panelDescWindow.gameObject);
        back.atlas = atlas;
        back.spriteName = "back0";
        back.type = UIBasicSprite.Type.Sliced;
        back.border = new Vector4(300.0f, 300.0f, 300.0f, 300.0f);
        back.width = 1600;
        back.height = 900;
        back.depth = 1;

        UISprite thumbnailFrame = NGUITools.AddChild<UISprite>(back.gameObject);
        thumbnailFrame.name = "thumbnailFrame";
        thumbnailFrame.atlas = atlas;
        thumbnailFrame.spriteName = "innerBack";
        thumbnailFrame.type = UIBasicSprite.Type.Sliced;
        thumbnailFrame.border = new Vector4(20, 20, 20, 20);
        thumbnailFrame.width = 600;
        thumbnailFrame.height = 600;
        thumbnailFrame.depth = 2;
        thumbnailFrame.transform.localPosition = new Vector3(-446, 107);

        if (info.GetSummaryDescription() != null && info.GetSummaryDescription().Description.Trim().Equals("사망")) {
            UISprite thumbnail = NGUITools.AddChild<UISprite>(thumbnailFrame.gameObject);
            LeAtlas leatlas = info.AtlasList[0];
            thumbnail.atlas = Resources.Load<UIAtlas>("Icon/person/atlas1");
            thumbnail.spriteName = leatlas.SpriteName;
            thumbnail.depth = 3;
            thumbnail.width = thumbnailFrame.width;
            thumbnail.height = thumbnailFrame.height;
        } else {
            UISprite thumbnail = NGUITools.AddChild<UISprite>(thumbnailFrame.gameObject);
            LeAtlas leatlas = info.AtlasList[0];
            thumbnail.atlas = leatlas.Atlas;
            thumbnail.spriteName = leatlas.SpriteName;
            thumbnail.depth = 3;
            thumbnail.width = thumbnailFrame.width;
            thumbnail.height = thumbnailFrame.height;
        }

        UISprite descFrame = NGUITools.AddChild<UISprite>(back.gameObject);
        descFrame.name = "descFrame";
        descFrame.atlas = atlas;
        descFrame.spriteName = "innerBack";
        descFrame.type = UIBasicSprite.Type.Sliced;
        descFrame.border = new Vector4(20.0f, 20.0f, 20.0f, 20.0f);
        descFrame.width = 870;
        descFrame.height = 600;
        descFrame.depth = 2;
        descFrame.transform.localPosition = new Vector3(310, 107);
        descFrame.gameObject.AddComponent<BoxCollider>();
        descFrame.ResizeCollider();

        UIDragScrollView descFrameScroll = descFrame.gameObject.AddComponent<UIDragScrollView>();

        UIPanel descPanel = NGUITools.AddChild<UIPanel>(descFrame.gameObject);
        descPanel.clipping = UIDrawCall.Clipping.SoftClip;
        // The clip region is shifted by -215 and the panel by +215, so the clip area is centred on
        // the frame at 810 by 580 while rows start at the panel's y 0.
        descPanel.baseClipRegion = new Vector4(0, -215.0f, descFrame.width - 60, descFrame.height - 20);
        descPanel.clipSoftness = new Vector2(0, 4.0f);
        descPanel.depth = panelDescWindow.depth + 1;
        descPanel.transform.localPosition = new Vector3(-20, 215);

        UIScrollView descScroll = descPanel.gameObject.AddComponent<UIScrollView>();
        descScroll.movement = UIScrollView.Movement.Vertical;
        descScroll.disableDragIfFits = true;

        descFrameScroll.scrollView = descScroll;

        int height = 0;
        // Descriptions are added from the last index down to 0, so the highest-index description
        // appears at the top.
        for (int i = (info.DescriptionCount - 1); i >= 0; --i) {
            UISprite descBg = NGUITools.AddChild<UISprite>(descScroll.gameObject);
            descBg.atlas = atlas;
            descBg.spriteName = "button1";
            descBg.type = UIBasicSprite.Type.Sliced;
            descBg.border = new Vector4(20.0f, 20.0f, 20.0f, 20.0f);
            descBg.width = 810;
            descBg.height = 100;
            descBg.depth = 1;

            WeldeniaLabel descLabel = NGUITools.AddChild<WeldeniaLabel>(descBg.gameObject);
            descLabel.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
            descLabel.fontSize = 35;
            descLabel.alignment = WeldeniaLabel.Alignment.LEFT;
            descLabel.transform.localPosition = new Vector3(0.0f, 0.0f);
            descLabel.width = 710;
            descLabel.height = 140;
            descLabel.spacingY = 4;
            descLabel.overflowMethod = WeldeniaLabel.Overflow.ResizeHeight;
            descLabel.depth = 2;
            descLabel.text = info.GetDescription(i).Description;
            if (descLabel.text[descLabel.text.Length - 1].Equals('\n')) {
                // 느낌표 다음에 줄바꿈이 있으면 줄바꿈이 하나 더 들어가서
                // 중간 크기의 텍스트 박스에 제대로 표시되지 않는 경우가 발생. remove.
                descLabel.text = descLabel.text.Remove(descLabel.text.Length - 1, 1);
            }
            // The label grows with its text. When it is taller than 60, the background becomes the
            // label height plus 40 (a 120-high label gives 160); otherwise it stays at 100.
            if (descLabel.height > 60) {
                descBg.height = descLabel.height + 40;
            }

            UISprite descNew = NGUITools.AddChild<UISprite>(descBg.gameObject);
            descNew.atlas = atlas;
            descNew.spriteName = "suggestNew";
            descNew.type = UIBasicSprite.Type.Sliced;
            descNew.width = 9;
            // The colour bar is 10 shorter than its row background, leaving 5 above and 5 below.
            descNew.height = descBg.height - 10;
            descNew.depth = 2;
            descNew.transform.localPosition = new Vector3(-396, 0);

            // update NEW mark and color
            if (info.GetDescription(i).Visibility < LeVisibility.MEMORIZED) {
                descNew.color = new Color(1.0f, 0.65882353f, 0.0f);    // 아직 읽지 않았으면 주황색으로
                info.GetDescription(i).Visibility = LeVisibility.MEMORIZED;  // 읽음 처리
            } else if (info.GetDescription(i).Visibility == LeVisibility.MEMORIZED) {
                descNew.color = new Color(44.0f / 255.0f, 203.0f / 255.0f, 175.0f / 255.0f);   // 이미 읽었으면 다른 색으로
            }

            // Each row is centred half its height below the running total, then the total moves
            // past the row plus a gap of 14. Two 100-high rows land at -50 and -164, leaving the
            // total at -228.
            height -= (descBg.height / 2);

            descBg.transform.localPosition = new Vector3(0.0f, height);

            height -= ((descBg.height / 2) + 14);
        }

        UIScrollBar descScrollBar = NGUITools.AddChild<UIScrollBar>(descFrame.gameObject);
        descScrollBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
        descScrollBar.transform.localPosition = new Vector3(410, 0);

        UISprite descScrollBackground = NGUITools.AddChild<UISprite>(descScrollBar.gameObject);
        descScrollBackground.atlas = atlas;
        descScrollBackground.spriteName = "scrollframe";
        descScrollBackground.border = new Vector4(15, 15, 15, 15);
        descScrollBackground.width = 30;
        descScrollBackground.height = 576;
        descScrollBackground.depth = 3;

        UISprite descScrollForeground = NGUITools.AddChild<UISprite>(descScrollBar.gameObject);
        descScrollForeground.atlas = atlas;
        descScrollForeground.spriteName = "scrollbar";
        descScrollForeground.type = UIBasicSprite.Type.Sliced;
        descScrollForeground.border = new Vector4(7.0f, 7.0f, 7.0f, 7.0f);
        descScrollForeground.width = 14;
        descScrollForeground.height = 560;
        descScrollForeground.depth = 4;

        descScrollBar.backgroundWidget = descScrollBackground;
        descScrollBar.foregroundWidget = descScrollForeground;
        descScroll.verticalScrollBar = descScrollBar;

        // Resetting after all rows and the scroll bar exist makes the view start at the top, with
        // the bar sized to the content.
        descScroll.ResetPosition();

        UILabel nameFrame = NGUITools.AddChild<UILabel>(back.gameObject);
        nameFrame.name = "labelNameFrame";
        nameFrame.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
        nameFrame.pivot = UIWidget.Pivot.Left;
        nameFrame.overflowMethod = UILabel.Overflow.ResizeFreely;
        nameFrame.fontSize = 30;
        nameFrame.spacingX = 12;
        nameFrame.text = "이름";
        nameFrame.transform.localPosition = new Vector3(-678, -310);
        nameFrame.depth = 2;

        UILabel nameLabel = NGUITools.AddChild<UILabel>(back.gameObject);
        nameLabel.name = "labelName";
        nameLabel.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
        nameLabel.pivot = UIWidget.Pivot.Left;
        nameLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        nameLabel.fontSize = 46;
        nameLabel.spacingX = 5;
        nameLabel.text = info.Name;
        nameLabel.transform.localPosition = new Vector3(-540, -310);
        nameLabel.depth = 2;

        UISprite btnClose = NGUITools.AddChild<UISprite>(back.gameObject);
        btnClose.gameObject.AddComponent<BoxCollider>();
        UIButton btn = btnClose.gameObject.AddComponent<UIButton>();
        btnClose.gameObject.AddComponent<UIButtonScale>();
        btnClose.name = "BtnClose";
        btnClose.atlas = atlas;
        btnClose.spriteName = "button1";
        btnClose.type = UIBasicSprite.Type.Sliced;
        btnClose.border = new Vector4(20.0f, 20.0f, 20.0f, 20.0f);
        btnClose.width = 304;
        btnClose.height = 142;
        btnClose.ResizeCollider();
        btn.pressed = new Color(1.0f, 1.0f, 1.0f);
        btnClose.depth = 2;

        btnClose.transform.localPosition = new Vector3(532, -312);

        // The close button is bound directly to CloseDescWindow, not by name.
        btn.onClick.Add(new EventDelegate(CloseDescWindow));

        WeldeniaLabel labelClose = NGUITools.AddChild<WeldeniaLabel>(btnClose.gameObject);
        labelClose.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
        labelClose.width = btnClose.width;
        labelClose.height = btnClose.height;
        labelClose.fontSize = 46;
        labelClose.spacingX = 12;
        labelClose.depth = 3;
        labelClose.text = "닫기";
    }

    /// <summary>
    /// Returns early when no window exists. Otherwise it destroys the window's children and then
    /// the window, and hides the new badge of the entry that was opened.
    /// </summary>
    protected void CloseDescWindow() {
        if (panelDescWindow == null) {
            return;
        }

        SoundModule.Instance.PlayEffect("button01");

        Transform[] arrChild = panelDescWindow.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in arrChild) {
            if (child == panelDescWindow.gameObject.transform) continue;
            Destroy(child.gameObject);
        }
        // Unity destroys the object at the end of the frame. After that, panelDescWindow compares
        // equal to null, so a later call returns at the check above.
        Destroy(panelDescWindow.gameObject);   // add for mem-leak prevention.

        // The badge is hidden whether or not the entry was new before opening.
        if (listNewObj[selectedIdx].activeSelf) {
            listNewObj[selectedIdx].SetActive(false);
        }
    }

    /// <summary>
    /// Each subclass destroys its own objects and then the layer.
    /// </summary>
    public abstract void End();
}
