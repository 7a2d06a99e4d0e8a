/*
 * Renders one drawable as an NGUI sprite, either a still image from its first atlas entry or a
 * frame animation. Set builds the sprite, sizes and places it from the drawable's position data,
 * and applies its colour. It then adds a collider and camera dragging outside the "UI" layer. When
 * the drawable has a click script, Set also adds a button that resets the camera and then runs the
 * click through OnClick. Depth and colour go to the sprite, and Release unloads the atlas or lets
 * the animation release its frames.
 */
using UnityEngine;
using LitJson;

public class WeldeniaImage : WeldeniaGameObject
{
	private UISprite spr;

	public static WeldeniaImage Create(string name, LeDrawable leObj, GameObject parentObj)
	{
		WeldeniaImage obj = NGUITools.AddChild<WeldeniaImage>(parentObj);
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
		// Non-atlas data leaves spr unset.
		if(_leObj.obj.IsAtlasSprite == false) return;

		this.leObj = _leObj;

		spr = new System.WeakReference(NGUITools.AddChild<UISprite>(this.gameObject)).Target as UISprite;

		if(leObj.IsSpriteAnimation)
		{
			// Each frame takes the first atlas entry of image i; frame 0 is also put on the sprite
			// so something shows before the animation advances.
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
			
			// An explicit size is used only when both width and height differ from -1; otherwise
			// the frame keeps its native pixel size.
			if(leObj.position.width != -1 && leObj.position.height != -1)
			{
				spr.height = leObj.position.height;
				spr.width = leObj.position.width;
			}
			else
			{
				spr.MakePixelPerfect();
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
					
				// The native size is scaled by 0.52734375, so a 1024x768 image becomes 540x405; an
				// explicit position size set just below replaces this.
				spr.width = (int)(spr.width * scale);
				spr.height = (int)(spr.height * scale);

				spr.depth = leObj.objectDepth;
			
				if(leObj.position.width != -1 && leObj.position.height != -1)
				{
					spr.height = leObj.position.height;
					spr.width = leObj.position.width;
				}
				else
				{
					spr.MakePixelPerfect();
				}
			}
		}
		this.name = leObj.ID;
		// Assigned through the depth property, so it reaches the sprite via SetDepth.
		depth = leObj.objectDepth;
		gameObject.transform.localPosition = leObj.position.pos;
		// Only the z rotation comes from the drawable; x and y keep the object's current angles.
		gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, leObj.position.rot);
		gameObject.transform.localScale = leObj.position.scale;
		
		Color orgBeforeApplyColor;
		// A colour of all -1 marks an unset colour, which is drawn as opaque white.
		if(leObj.color.Equals(new Color(-1f, -1f, -1f, -1f)))
			orgBeforeApplyColor = new Color(1,1,1);
		else
			orgBeforeApplyColor = leObj.color;
		
		SetColor(orgBeforeApplyColor);
		
		// The collider is sized after the final width and height, so clicks and drags match the
		// drawn sprite.
		spr.gameObject.AddComponent<BoxCollider>();
		spr.ResizeCollider();

		if(leObj.Layer.ID.Equals("UI") == false)
		{
			// Sprites outside the "UI" layer let a drag pan the scene camera.
			UIDragCamera camera = spr.gameObject.AddComponent<UIDragCamera>();
			camera.draggableCamera = GameModule.Instance.Camera.gameObject.GetComponent<UIDraggableCamera>();
		}
		//이미지 클릭 이벤트
		if(leObj.ClickScriptCode != -1)
		{
			UIButton btn = spr.gameObject.AddComponent<UIButton>();
			// A null tweenTarget stops UIButton from tinting the sprite. Pressed and hover use the
			// colour applied above, never the -1 marker.
			btn.tweenTarget = null;
			btn.pressed = orgBeforeApplyColor;
			btn.hover = orgBeforeApplyColor;
			// CameraReset runs before OnClick, and OnClick itself acts only for click codes above
			// -1.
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
	/// Unload this sprite's atlas through WeldeniaResources only when no animation exists. Otherwise
	/// the animation releases its own frame atlases.
	/// </summary>
	public override void Release()
	{
		UIAtlas atlas = null;
		if(null != spr)
		{
			// The atlas is read before the sprite is destroyed, since the sprite can't be used to
			// reach it afterwards.
			atlas = spr.atlas;
			DestroyImmediate(spr);
		}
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
