/*
 * Builds the map button: a sliced sprite with a collider and button component, labelled "MAP". On
 * click it either runs the first minimap trigger script or pauses the game and pops the map scene.
 */
using UnityEngine;

public class WeldeniaUIBtnMap : WeldeniaUI 
{
    /// <summary>
    /// Adds the component to a new child of parent and returns null if Init fails; as written Init
    /// always returns true.
    /// </summary>
    public static WeldeniaUIBtnMap Create(GameObject parent)
    {
        WeldeniaUIBtnMap instance = NGUITools.AddChild<WeldeniaUIBtnMap>(parent);

        if(!instance.Init())
        {
            Destroy(instance.gameObject);
            instance = null;
        }

        return instance;
    }

    bool Init ()
    {
        UISprite mainSprite = gameObject.AddComponent<UISprite>();
        BoxCollider collider = mainSprite.gameObject.AddComponent<BoxCollider>();
        UIButton button = mainSprite.gameObject.AddComponent<UIButton>();

        mainSprite.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        mainSprite.spriteName = "innerBack";
        mainSprite.type = UIBasicSprite.Type.Sliced;
        mainSprite.width = 150;
        mainSprite.height = 60;
        // Sits 150 units left of half the game width, e.g. x 490 for a width of 1280; the collider
        // is larger than the sprite.
        mainSprite.transform.localPosition = new Vector3(GameModule.Instance.width/2f - 150, -440);
        collider.size = new Vector3(300, 150, 0.2f);

        WeldeniaLabel label = NGUITools.AddChild<WeldeniaLabel>(mainSprite.gameObject);
        // font is set before text, so the glyph sizes exist when the label lays out.
        label.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
        label.fontSize = 40;
        label.overflowMethod = WeldeniaLabel.Overflow.ResizeFreely;
        label.depth = 1;
        label.text = "MAP";

        return true;
    }
	
	void Start () {
	
	}

    void Update () {
	
	}

    /// <summary>
    /// Depth and color are not applied; the getters return 0 and an all-zero color.
    /// </summary>
    protected override void SetDepth(int depth)
    {
    }

    protected override int GetDepth()
    {
        return 0;
    }

    protected override void SetColor(Color color)
    {
    }

    protected override Color GetColor()
    {
        return new Color();
    }

    void OnClick()
    {
        SoundModule.Instance.PlayEffect("button01");

        // A script tied to the minimap condition takes priority over opening the map; only the
        // first is run.
        LeTrigger[] triggerList = LeTriggerSaveHelper.Instance.GetTriggerList(LeCondition.CONDITION_MINIMAP);
		if (triggerList.Length > 0)
		{
            GameModule.Instance.CameraReset();
            LEngine.Instance.SetScriptFromOuter(triggerList[0].Script);
		}
		else
		{
            GameModule.Instance.Pause = true;
            SceneMgr.Instance.PopScene(ID_TYPE.SCENE_MAP);
		}
    }
}
