/*
 * Renders a stage backdrop from a drawable, as WeldeniaImage does, but scales the sprite to 1080
 * pixels high with its aspect kept. Set builds a still or animated sprite, places it, applies its
 * colour, and adds a collider and camera dragging. It adds a click button when there is a click
 * script, and finally names the object and applies its depth. Depth and colour go to the sprite,
 * and Release unloads the atlas unless an animation owns the frames.
 */
using UnityEngine;
using LitJson;

public class WeldeniaStage : WeldeniaGameObject
{
	private UISprite spr;

	public static WeldeniaStage Create(string name, LeDrawable leObj, GameObject parentObj)
	{
		WeldeniaStage obj = NGUITools.AddChild<WeldeniaStage>(parentObj);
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

	public void Set(LeDrawable _leObj)
	{
		// Non-atlas data returns before leObj, spr or the transform are set.
		if(_leObj.obj.IsAtlasSprite == false) return;

		this.leObj = _leObj;
		depth = leObj.objectDepth;
		spr = new System.WeakReference(NGUITools.AddChild<UISprite>(this.gameObject)).Target as UISprite;

		if(leObj.IsSpriteAnimation)
		{
			atlasAnimation = spr.gameObject.AddComponent<WeldeniaAtlasAnimation>();
			atlasAnimation.frames = new WeldeniaAtlasAnimation.AtlasFrame[leObj.SpriteImageCount];
			
			for(int i = 0; i < leObj.SpriteImageCount; i++)
			{
				LeAtlas[] info = leObj.GetLeAtlasList(i);
				atlasAnimation.frames[i] = new WeldeniaAtlasAnimation.AtlasFrame();
				atlasAnimation.frames[i].Atlas = info[0].Atlas;
				atlasAnimation.frames[i].SpriteName = info[0].SpriteName;
			}
			spr.atlas = atlasAnimation.frames[0].Atlas;
			spr.spriteName = atlasAnimation.frames[0].SpriteName;
			// Native size comes first, so the 1080 rescale below starts from the frame's pixel
			// size.
			spr.MakePixelPerfect();
			
			// Applies only when both width and height are -1: a 960x720 frame gets a rate of 1.5
			// and becomes 1440x1080.
			if(leObj.position.width == -1 && leObj.position.height == -1)
			{
				if(spr.height != 1080)
				{
					float heightSizeRate = 1080.0f / spr.height;
					spr.height = 1080;
					spr.width = (int)(spr.width * heightSizeRate);
				}
			}
			else
			{
				spr.height = leObj.position.height;
				spr.width = leObj.position.width;
			}
			atlasAnimation.frameSpeed = leObj.frameDelay;
			atlasAnimation.Play(leObj.repeat);
		}
		else
		{
			LeAtlas[] leAtlasArr = leObj.GetLeAtlasList();
			if(leAtlasArr.Length >= 1)
			{
				spr.atlas = leAtlasArr[0].Atlas;
				spr.spriteName = leAtlasArr[0].SpriteName;
				
				spr.MakePixelPerfect();
				
				// After the 0.52734375 scale, a 4096x2048 image is 2160x1080 and is left alone,
				// while a 1024x1024 one is 540x540 and the step below grows it to 1080x1080.
				spr.width = (int)(spr.width * scale);
				spr.height = (int)(spr.height * scale);
				
				spr.depth = leObj.objectDepth;
				
				// Unlike the animation branch, a still stage ignores the position width and height
				// and always ends up 1080 high.
				if(spr.height != 1080)
				{
					float heightSizeRate = 1080.0f / spr.height;
					spr.height = 1080;
					spr.width = (int)(spr.width * heightSizeRate);
				}
			}
		}

		gameObject.transform.localPosition = leObj.position.pos;
		gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, leObj.position.rot);
		gameObject.transform.localScale = leObj.position.scale;
		
		Color orgBeforeApplyColor;
		if(leObj.color.Equals(new Color(-1f, -1f, -1f, -1f)))
			orgBeforeApplyColor = new Color(1,1,1);
		else
			orgBeforeApplyColor = leObj.color;
		
		SetColor(orgBeforeApplyColor);
		
		spr.gameObject.AddComponent<BoxCollider>();
		spr.ResizeCollider();
		
		// Every stage sprite lets a drag pan the scene camera, whatever its layer.
		UIDragCamera camera = spr.gameObject.AddComponent<UIDragCamera>();
		camera.draggableCamera = GameModule.Instance.Camera.gameObject.GetComponent<UIDraggableCamera>();
		if(leObj.ClickScriptCode != -1)
		{
			UIButton btn = spr.gameObject.AddComponent<UIButton>();
			btn.tweenTarget = null;
			btn.pressed = orgBeforeApplyColor;
			btn.hover = orgBeforeApplyColor;
			// As in WeldeniaImage, CameraReset runs before OnClick.
			btn.onClick.Add(new EventDelegate(GameModule.Instance, "CameraReset"));
			btn.onClick.Add(new EventDelegate(OnClick));
		}
		base.name = leObj.obj.ID;
		// Reapplied because the first depth assignment ran before spr existed, when SetDepth had
		// no sprite to update.
		depth = leObj.objectDepth;
		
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
	
	public override void Release()
	{
		// The atlas is read before DestroyImmediate and is unloaded only when no animation exists;
		// otherwise the animation releases its frame atlases.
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
