/*
 * Builds the popup map screen: a black full-screen backdrop and a window with a title, four floor
 * buttons on the left, a close button, and a framed area on the right that holds one map per
 * floor. Buttons and maps share the floor label strings as keys, so a button's GameObject name
 * picks its map through SelectMap. SelectMap lifts the chosen map's panel above this scene's
 * panel, pushes the previous map below it and disables the chosen floor's button. BuildScene opens
 * on the area name read from the save data.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapScene : PopScene
{
    #region PRIVATE_MEMBER_VARIABLES
    /// <summary>
    /// Null until BuildScene's first SelectMap; after that, it always holds one of the values in
    /// dicMaps.
    /// </summary>
    private Map curMap; //현재 스테이지 맵
    /// <summary>
    /// Keyed by the floor label strings that also key dicBtns.
    /// </summary>
    private Dictionary<string, Map> dicMaps = new Dictionary<string, Map>(); //전체 스테이지 맵
    private Dictionary<string, UIButton> dicBtns = new Dictionary<string, UIButton>(); //조작 버튼들
    #endregion

    #region CONSTRUCTORS
    private MapScene()
    {
        id = ID_TYPE.SCENE_MAP;
    }
    #endregion

    #region USER_DEFINED_METHODS
    /// <summary>
    /// The scene starts inactive with its own UIPanel. BuildScene activates it, and that panel's
    /// depth is the reference SelectMap layers the maps around.
    /// </summary>
    public static MapScene Create(GameObject parentObj)
    {
        MapScene scene = NGUITools.AddChild<MapScene>(parentObj);
        scene.panel = scene.gameObject.AddComponent<UIPanel>();
        scene.gameObject.SetActive(false);
        return scene;
    }

    public override bool BuildScene()
    {
        gameObject.SetActive(true);

        UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        Font font = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);

        UISprite back = NGUITools.AddChild<UISprite>(gameObject);
        back.name = "Back";
        // The full-screen black sprite carries a collider, so touches on empty parts of the popup
        // land on it.
        back.gameObject.AddComponent<BoxCollider>();
        back.atlas = atlas;
        back.spriteName = "white";
        back.color = new Color(0f, 0f, 0f);
        back.type = UIBasicSprite.Type.Sliced;
        back.width = GameModule.Instance.width;
        back.height = GameModule.Instance.height;
        back.ResizeCollider();
        back.depth = 0;

        UISprite window = NGUITools.AddChild<UISprite>(back.gameObject);
        window.atlas = atlas;
        window.spriteName = "back3";
        window.type = UIBasicSprite.Type.Sliced;
        window.width = GameModule.Instance.width;
        window.height = GameModule.Instance.height;
        window.name = "Window";
        window.depth = 1;

        UISprite subTitle = NGUITools.AddChild<UISprite>(window.gameObject);
        subTitle.atlas = Resources.Load<UIAtlas>("UI/subjects"); ;
        subTitle.spriteName = "ui_title_map";
        subTitle.MakePixelPerfect();
        subTitle.depth = 2;
        // Pins the title to the top-left corner with a 20 px margin: at 1920 x 1080 with a 300 x
        // 100 title, x = -960 + 150 + 20 = -790 and y = 540 - 50 - 20 = 470.
        subTitle.transform.localPosition = new Vector3(-GameModule.Instance.width / 2 + subTitle.width / 2 + 20, GameModule.Instance.height / 2 - subTitle.height / 2 - 20);

        // 3층
        UISprite btn3F = NGUITools.AddChild<UISprite>(window.gameObject);
        btn3F.gameObject.AddComponent<BoxCollider>();
        btn3F.name = "Btn";
        btn3F.atlas = atlas;
        btn3F.spriteName = "button1";
        btn3F.type = UIBasicSprite.Type.Sliced;
        // All four floor buttons share this width and height; only their y offset differs.
        btn3F.width = (int)(GameModule.Instance.width * 0.21563f);
        btn3F.height = 142;
        btn3F.color = new Color(0.3f, 0.3f, 0.3f);
        btn3F.depth = 11;
        // Buttons sit at y 70, -90, -250 and -410, 160 apart, so at height 142 each pair leaves an
        // 18 px gap.
        btn3F.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.35833f, 70f);
        btn3F.ResizeCollider();

        WeldeniaLabel label3F = NGUITools.AddChild<WeldeniaLabel>(btn3F.gameObject);
        label3F.depth = btn3F.depth + 1;
        label3F.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
        label3F.fontSize = 58;
        label3F.width = btn3F.width;
        label3F.height = btn3F.height;
        label3F.spacingX = 10;
        label3F.text = "3층";

        UIButton btn = btn3F.gameObject.AddComponent<UIButton>();
        btn.pressed = new Color(1f, 1f, 1f);
        btn.disabledColor = new Color(1f, 1f, 1f);
        // The GameObject is renamed from "Btn" to the label text because SelectCurMap uses this
        // name as the dicMaps key.
        btn3F.gameObject.name = label3F.text;

        EventDelegate.Parameter param = new EventDelegate.Parameter();
        param.obj = btn3F.gameObject;
        param.expectedType = typeof(GameObject);
        // NGUI calls the private SelectCurMap by name, with this button's GameObject as the
        // argument.
        EventDelegate del = new EventDelegate(this, "SelectCurMap");
        del.parameters[0] = param;
        btn.onClick.Add(del);

        // A floor whose area info is not VISIBLE has its button deactivated, but the button stays
        // in dicBtns and its map is still created below.
        if (LeAreaInfomationSaveHelper.Instance.GetAreaInfomation(label3F.text).Visibility != LeVisibility.VISIBLE)
            btn.gameObject.SetActive(false);

        // Dictionary.Add throws on a repeated key, so each floor label can be registered only once
        // per MapScene instance.
        dicBtns.Add(label3F.text, btn);

        // 2층
        UISprite btn2F = NGUITools.AddChild<UISprite>(window.gameObject);
        btn2F.gameObject.AddComponent<BoxCollider>();
        btn2F.name = "Btn";
        btn2F.atlas = atlas;
        btn2F.spriteName = "button1";
        btn2F.type = UIBasicSprite.Type.Sliced;
        btn2F.width = (int)(GameModule.Instance.width * 0.21563f);
        btn2F.height = 142;
        btn2F.color = new Color(0.3f, 0.3f, 0.3f);
        btn2F.depth = 11;
        btn2F.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.35833f, -90f);
        btn2F.ResizeCollider();

        WeldeniaLabel label2F = NGUITools.AddChild<WeldeniaLabel>(btn2F.gameObject);
        label2F.depth = btn2F.depth + 1;
        label2F.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
        label2F.fontSize = 58;
        label2F.width = btn2F.width;
        label2F.height = btn2F.height;
        label2F.spacingX = 10;
        label2F.text = "2층";

        btn = btn2F.gameObject.AddComponent<UIButton>();
        btn.pressed = new Color(1f, 1f, 1f);
        btn.disabledColor = new Color(1f, 1f, 1f);
        btn2F.gameObject.name = label2F.text;

        param = new EventDelegate.Parameter();
        param.obj = btn2F.gameObject;
        param.expectedType = typeof(GameObject);
        del = new EventDelegate(this, "SelectCurMap");
        del.parameters[0] = param;
        btn.onClick.Add(del);

        if (LeAreaInfomationSaveHelper.Instance.GetAreaInfomation(label2F.text).Visibility != LeVisibility.VISIBLE)
            btn.gameObject.SetActive(false);

        dicBtns.Add(label2F.text, btn);

        // 1층
        UISprite btn1F = NGUITools.AddChild<UISprite>(window.gameObject);
        btn1F.gameObject.AddComponent<BoxCollider>();
        btn1F.name = "Btn";
        btn1F.atlas = atlas;
        btn1F.spriteName = "button1";
        btn1F.type = UIBasicSprite.Type.Sliced;
        btn1F.width = (int)(GameModule.Instance.width * 0.21563f);
        btn1F.height = 142;
        btn1F.color = new Color(0.3f, 0.3f, 0.3f);
        btn1F.depth = 11;
        btn1F.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.35833f, -250f);
        btn1F.ResizeCollider();

        WeldeniaLabel label1F = NGUITools.AddChild<WeldeniaLabel>(btn1F.gameObject);
        label1F.depth = btn1F.depth + 1;
        label1F.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
        label1F.fontSize = 58;
        label1F.width = btn1F.width;
        label1F.height = btn1F.height;
        label1F.spacingX = 10;
        label1F.text = "1층";

        btn = btn1F.gameObject.AddComponent<UIButton>();
        btn.pressed = new Color(1f, 1f, 1f);
        btn.disabledColor = new Color(1f, 1f, 1f);
        btn1F.gameObject.name = label1F.text;

        param = new EventDelegate.Parameter();
        param.obj = btn1F.gameObject;
        param.expectedType = typeof(GameObject);
        del = new EventDelegate(this, "SelectCurMap");
        del.parameters[0] = param;
        btn.onClick.Add(del);

        if (LeAreaInfomationSaveHelper.Instance.GetAreaInfomation(label1F.text).Visibility != LeVisibility.VISIBLE)
            btn.gameObject.SetActive(false);

        dicBtns.Add(label1F.text, btn);

        // 지하
        UISprite btnB1F = NGUITools.AddChild<UISprite>(window.gameObject);
        btnB1F.gameObject.AddComponent<BoxCollider>();
        btnB1F.name = "Btn";
        btnB1F.atlas = atlas;
        btnB1F.spriteName = "button1";
        btnB1F.type = UIBasicSprite.Type.Sliced;
        btnB1F.width = (int)(GameModule.Instance.width * 0.21563f);
        btnB1F.height = 142;
        btnB1F.color = new Color(0.3f, 0.3f, 0.3f);
        btnB1F.depth = 11;
        btnB1F.transform.localPosition = new Vector3(-GameModule.Instance.width * 0.35833f, -410f);
        btnB1F.ResizeCollider();

        WeldeniaLabel labelB1F = NGUITools.AddChild<WeldeniaLabel>(btnB1F.gameObject);
        labelB1F.depth = btnB1F.depth + 1;
        labelB1F.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
        labelB1F.fontSize = 58;
        labelB1F.width = btnB1F.width;
        labelB1F.height = btnB1F.height;
        labelB1F.spacingX = 10;
        labelB1F.text = "지하";

        btn = btnB1F.gameObject.AddComponent<UIButton>();
        btn.pressed = new Color(1f, 1f, 1f);
        btn.disabledColor = new Color(1f, 1f, 1f);
        btnB1F.gameObject.name = labelB1F.text;

        param = new EventDelegate.Parameter();
        param.obj = btnB1F.gameObject;
        param.expectedType = typeof(GameObject);
        del = new EventDelegate(this, "SelectCurMap");
        del.parameters[0] = param;
        btn.onClick.Add(del);

        if (LeAreaInfomationSaveHelper.Instance.GetAreaInfomation(labelB1F.text).Visibility != LeVisibility.VISIBLE)
            btn.gameObject.SetActive(false);

        dicBtns.Add(labelB1F.text, btn);

        // 닫기
        UISprite btnClose = NGUITools.AddChild<UISprite>(window.gameObject);
        btnClose.gameObject.AddComponent<BoxCollider>();
        btnClose.gameObject.AddComponent<UIButton>();
        btnClose.gameObject.AddComponent<BtnClose>();
        btnClose.name = "BtnClose";
        btnClose.atlas = atlas;
        btnClose.spriteName = "close";
        btnClose.MakePixelPerfect();
        btnClose.ResizeCollider();
        btnClose.depth = window.depth + 1;
        // Top-right corner with a 15 px inset: at width 1920 and a 60 px close sprite, x = 960 -
        // 30 - 15 = 915.
        btnClose.transform.localPosition = new Vector3(GameModule.Instance.width / 2f - btnClose.width / 2f - 15f, GameModule.Instance.height / 2f - btnClose.height / 2f - 15f);

        UISprite mapBack = NGUITools.AddChild<UISprite>(window.gameObject);
        mapBack.atlas = atlas;
        mapBack.spriteName = "button1";
        mapBack.type = UIBasicSprite.Type.Sliced;
        // Backing frame for the maps, shifted right of center by 0.14 of screen width. Each map's
        // clip region is 20 px narrower and shorter than this 900-tall frame.
        mapBack.transform.localPosition = new Vector3(GameModule.Instance.width * 0.14f, 0f);
        mapBack.width = (int)(GameModule.Instance.width * 0.67396f);
        mapBack.height = 900;
        mapBack.name = "MapPanelBack";
        mapBack.depth = window.depth + 1;

        // All four maps are built under the frame at once; SelectMap only reorders their panel
        // depths.
        dicMaps.Add("3층", Map3F.Create(mapBack.gameObject));
        dicMaps.Add("2층", Map2F.Create(mapBack.gameObject));
        dicMaps.Add("1층", Map1F.Create(mapBack.gameObject));
        dicMaps.Add("지하", MapB1F.Create(mapBack.gameObject));

        // The saved area name must be one of the four label keys, or the dicBtns indexer throws
        // KeyNotFoundException. The button's name equals that key, so SelectMap receives the same
        // string.
        string cur = LeSaveManager.Instance.DictionarySaveHelper.GetStringValue(LeActionAreaSetting.AREA_NAME);
        SelectMap(dicBtns[cur].gameObject.name);
        return true;
    }

    protected override void ResetScene()
    {
        // Rebuilds after End, and BuildScene adds every control again.
        End();
        BuildScene();
    }

    private void SelectCurMap(GameObject gobj)
    {
        SoundModule.Instance.PlayEffect("button01");

        // Disables the clicked button before the switch; SelectMap then re-enables every other
        // floor button.
        gobj.GetComponent<UIButton>().isEnabled = false;
        SelectMap(gobj.name);
    }

    private void SelectMap(string floorName)
    {
        // An unknown name leaves the current map and the button states unchanged.
        if (dicMaps.ContainsKey(floorName) == false)
            return;

        if (curMap != null)
        {
            // Depth is the map's panel depth relative to this scene's panel: with panel depth 5,
            // the old map drops to 4 and the new one rises to 6.
            curMap.Depth = panel.depth - 1;
        }

        // Exactly one button, the selected floor's, ends up disabled; all the others become
        // clickable.
        foreach (KeyValuePair<string, UIButton> kvp in dicBtns)
        {
            if (kvp.Key.Equals(floorName))
                kvp.Value.isEnabled = false;
            else
                kvp.Value.isEnabled = true;
        }

        curMap = dicMaps[floorName];
        curMap.Depth = panel.depth + 1;
    }
    #endregion
}
