using System;
using UnityEngine;

public class WeldeniaCharacter : WeldeniaGameObject
{
    /// <summary>
    /// Tint chosen in Set. SetColor and OnFocus rebuild every displayed colour from its RGB,
    /// halving it when out of focus. GetColor returns this value rather than what is on screen.
    /// </summary>
    private Color originalColor = new Color();
    /// <summary>
    /// Starts focused. OnFocus updates it, and SetColor reads it to choose between the full and the
    /// halved tint.
    /// </summary>
    private bool isFocus = true;
    private int faceDepth;
    private float faceAlpha;

    /// <summary>
    /// Body sprite, a child of this object, created in Set. It carries the collider, drag and
    /// button components, and the face sprites are its children.
    /// </summary>
    private UISprite spr;
    /// <summary>
    /// Extra layers built from the atlas entries after the first one, drawn one depth above the
    /// body. Stays null when the drawable has a single entry.
    /// </summary>
    private UISprite[] sprFace;
    /// <summary>
    /// Drawable being switched to. ChangeSprite sets it and ChangeEnd makes it the current leObj.
    /// </summary>
    private LeDrawable nextLeObj;
    /// <summary>
    /// Incoming body and faces, built by ChangeSprite beside the current ones. ChangeEnd folds them
    /// into spr and sprFace and then destroys them.
    /// </summary>
    private UISprite sprNext;
    private UISprite[] sprNextFace;

    /// <summary>
    /// Bar of point markers attached through WeldeniaDetectivePt.Create. It may be null, and each
    /// use here checks for that.
    /// </summary>
    private WeldeniaDetectivePt detectivePoint;

    public UISprite BodySprite
    {
        get
        {
            if (spr != null)
            {
                return spr;
            }
            return null;
        }
    }

    /// <summary>
    /// The setter writes the same alpha to every face sprite and does nothing when there are none.
    /// The getter reports 0 when there are no faces.
    /// </summary>
    public float FaceAlpha
    {
        get
        {
            if (sprFace != null)
            {
                return faceAlpha;
            }
            return 0;
        }
        set
        {
            if (sprFace != null)
            {
                foreach (UISprite temp in sprFace)
                {
                    temp.alpha = value;
                }
            }
        }
    }

    /// <summary>
    /// Writes one depth to all face sprites so they draw together above the body. Set and SetDepth
    /// pass the body depth plus one, and the getter reports 0 without faces.
    /// </summary>
    public int FaceDepth
    {
        get
        {
            if (sprFace != null)
            {
                return faceDepth;
            }
            return 0;
        }
        set
        {
            if (sprFace != null)
            {
                foreach (UISprite temp in sprFace)
                {
                    temp.depth = value;
                }
            }
        }
    }

    /// <summary>
    /// Reads and writes the alpha of the incoming body sprite. It is only usable after ChangeSprite
    /// has built sprNext and before ChangeEnd clears it.
    /// </summary>
    public float nextSprAlpha
    {
        get
        {
            return sprNext.alpha;
        }
        set
        {
            sprNext.alpha = value;
        }
    }

    /// <summary>
    /// Assigning a bar gives it the body sprite's current colour, so a non-null value can only be
    /// assigned once Set has created spr. WeldeniaDetectivePt.Init assigns itself here.
    /// </summary>
    public WeldeniaDetectivePt DP
    {
        get
        {
            return detectivePoint;
        }
        set
        {
            detectivePoint = value;
            if (detectivePoint != null)
            {
                detectivePoint.color = this.spr.color;
            }
        }
    }

    /// <summary>
    /// Adds a new child GameObject carrying this component under parentObj, then names it and
    /// builds its sprites through Init and Set. Init always reports success, so the null branch is
    /// not taken by the code shown.
    /// </summary>
    public static WeldeniaCharacter Create(string name, LeDrawable leObj, GameObject parentObj)
    {
        WeldeniaCharacter instance = NGUITools.AddChild<WeldeniaCharacter>(parentObj);

        if (!instance.Init(name, leObj, parentObj))
        {
            instance = null;
        }

        return instance;
    }

    // Use this for initialization
    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Always returns true. The name goes on the GameObject before Set builds the sprites.
    /// </summary>
    private bool Init(string name, LeDrawable leObj, GameObject parentObj)
    {
        this.name = name;
        Set(leObj);
        return true;
    }

    /// <summary>
    /// Builds the whole visual from a drawable: the body sprite (animated or still), face layers,
    /// transform, tint, a collider for dragging the camera, and an optional click button. The
    /// collider step after the branches reads spr's atlas sprite, so the drawable is expected to be
    /// an atlas sprite with at least one atlas entry.
    /// </summary>
    public void Set(LeDrawable _leObj)
    {
        leObj = _leObj;
        depth = leObj.objectDepth;

        spr = new WeakReference(NGUITools.AddChild<UISprite>(this.gameObject)).Target as UISprite;
        if (leObj.obj.IsAtlasSprite)
        {
            // Animated body: each frame takes the first atlas entry of that frame index, and the
            // body shows frame 0 while the animation plays.
            if (leObj.IsSpriteAnimation)
            {
                atlasAnimation = spr.gameObject.AddComponent<WeldeniaAtlasAnimation>();
                atlasAnimation.frames = new WeldeniaAtlasAnimation.AtlasFrame[leObj.SpriteImageCount];
                for (int i = 0; i < leObj.SpriteImageCount; ++i)
                {
                    LeAtlas[] leAtlas = leObj.GetLeAtlasList(i);
                    atlasAnimation.frames[i] = new WeldeniaAtlasAnimation.AtlasFrame();
                    atlasAnimation.frames[i].Atlas = leAtlas[0].Atlas;
                    atlasAnimation.frames[i].SpriteName = leAtlas[0].SpriteName;
                }

                spr.atlas = atlasAnimation.frames[0].Atlas;
                spr.spriteName = atlasAnimation.frames[0].SpriteName;
                spr.MakePixelPerfect();
                // Width and height both -1 mean no size was given, so the body is scaled to 1080
                // high keeping its aspect. For example, a 540 wide, 720 high frame gets rate 1.5
                // and becomes 810x1080. Otherwise the given size is used as is.
                if (leObj.position.width == -1 && leObj.position.height == -1)
                {
                    if (spr.height != 1080f)
                    {
                        float rate = 1080f / spr.height;
                        spr.height = 1080;
                        spr.width = (int)(spr.width * rate);
                    }
                }
                else
                {
                    spr.height = leObj.position.height;
                    spr.width = leObj.position.width;
                }

                atlasAnimation.frameSpeed = leObj.frameDelay;

                // Play receives the drawable's repeat value; ChangeEnd later passes 0 instead.
                atlasAnimation.Play(leObj.repeat);
            }
            else
            {
                // Still body: the first atlas entry is the body and any further entries become
                // face layers.
                LeAtlas[] leAtlas = leObj.GetLeAtlasList();
                if (leAtlas.Length >= 1)
                {

                    spr.atlas = leAtlas[0].Atlas;
                    spr.spriteName = leAtlas[0].SpriteName;
                    spr.MakePixelPerfect();
                    // After pixel-perfect sizing and scaling, the height is still forced to 1080
                    // with the width following. For example, a 600x1200 sprite at scale 1 gets
                    // rate 0.9 and becomes 540x1080.
                    spr.width = (int)(spr.width * scale);
                    spr.height = (int)(spr.height * scale);
                    spr.depth = leObj.objectDepth;
                    if (spr.height != 1080f)
                    {
                        float rate = 1080f / spr.height;
                        spr.height = 1080;
                        spr.width = (int)(spr.width * rate);
                    }

                    // Entry i+1 becomes face i, a child of the body sized by the same rule, so
                    // three entries give two faces.
                    if (leAtlas.Length >= 2)
                    {
                        int length = leAtlas.Length - 1;
                        sprFace = new UISprite[length];
                        for (int i = 0; i < length; ++i)
                        {
                            sprFace[i] = new WeakReference(NGUITools.AddChild<UISprite>(spr.gameObject)).Target as UISprite;
                            sprFace[i].atlas = leAtlas[i + 1].Atlas;
                            sprFace[i].spriteName = leAtlas[i + 1].SpriteName;
                            sprFace[i].MakePixelPerfect();
                            sprFace[i].width = (int)(sprFace[i].width * scale);
                            sprFace[i].height = (int)(sprFace[i].height * scale);
                            if (sprFace[i].height != 1080f)
                            {
                                float rate = 1080f / sprFace[i].height;
                                sprFace[i].height = 1080;
                                sprFace[i].width = (int)(sprFace[i].width * rate);
                            }
                        }

                        // Faces go one depth above the body so they are drawn over it.
                        FaceDepth = (leObj.objectDepth + 1);
                    }
                }
            }
        }

        // Position, z rotation (keeping the current x and y angles) and scale come from the
        // drawable's position data.
        gameObject.transform.localPosition = leObj.position.pos;
        gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, leObj.position.rot);
        gameObject.transform.localScale = leObj.position.scale;

        // A negative x scale mirrors the character. The bar is a child, so giving it x scale -1
        // flips it back and its markers read the right way round. This only applies when a bar is
        // already attached.
        if (leObj.position.scale.x < 0 && detectivePoint != null)
        {
            detectivePoint.transform.localScale = new Vector3(-1, detectivePoint.transform.localScale.y);
        }

        // Person record looked up by the drawable's ID; it decides the tint below.
        LePersonInfomation person = LePersonInfomationSaveHelper.Instance.GetPersonInfomation(leObj.ID);

        Color col;
        // All components at -1 mark an unset colour, which becomes opaque white.
        if (leObj.color.Equals(new Color(-1, -1, -1, -1)))
        {
            col = new Color(1.0f, 1.0f, 1.0f);
        }
        else
        {
            col = leObj.color;
        }

        // Faces always get the tint at full alpha. Only the body keeps the drawable's alpha,
        // through originalColor.
        if (person == null)
        {
            originalColor = col;
            if (sprFace != null)
            {
                for (int i = 0; i < sprFace.Length; ++i)
                {
                    sprFace[i].color = new Color(col.r, col.g, col.b, 1f);
                }
            }
        }
        else if (person.Name.Equals("??????????????????"))
        {
            // For a person whose name matches this fixed string, the tint becomes (0.5, 1, 0.7)
            // with the drawable's alpha, and the "crow" sound effect plays as the character is
            // set.
            originalColor = new Color(0.5f, 1f, 0.7f, col.a);
            if (sprFace != null)
            {
                for (int i = 0; i < sprFace.Length; ++i)
                {
                    sprFace[i].color = new Color(0.5f, 1.0f, 0.7f, 1f);
                }
            }

            SoundModule.Instance.PlayEffect("crow");
        }
        else
        {
            originalColor = col;
            if (sprFace != null)
            {
                for (int i = 0; i < sprFace.Length; ++i)
                {
                    sprFace[i].color = new Color(col.r, col.g, col.b, 1f);
                }
            }
        }

        //이미지크기
        int width = spr.GetAtlasSprite().width + spr.GetAtlasSprite().paddingLeft + spr.GetAtlasSprite().paddingRight;
        int height = spr.GetAtlasSprite().height + spr.GetAtlasSprite().paddingTop + spr.GetAtlasSprite().paddingBottom;

        // The width and height above are the atlas sprite's full size including padding. The box
        // is the trimmed part scaled by widget size over padded size, and shifted by half the
        // padding difference. For example, a 400x800 trimmed sprite padded 80 left, 20 right and
        // 100 top and bottom is 500x1000; shown at 540x1080 it gets a 432x864 box centred at (30,
        // 0). Integer division truncates the size.
        BoxCollider box = spr.gameObject.AddComponent<BoxCollider>();
        box.center = new Vector3(spr.GetAtlasSprite().paddingLeft / 2.0f - spr.GetAtlasSprite().paddingRight / 2.0f,
                                   spr.GetAtlasSprite().paddingBottom / 2.0f - spr.GetAtlasSprite().paddingTop / 2.0f);
        box.size = new Vector3(spr.GetAtlasSprite().width * spr.width / width,
                                    spr.GetAtlasSprite().height * spr.height / height);

        // Dragging on the body pans the game camera through its UIDraggableCamera.
        UIDragCamera drag = spr.gameObject.AddComponent<UIDragCamera>();
        drag.draggableCamera = GameModule.Instance.Camera.gameObject.GetComponent<UIDraggableCamera>();

        // A value of -1 means no click script. Otherwise the body becomes a button, and a click
        // first calls GameModule's CameraReset by name and then this object's OnClick, in the
        // order added.
        if (leObj.ClickScriptCode != -1)
        {
            UIButton btn = spr.gameObject.AddComponent<UIButton>();
            // With no tween target, the button leaves the sprite's colour alone. The pressed and
            // hover colours are the colour applied above, never the -1 marker.
            btn.tweenTarget = null;
            btn.pressed = col;
            btn.hover = col;

            btn.onClick.Add(new EventDelegate(GameModule.Instance, "CameraReset"));
            btn.onClick.Add(new EventDelegate(OnClick));
        }
    }

    /// <summary>
    /// Prepares a switch to another drawable without touching the current sprites. It builds
    /// sprNext and its faces beside spr at the body's depth, sized by the same 1080-high rule as
    /// Set, and gives them the body's colour. ChangeEnd completes the switch. The code after the
    /// branches expects sprNext, so the next drawable must be an atlas sprite with at least one
    /// atlas entry.
    /// </summary>
    public void ChangeSprite(LeDrawable _leObj)
    {
        nextLeObj = _leObj;

        if (nextLeObj.obj.IsAtlasSprite)
        {
            // The branch follows whether the current drawable is animated, not the next one. Both
            // branches build a still sprite from the next drawable's atlas list and differ only in
            // face depth.
            if (leObj.IsSpriteAnimation)
            {
                LeAtlas[] leAtlas = nextLeObj.GetLeAtlasList();
                if (leAtlas.Length >= 1)
                {
                    sprNext = new WeakReference(NGUITools.AddChild<UISprite>(this.gameObject)).Target as UISprite;
                    sprNext.atlas = leAtlas[0].Atlas;
                    sprNext.spriteName = leAtlas[0].SpriteName;
                    sprNext.MakePixelPerfect();
                    sprNext.width = (int)(sprNext.width * scale);
                    sprNext.height = (int)(sprNext.height * scale);
                    sprNext.depth = this.spr.depth;
                    if (sprNext.height != 1080f)
                    {
                        float rate = 1080f / sprNext.height;
                        sprNext.height = 1080;
                        sprNext.width = (int)(sprNext.width * rate);
                    }
                    if (leAtlas.Length >= 2)
                    {
                        int length = leAtlas.Length - 1;
                        sprNextFace = new UISprite[length];
                        for (int i = 0; i < length; ++i)
                        {
                            sprNextFace[i] = new WeakReference(NGUITools.AddChild<UISprite>(sprNext.gameObject)).Target as UISprite;
                            sprNextFace[i].atlas = leAtlas[i + 1].Atlas;
                            sprNextFace[i].spriteName = leAtlas[i + 1].SpriteName;
                            sprNextFace[i].MakePixelPerfect();
                            sprNextFace[i].width = (int)(sprNextFace[i].width * scale);
                            sprNextFace[i].height = (int)(sprNextFace[i].height * scale);
                            // When current faces exist this copies the depth of the matching one and
                            // so requires at least as many current faces as new ones; otherwise the
                            // face sits one depth above the body.
                            sprNextFace[i].depth = (this.sprFace != null) ? this.sprFace[i].depth : this.spr.depth + 1;
                            if (sprNextFace[i].height != 1080f)
                            {
                                float rate = 1080f / sprNextFace[i].height;
                                sprNextFace[i].height = 1080;
                                sprNextFace[i].width = (int)(sprNextFace[i].width * rate);
                            }
                        }
                    }
                }
            }
            else
            {
                LeAtlas[] leAtlas = nextLeObj.GetLeAtlasList();
                if (leAtlas.Length >= 1)
                {
                    sprNext = new WeakReference(NGUITools.AddChild<UISprite>(this.gameObject)).Target as UISprite;
                    sprNext.atlas = leAtlas[0].Atlas;
                    sprNext.spriteName = leAtlas[0].SpriteName;
                    sprNext.MakePixelPerfect();
                    sprNext.width = (int)(sprNext.width * scale);
                    sprNext.height = (int)(sprNext.height * scale);
                    sprNext.depth = this.spr.depth;
                    if (sprNext.height != 1080f)
                    {
                        float rate = 1080f / sprNext.height;
                        sprNext.height = 1080;
                        sprNext.width = (int)(sprNext.width * rate);
                    }

                    if (leAtlas.Length >= 2)
                    {
                        int length = leAtlas.Length - 1;
                        sprNextFace = new UISprite[length];
                        for (int i = 0; i < length; ++i)
                        {
                            sprNextFace[i] = new WeakReference(NGUITools.AddChild<UISprite>(sprNext.gameObject)).Target as UISprite;
                            sprNextFace[i].atlas = leAtlas[i + 1].Atlas;
                            sprNextFace[i].spriteName = leAtlas[i + 1].SpriteName;
                            sprNextFace[i].MakePixelPerfect();
                            sprNextFace[i].width = (int)(sprNextFace[i].width * scale);
                            sprNextFace[i].height = (int)(sprNextFace[i].height * scale);
                            // Faces sit one depth above the body here, regardless of the current
                            // faces.
                            sprNextFace[i].depth = this.spr.depth + 1;
                            if (sprNextFace[i].height != 1080f)
                            {
                                float rate = 1080f / sprNextFace[i].height;
                                sprNextFace[i].height = 1080;
                                sprNextFace[i].width = (int)(sprNextFace[i].width * rate);
                            }
                        }
                    }
                }
            }
        }

        // The incoming body copies the current body colour including alpha; the faces get its RGB
        // at full alpha.
        sprNext.color = spr.color;
        if (sprNextFace != null)
        {
            for (int i = 0; i < sprNextFace.Length; ++i)
            {
                sprNextFace[i].color = new Color(spr.color.r, spr.color.g, spr.color.b, 1f);
            }
        }
    }

    /// <summary>
    /// Completes ChangeSprite by moving the incoming atlas, sprite name and size into the existing
    /// spr and sprFace. It unloads atlases no longer shown, destroys sprNext with its faces, and
    /// makes nextLeObj the current drawable. Reusing spr keeps the collider, drag and button
    /// components that Set added.
    /// </summary>
    public void ChangeEnd()
    {
        // An animated body releases the old frames' atlases and rebuilds its frame list from the
        // next drawable. The sprite sprNext showed is set on the body only briefly, and its atlas
        // is unloaded, because the body then shows frame 0 of the new frames.
        if (atlasAnimation != null)
        {
            atlasAnimation.ReleaseAtlas();

            spr.atlas = sprNext.atlas;
            spr.spriteName = sprNext.spriteName;

            WeldeniaResources.Instance.Unload(sprNext.atlas);
            sprNext.atlas = null;

            atlasAnimation.frames = new WeldeniaAtlasAnimation.AtlasFrame[nextLeObj.SpriteImageCount];
            for (int i = 0; i < nextLeObj.SpriteImageCount; ++i)
            {
                LeAtlas[] leAtlas = nextLeObj.GetLeAtlasList(i);
                atlasAnimation.frames[i] = new WeldeniaAtlasAnimation.AtlasFrame();
                atlasAnimation.frames[i].Atlas = leAtlas[0].Atlas;
                atlasAnimation.frames[i].SpriteName = leAtlas[0].SpriteName;
            }

            spr.atlas = atlasAnimation.frames[0].Atlas;
            spr.spriteName = atlasAnimation.frames[0].SpriteName;
            // Same size rule as Set: both values at -1 mean fit to 1080 high.
            if (nextLeObj.position.width == -1 && nextLeObj.position.height == -1)
            {
                if (spr.height != 1080f)
                {
                    float rate = 1080f / spr.height;
                    spr.height = 1080;
                    spr.width = (int)(spr.width * rate);
                }
            }
            else
            {
                spr.height = nextLeObj.position.height;
                spr.width = nextLeObj.position.width;
            }

            atlasAnimation.frameSpeed = nextLeObj.frameDelay;

            // Starts with 0 rather than the drawable's repeat value used in Set.
            atlasAnimation.Play(0);
        }
        else
        {
            // The old atlas is kept so it can be unloaded once the body no longer shows it.
            // sprNext drops its atlas because the body now holds it.
            UIAtlas atlasTemp = spr.atlas;
            spr.atlas = sprNext.atlas;
            spr.spriteName = sprNext.spriteName;
            spr.width = sprNext.width;
            spr.height = sprNext.height;

            sprNext.atlas = null;

            if (atlasTemp != null)
            {
                WeldeniaResources.Instance.Unload(atlasTemp);
            }

            // Unlike Set, the box here becomes the trimmed atlas sprite size, without the
            // widget-to-padded ratio.
            BoxCollider box = spr.gameObject.GetComponent<BoxCollider>();
            if (box != null)
            {
                box.size = new Vector3(spr.GetAtlasSprite().width, spr.GetAtlasSprite().height);
                box.center = new Vector3(spr.GetAtlasSprite().paddingLeft / 2.0f - spr.GetAtlasSprite().paddingRight / 2.0f,
                                                     spr.GetAtlasSprite().paddingBottom / 2.0f - spr.GetAtlasSprite().paddingTop / 2.0f);
            }
        }

        if (sprNextFace != null)
        {
            // With the same face count, the existing face sprites are retargeted in place, and
            // each old atlas is unloaded after its sprite switches.
            if (sprFace != null && sprNextFace.Length == sprFace.Length)
            {
                var faceCount = sprFace.Length;
                for (int i = 0; i < faceCount; ++i)
                {
                    UIAtlas faceSprAtlas = sprFace[i].atlas;
                    sprFace[i].atlas = sprNextFace[i].atlas;
                    sprFace[i].spriteName = sprNextFace[i].spriteName;
                    sprFace[i].width = sprNextFace[i].width;
                    sprFace[i].height = sprNextFace[i].height;
                    sprFace[i].depth = sprNextFace[i].depth;

                    if (faceSprAtlas != null)
                    {
                        WeldeniaResources.Instance.Unload(faceSprAtlas);
                    }
                }
            }
            else
            {
                // With a different count or no faces yet, the old faces are destroyed with their
                // GameObjects and their atlases unloaded. New faces are then made under the body
                // from the incoming ones.
                if (sprFace != null)
                {
                    for (int i = 0; i < sprFace.Length; ++i)
                    {
                        UIAtlas faceSprAtlas = sprFace[i].atlas;
                        sprFace[i].atlas = null;

                        // Destroy is deferred to the end of the frame, so the component's
                        // gameObject can still be read on the next line.
                        UnityEngine.Object.Destroy(sprFace[i]);
                        UnityEngine.Object.Destroy(sprFace[i].gameObject);

                        if (faceSprAtlas != null)
                        {
                            WeldeniaResources.Instance.Unload(faceSprAtlas);
                        }
                    }
                    sprFace = null;
                }

                int faceCount = sprNextFace.Length;
                sprFace = new UISprite[faceCount];
                for (int i = 0; i < faceCount; ++i)
                {
                    sprFace[i] = new WeakReference(NGUITools.AddChild<UISprite>(spr.gameObject)).Target as UISprite;
                    sprFace[i].atlas = sprNextFace[i].atlas;
                    sprFace[i].spriteName = sprNextFace[i].spriteName;
                    sprFace[i].width = sprNextFace[i].width;
                    sprFace[i].height = sprNextFace[i].height;
                    sprFace[i].depth = sprNextFace[i].depth;
                }
            }
        }
        else if (sprFace != null)
        {
            // With no incoming faces, the current faces are removed and their atlases unloaded.
            for (int i = 0; i < sprFace.Length; ++i)
            {
                UIAtlas faceSprAtlas = sprFace[i].atlas;
                UnityEngine.Object.Destroy(sprFace[i]);
                UnityEngine.Object.Destroy(sprFace[i].gameObject);

                if (faceSprAtlas != null)
                {
                    WeldeniaResources.Instance.Unload(faceSprAtlas);
                }
            }
            sprFace = null;
        }

        // The incoming faces and body are destroyed without unloading their atlases, which now
        // belong to sprFace and spr.
        if (sprNextFace != null)
        {
            for (int i = 0; i < sprNextFace.Length; ++i)
            {
                UnityEngine.Object.Destroy(sprNextFace[i]);
                UnityEngine.Object.Destroy(sprNextFace[i].gameObject);
            }
        }

        UnityEngine.Object.Destroy(sprNext);
        UnityEngine.Object.Destroy(sprNext.gameObject);

        sprNextFace = null;
        sprNext = null;
        // From here the next drawable is current, so a later ChangeSprite branches on its
        // animation flag.
        leObj = nextLeObj;
        nextLeObj = null;
    }

    /// <summary>
    /// Layers everything from one base depth: body at depth, faces at depth+1 and bar at depth+2. A
    /// base of 10 gives 10, 11 and 12.
    /// </summary>
    protected override void SetDepth(int depth)
    {
        if (null != spr)
        {
            spr.depth = depth;
        }

        if (sprFace != null)
        {
            FaceDepth = 1 + depth;
        }

        if (detectivePoint != null)
        {
            detectivePoint.depth = depth + 2;
        }
    }

    /// <summary>
    /// Reports the body's depth, or 0 before Set has created it.
    /// </summary>
    protected override int GetDepth()
    {
        if (null != spr)
        {
            return spr.depth;
        }

        return 0;
    }

    /// <summary>
    /// Only the argument's alpha is used, and only for the body. All colours come from
    /// originalColor, halved when unfocused, while faces and bar stay opaque. For example, tint
    /// (0.8, 0.6, 0.4) out of focus becomes (0.4, 0.3, 0.2).
    /// </summary>
    protected override void SetColor(Color color)
    {
        if (isFocus)
        {
            if (spr != null)
            {
                spr.color = new Color(originalColor.r, originalColor.g, originalColor.b, color.a);
            }
            if (sprFace != null)
            {
                foreach (var item in sprFace)
                {
                    item.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
                }
                FaceAlpha = 1f;
            }
            if (detectivePoint != null)
            {
                detectivePoint.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
            }
        }
        else
        {
            Color color2 = new Color(originalColor.r * 0.5f, originalColor.g * 0.5f, originalColor.b * 0.5f, 1f);
            if (spr != null)
            {
                spr.color = new Color(originalColor.r * 0.5f, originalColor.g * 0.5f, originalColor.b * 0.5f, color.a);
            }
            if (sprFace != null)
            {
                foreach (var item in sprFace)
                {
                    item.color = color2;
                }
                FaceAlpha = 1f;
            }
            if (detectivePoint != null)
            {
                detectivePoint.color = color2;
            }
        }
    }

    /// <summary>
    /// Returns the stored tint, not the dimmed or faded colour currently shown.
    /// </summary>
    protected override Color GetColor()
    {
        return originalColor;
    }

    /// <summary>
    /// Works like SetColor, but the body takes originalColor's own alpha instead of a supplied one.
    /// The flag is stored last, so later SetColor calls keep the chosen focus state.
    /// </summary>
    public void OnFocus(bool val)
    {
        if (val)
        {
            if (spr != null)
            {
                spr.color = originalColor;
            }

            if (sprFace != null)
            {
                foreach (var item in sprFace)
                {
                    item.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
                }
                FaceAlpha = 1f;
            }

            if (detectivePoint != null)
            {
                detectivePoint.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
            }
        }
        else
        {
            // The three-argument Color has alpha 1, so faces and bar stay opaque.
            Color color2 = new Color(originalColor.r * 0.5f, originalColor.g * 0.5f, originalColor.b * 0.5f);
            if (spr != null)
            {
                spr.color = new Color(originalColor.r * 0.5f, originalColor.g * 0.5f, originalColor.b * 0.5f, originalColor.a);
            }

            if (sprFace != null)
            {
                foreach (var item in sprFace)
                {
                    item.color = color2;
                }
                FaceAlpha = 1f;
            }

            if (detectivePoint != null)
            {
                detectivePoint.color = color2;
            }
        }

        isFocus = val;
    }

    /// <summary>
    /// Face and body components are destroyed immediately, so their atlases are read first. The
    /// atlases are unloaded here only for a still body; an animated body has its frame atlases
    /// released by the animation instead. The face and body GameObjects themselves are not
    /// destroyed here.
    /// </summary>
    public override void Release()
    {
        UIAtlas[] faceSprAtlas = null;
        if (sprFace != null)
        {
            faceSprAtlas = new UIAtlas[sprFace.Length];
            for (int i = 0; i < faceSprAtlas.Length; ++i)
            {
                faceSprAtlas[i] = sprFace[i].atlas;
                UnityEngine.Object.DestroyImmediate(sprFace[i]);
            }
        }

        UIAtlas sprAtlas = spr.atlas;
        UnityEngine.Object.DestroyImmediate(spr);

        if (atlasAnimation == null)
        {
            if (faceSprAtlas != null)
            {
                for (int i = 0; i < faceSprAtlas.Length; ++i)
                {
                    if (faceSprAtlas[i] != null)
                    {
                        WeldeniaResources.Instance.Unload(faceSprAtlas[i]);
                    }
                }
            }

            if (sprAtlas != null)
            {
                WeldeniaResources.Instance.Unload(sprAtlas);
            }
        }
        else
        {
            atlasAnimation.ReleaseAtlas();
        }

        base.Release();
    }
}

/// <summary>
/// Bar of five markers drawn over a character, showing Point by playing an appear or disappear
/// animation on each marker.
/// </summary>
public class WeldeniaDetectivePt : WeldeniaGameObject
{
    /// <summary>
    /// Starts at 5, matching the five markers Init shows.
    /// </summary>
    private int count = 5;
    public int Point
    {
        get
        {
            return count;
        }
        // Only a real change sets changePoint; Update applies it on a later frame.
        set
        {
            if (value == count)
                return;

            changePoint = true;
            count = value;
        }
    }

    private UISprite sprFrame;
    private UISprite[] sprPoint;
    /// <summary>
    /// Appear frames run from blank to lit, and the disappear frames hold the same four frame
    /// objects in reverse. Update tells a marker's state by which of these two arrays it plays.
    /// </summary>
    private WeldeniaAtlasAnimation.AtlasFrame[] sprMarkerAppear;
    private WeldeniaAtlasAnimation.AtlasFrame[] sprMarkerDisappear;
    private WeldeniaAtlasAnimation[] aniMarker;
    private bool changePoint = false;

    public static WeldeniaDetectivePt Create(string name, WeldeniaCharacter parent)
    {
        // A character holds one bar; asking again hands back the one it has, moved to the
        // point asked for, under whose name alone it is then registered.
        if (parent.DP != null)
        {
            WeldeniaGameObjMgr.Instance.DicObjects.Remove(parent.DP.name);
            parent.DP.name = name;
            return parent.DP;
        }

        WeldeniaDetectivePt instance = NGUITools.AddChild<WeldeniaDetectivePt>(parent.gameObject);

        if (!instance.Init(name, parent))
        {
            instance = null;
        }

        return instance;
    }

    private bool Init(string namem, WeldeniaCharacter parent)
    {
        // The bar goes by the point's name, under which it is registered and removed.
        this.gameObject.name = namem;

        // Create hands back an existing bar, so a character reaches here without one.
        if (parent.DP != null)
        {
            return false;
        }

        sprFrame = NGUITools.AddChild<UISprite>(this.gameObject);
        // The frame is sliced with 30-pixel left and right borders so its ends keep their shape
        // when stretched to 300x60.
        sprFrame.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        sprFrame.spriteName = "backdp";
        sprFrame.type = UIBasicSprite.Type.Sliced;
        sprFrame.border = new Vector4(30, 0, 30, 0);
        sprFrame.width = 300;
        sprFrame.height = 60;

        sprMarkerAppear = new WeldeniaAtlasAnimation.AtlasFrame[4];
        sprMarkerAppear[0] = new WeldeniaAtlasAnimation.AtlasFrame();
        sprMarkerAppear[0].Atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        sprMarkerAppear[0].SpriteName = "blank";

        sprMarkerAppear[1] = new WeldeniaAtlasAnimation.AtlasFrame();
        sprMarkerAppear[1].Atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        sprMarkerAppear[1].SpriteName = "dpTwinkle0";
        sprMarkerAppear[2] = new WeldeniaAtlasAnimation.AtlasFrame();
        sprMarkerAppear[2].Atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        sprMarkerAppear[2].SpriteName = "dpTwinkle1";
        sprMarkerAppear[3] = new WeldeniaAtlasAnimation.AtlasFrame();
        sprMarkerAppear[3].Atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        sprMarkerAppear[3].SpriteName = "dp";

        sprMarkerDisappear = new WeldeniaAtlasAnimation.AtlasFrame[4];
        sprMarkerDisappear[0] = sprMarkerAppear[3];
        sprMarkerDisappear[1] = sprMarkerAppear[2];
        sprMarkerDisappear[2] = sprMarkerAppear[1];
        sprMarkerDisappear[3] = sprMarkerAppear[0];

        // Five 50x50 markers sit at x = -120, -60, 0, 60 and 120, centred in the 300-wide frame
        // and one depth above it. Each starts on the appear animation, showing its first frame
        // until it plays on.
        sprPoint = new UISprite[5];
        aniMarker = new WeldeniaAtlasAnimation[5];
        for (int i = 0; i < 5; ++i)
        {
            sprPoint[i] = NGUITools.AddChild<UISprite>(sprFrame.gameObject);
            aniMarker[i] = sprPoint[i].gameObject.AddComponent<WeldeniaAtlasAnimation>();
            aniMarker[i].frameSpeed = 30;
            aniMarker[i].frames = sprMarkerAppear;
            aniMarker[i].Play(1);
            sprPoint[i].atlas = aniMarker[i].frames[0].Atlas;
            sprPoint[i].spriteName = aniMarker[i].frames[0].SpriteName;
            sprPoint[i].MakePixelPerfect();
            sprPoint[i].width = 50;
            sprPoint[i].height = 50;
            sprPoint[i].transform.localPosition = new Vector3(-120 + (i * 60), 0);
            sprPoint[i].depth = sprFrame.depth + 1;
        }

        // Registering with the character gives the bar the body's colour through the DP setter.
        parent.DP = this;

        // The character's negative x scale would mirror the bar, so the bar's own x scale of -1
        // undoes it.
        if (parent.transform.localScale.x < 0)
        {
            this.gameObject.transform.localScale = new Vector3(-1, this.gameObject.transform.localScale.y);
        }

        return true;
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Markers are lit from index 0 up, so the number of markers on the appear frames is the
        // displayed value. Going from 5 to 2 plays disappear on markers 2, 3 and 4, and going from
        // 2 to 4 plays appear on markers 2 and 3. Values above 5 show as 5, values below 0 show as
        // 0, and the flag clears either way.
        if (!changePoint)
            return;

        int orgCount = 0;
        for (int i = 0; i < 5; ++i)
        {
            // Compares array references, not contents.
            if (aniMarker[i].frames == sprMarkerAppear)
            {
                orgCount++;
            }
        }

        if (orgCount == count)
            return;

        if (orgCount > count)
        {
            for (int i = 0; i < 5; ++i)
            {
                if (i < count)
                    continue;

                if (i >= orgCount)
                    continue;

                if ((i >= count) && (i < orgCount))
                {
                    aniMarker[i].frames = sprMarkerDisappear;
                    aniMarker[i].Play(1);
                }
            }
        }
        else if (count > orgCount)
        {
            for (int i = 0; i < 5; ++i)
            {
                if (i < orgCount)
                    continue;

                if (i >= count)
                    continue;

                if ((i >= orgCount) && (i < count))
                {
                    Debug.Log("idx : + " + i);
                    aniMarker[i].frames = sprMarkerAppear;
                    aniMarker[i].Play(1);
                }
            }
        }

        changePoint = false;
    }

    /// <summary>
    /// Frame at depth, markers one depth above it.
    /// </summary>
    protected override void SetDepth(int depth)
    {
        sprFrame.depth = depth;
        for (int i = 0; i < 5; ++i)
        {
            sprPoint[i].depth = depth + 1;
        }
    }

    protected override int GetDepth()
    {
        return sprFrame.depth;
    }

    /// <summary>
    /// The same colour applies to the frame and every marker.
    /// </summary>
    protected override void SetColor(Color color)
    {
        if (sprFrame != null)
        {
            sprFrame.color = color;
        }
        if (sprPoint != null)
        {
            for (int i = 0; i < sprPoint.Length; ++i)
            {
                sprPoint[i].color = color;
            }
        }
    }

    protected override Color GetColor()
    {
        return sprFrame.color;
    }
}

public abstract class WeldeniaGameObject : WeldeniaObject
{
    protected UIBasicSprite sprite;
    protected WeldeniaSprAnimation spriteAnimation;
    /// <summary>
    /// In the code shown, this is set only when a character's body is animated, which is what
    /// ChangeEnd and Release test.
    /// </summary>
    protected WeldeniaAtlasAnimation atlasAnimation;

    protected WeldeniaGameObject()
    {
    }
}
