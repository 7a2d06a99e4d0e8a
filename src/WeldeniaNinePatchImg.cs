using UnityEngine;
using LitJson;

/// <summary>
/// Sliced (nine-patch) atlas sprite sized from the ninePatch width and height in the scene data.
/// </summary>
public class WeldeniaNinePatchImg : WeldeniaGameObject
{
	private UISprite spr;

	public static WeldeniaNinePatchImg Create(string name, LeDrawable leObj, GameObject parentObj)
	{
		WeldeniaNinePatchImg obj = NGUITools.AddChild<WeldeniaNinePatchImg>(parentObj);
		if(!obj.Init(name, leObj)) obj = null;
		
		return obj;
	}


	// Use this for initialization
	void Awake () {
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	bool Init(string name, LeDrawable leObj)
	{
		this.name = name;
		Set(leObj);
		
		return true;
	}
	
	public void Set(LeDrawable leObj)
	{
		this.leObj = leObj;
		
		// With no atlas sprite or an empty atlas list, spr stays null and the collider step below
		// is skipped.
		if(leObj.obj.IsAtlasSprite)
		{
			LeAtlas[] leAtlasArr = leObj.GetLeAtlasList();
			int length = leAtlasArr.Length;
			if(length >= 1)
			{
				spr = NGUITools.AddChild<UISprite>(this.gameObject);
				spr.atlas = leAtlasArr[0].Atlas;
				spr.spriteName = leAtlasArr[0].SpriteName;
				spr.type = UIBasicSprite.Type.Sliced;
				spr.width = (int)leObj.ninePatch.width;
				spr.height = (int)leObj.ninePatch.height;
				// MakePixelPerfect runs after the size is set, so it only snaps the size to whole
				// pixels.
				spr.MakePixelPerfect();
			}
		}
		// Uses obj.ID, unlike WeldeniaImage, which uses leObj.ID.
		this.name = leObj.obj.ID;
		depth = leObj.objectDepth;
		gameObject.transform.localPosition = leObj.position.pos;
		gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, leObj.position.rot);
		gameObject.transform.localScale = leObj.position.scale;
		
		Color orgBeforeApplyColor;
		if(leObj.color.Equals(new Color(-1f, -1f, -1f, -1f)))
			orgBeforeApplyColor = new Color(1,1,1);
		else
			orgBeforeApplyColor = leObj.color;
		
		SetColor(orgBeforeApplyColor);
		
		if(null == spr) return;
		spr.gameObject.AddComponent<BoxCollider>();
		spr.ResizeCollider();
		// Always lets a drag move the scene camera, unlike WeldeniaImage, which skips the "UI" layer.
		UIDragCamera camera = spr.gameObject.AddComponent<UIDragCamera>();
		camera.draggableCamera = GameModule.Instance.Camera.gameObject.GetComponent<UIDraggableCamera>();
		if(leObj.ClickScriptCode != -1)
		{
			UIButton btn = spr.gameObject.AddComponent<UIButton>();
			btn.tweenTarget = null;
			btn.pressed = orgBeforeApplyColor;
			btn.hover = orgBeforeApplyColor;
			btn.onClick.Add(new EventDelegate(GameModule.Instance, "CameraReset"));
			btn.onClick.Add(new EventDelegate(OnClick));
		}
	}

	
	protected override void SetDepth(int depth)
	{
		if(null != spr)
		{
			spr.depth = depth;
		}
	}
	
	protected override int GetDepth()
	{
		if(null != spr)
		{
			return spr.depth;
		}
		return 0;
	}
	
	protected override void SetColor(Color color)
	{
		if(spr != null)
		{
			spr.color = color;
		}
	}
	
	protected override Color GetColor()
	{
		if(spr != null)
		{
			return spr.color;
		}
		return new Color();
	}

	
	/// <summary>
	/// Same release order as WeldeniaImage: read the atlas, destroy the sprite, then unload.
	/// </summary>
	public override void Release()
	{
		UIAtlas atlas = (null != spr) ? spr.atlas : null;
		if(null != spr) DestroyImmediate(spr);
		if(null == atlasAnimation)
		{
			if(null != atlas)
			{
				WeldeniaResources.Instance.Unload(atlas);
			}
		}
		else
		{
			atlasAnimation.ReleaseAtlas();
		}
		
		base.Release();
	}
}
