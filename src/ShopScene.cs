/*
 * Builds and runs an NGUI shop popup with two switchable groups: a normal group with three
 * single-episode rows and a bundle row, and a DLC group with four chapter rows. Each row stacks a
 * buy, an owned and a cannot-buy button at one spot, and the state code shows one of them. Three
 * dictionaries keyed by product index (0–2 single episodes, 3 bundle, 4–6 paid chapters) share
 * their keys with the ownership bool array from NativeBridge. BuildScene creates everything
 * hidden, then shows every product as owned on desktop, or applies the native state on iOS and
 * Android. A buy tap stores the index in selectBuyID and opens a confirmation box naming Buy; Buy
 * registers RefreshByBuyInfo as the reply receiver before purchasing, and that method parses the
 * reply and reapplies the same visibility rules.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Popup scene that owns the shop widgets, the per-product button dictionaries and the pending
/// purchase index.
/// </summary>
public class ShopScene : PopScene
{
	/// <summary>
	/// Picks which content group SelectTap shows: Normal for the episode and bundle rows, DLC for
	/// the chapter rows.
	/// </summary>
	public enum Tap
	{
		Normal,
		DLC
	}

	Tap tap;
	/// <summary>
	/// Parent of the normal title, the bundle row and the three single-episode rows, so one
	/// SetActive shows or hides them together.
	/// </summary>
	GameObject normal;
	/// <summary>
	/// Parent of the DLC title and the four chapter rows, toggled as a unit against normal.
	/// </summary>
	GameObject dlc;
	
	/// <summary>
	/// Ownership flags indexed like the dictionary keys. Init creates them as seven false entries
	/// and BuildScene fills them from the native state. RefreshByBuyInfo replaces the whole array
	/// with one sized to the reply.
	/// </summary>
	bool[] hasProduct;
	/// <summary>
	/// -1 means nothing is chosen. Otherwise it holds the product index picked by a tap (0–2 single
	/// episode, 3 bundle, 4–6 DLC chapter) until Buy sends it and sets it back to -1.
	/// </summary>
	private int selectBuyID = -1;

    //btn possible buy
	Dictionary<int, GameObject> dicBtnPossibleBuy = new Dictionary<int, GameObject>();

    //btn impossible buy
	Dictionary<int, GameObject> dicBtnImpossibleBuy = new Dictionary<int, GameObject>();

    //btn purchased
	Dictionary<int, GameObject> dicBtnPurchased = new Dictionary<int, GameObject>();
	
	/// <summary>
	/// Sets the inherited scene id to the shop id so the instance is tagged before Init or
	/// BuildScene run.
	/// </summary>
	ShopScene() : base()
	{
		id = ID_TYPE.SCENE_SHOP;
	}
	
	/// <summary>
	/// Adds a ShopScene component on a new child of parentObj and runs Init. If Init fails, the
	/// half-made scene is released and null is returned, so callers must check for null. The
	/// widgets are not made here; BuildScene creates them.
	/// </summary>
	public static ShopScene Create(GameObject parentObj)
	{
		ShopScene newScene = NGUITools.AddChild<ShopScene>(parentObj);
		if(!newScene.Init())
		{
			newScene.Release();
			newScene = null;
		}
		
		return newScene;
	}
	
	void Start()
	{
	
	}
	
	void Update()
	{
	
	}
	
	/// <summary>
	/// Prepares what BuildScene relies on: seven ownership flags, one per dictionary key 0–6, and
	/// the UIPanel that every widget of this popup is drawn under.
	/// </summary>
	private bool Init()
	{
        hasProduct = new bool[7];
        // A new bool array already starts all false, so this loop only restates the not-owned
        // starting state for all seven products.
        for (int i = 0; i < 7; ++i)
        { 
            hasProduct[i] = false;        
        }

		// panel is inherited from PopScene; adding the UIPanel to this object gives every child
		// widget created later a panel to render in.
		panel = gameObject.AddComponent<UIPanel>();

		// This body has no failing step, so Create keeps the new scene.
		return true;
	}
	
	/// <summary>
	/// Builds the whole popup in one pass: a full-screen dimmer and the window, then the refresh,
	/// tab and close buttons, then the normal and DLC groups. Each row gets three state buttons
	/// registered under its product key. Both groups end hidden, and the last block chooses which
	/// state button is active for each key.
	/// </summary>
	public override bool BuildScene()
	{
		// atlasUI supplies frames, backgrounds and button sprites. shopAtlasUI supplies the row
		// artwork and the sprite metadata used below to measure it.
		UIAtlas atlasUI = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
		UIAtlas shopAtlasUI = WeldeniaResources.Instance.Load<UIAtlas>("UI/shop");

		//back
		UISprite back = NGUITools.AddChild<UISprite>(gameObject);
		back.name = "Back";
		back.atlas = atlasUI;
		back.spriteName = "white";
		back.type = UIBasicSprite.Type.Sliced;
		// Sized from GameModule's screen width and height, so the half-transparent black sheet
		// covers everything behind the window at any resolution.
		back.width = GameModule.Instance.width;
		back.height = GameModule.Instance.height;
		back.color = new Color(0, 0, 0, 0.5f);
		// The collider, resized to the full-screen sprite, takes touches anywhere on screen, so
		// they land on the popup instead of the scene beneath it.
		back.gameObject.AddComponent<BoxCollider>();	
		back.ResizeCollider();
		// Depths run 0 dimmer, 1 window, 2 buttons and row backs, 3 row parts, 4 labels, so later
		// layers always draw over earlier ones.
		back.depth = 0;

		//window
		UISprite window = NGUITools.AddChild<UISprite>(gameObject);
		window.name = "Window";
		window.atlas = atlasUI;
		window.spriteName = "back0";
		window.type = UIBasicSprite.Type.Sliced;
		// The window is a fixed 960 by 950 box. Positions below, such as the title at y 465 and
		// the close button at (440, 455), are placed inside its half-sizes of 480 and 475.
		window.width = 960;
		window.height = 950;
		window.depth = 1;
        
        WeldeniaLabel ileftPurchase = NGUITools.AddChild<WeldeniaLabel>(window.gameObject);
	    // Placed in the lower right of the window, below the lowest rows.
	    ileftPurchase.transform.localPosition = new Vector3(300,-410,0);
	    ileftPurchase.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
	    ileftPurchase.fontSize = 40;
        ileftPurchase.applyGradient = true;
    	ileftPurchase.overflowMethod = WeldeniaLabel.Overflow.ResizeFreely;
        // Text is only assigned when the Android package name equals this literal; with any other
        // package the label gets no text here.
        if (CurrentBundleVersion.androidPackageName.Equals("com.welretec.kod"))
        {
            ileftPurchase.text = "VAT 별도";
        }
        ileftPurchase.spacingX = 6;
    	ileftPurchase.depth = 3;
        
        //Refresh
		UISprite refreshButton = NGUITools.AddChild<UISprite>(window.gameObject);
		refreshButton.atlas = Resources.Load<UIAtlas>("UI/shop");
		refreshButton.spriteName = "ui_refresh";
		// MakePixelPerfect sizes the sprite to its atlas image, so the width and height read in
		// the position line are the image's own size.
		refreshButton.MakePixelPerfect();
		refreshButton.depth = 2;
		// Placed from screen size rather than window size: x = -width/2 + w/2 + 50 puts the
		// button's left edge 50 units inside the screen's left edge, and y does the same from the
		// bottom. For a 1280-wide screen and a 100-wide button, x = -640 + 50 + 50 = -540.
		refreshButton.transform.localPosition = new Vector3(-GameModule.Instance.width/2f + refreshButton.width/2f + 50, -GameModule.Instance.height/2f + refreshButton.height/2f + 50, 0);
		refreshButton.gameObject.AddComponent<BoxCollider>();
		refreshButton.ResizeCollider();

		UIButton BtnPurchaseRefreshCol = refreshButton.gameObject.AddComponent<UIButton>();
		// White hover and pressed colours leave the sprite untinted. A click only opens the
		// restore confirmation through BtnPurchaseRefresh.
		BtnPurchaseRefreshCol.hover = new Color(1, 1, 1);
		BtnPurchaseRefreshCol.pressed = new Color(1, 1, 1);
		BtnPurchaseRefreshCol.onClick.Add(new EventDelegate(BtnPurchaseRefresh));

		UIButtonScale BtnPurchaseRefreshScale = refreshButton.gameObject.AddComponent<UIButtonScale>();
		// Hover keeps normal size and a press scales to 1.5 times, which is the only press
		// feedback these buttons give.
		BtnPurchaseRefreshScale.hover = new Vector3(1f, 1f);
		BtnPurchaseRefreshScale.pressed = new Vector3(1.5f, 1.5f);

		//normal tap
		UISprite normalTapButton = NGUITools.AddChild<UISprite>(window.gameObject);
		normalTapButton.atlas = Resources.Load<UIAtlas>("UI/shop");
		normalTapButton.spriteName = "ui_shop_normal";
		normalTapButton.MakePixelPerfect();
		normalTapButton.depth = 2;
		// Right-aligned 50 units inside the screen's right edge and 350 above the bottom, which
		// keeps it above the DLC tab sitting 50 above the bottom.
		normalTapButton.transform.localPosition = new Vector3(GameModule.Instance.width/2f - normalTapButton.width/2f - 50, -GameModule.Instance.height/2f + normalTapButton.height/2f + 350, 0);
		normalTapButton.gameObject.AddComponent<BoxCollider>();
		normalTapButton.ResizeCollider();

		UIButton BtnShopNormalCol = normalTapButton.gameObject.AddComponent<UIButton>();
		BtnShopNormalCol.hover = new Color(1, 1, 1);
		BtnShopNormalCol.pressed = new Color(1, 1, 1);
		// Switches to the normal group through BtnShopNormal and SelectTap.
		BtnShopNormalCol.onClick.Add(new EventDelegate(BtnShopNormal));

		UIButtonScale BtnShopNormalScale = normalTapButton.gameObject.AddComponent<UIButtonScale>();
		BtnShopNormalScale.hover = new Vector3(1f, 1f);
		BtnShopNormalScale.pressed = new Vector3(1.5f, 1.5f);
		
		//dlc tap
		UISprite dlcTapButton = NGUITools.AddChild<UISprite>(window.gameObject);
		dlcTapButton.atlas = Resources.Load<UIAtlas>("UI/shop");
		dlcTapButton.spriteName = "ui_shop_dlc";
		dlcTapButton.MakePixelPerfect();
		dlcTapButton.depth = 2;
		// x is computed from normalTapButton's width, so the DLC tab is centred on the same column
		// as the normal tab.
		dlcTapButton.transform.localPosition = new Vector3(GameModule.Instance.width/2f - normalTapButton.width/2f - 50, -GameModule.Instance.height/2f + dlcTapButton.height/2f + 50, 0);
		dlcTapButton.gameObject.AddComponent<BoxCollider>();
		dlcTapButton.ResizeCollider();

		UIButton BtnShopDLCCol = dlcTapButton.gameObject.AddComponent<UIButton>();
		BtnShopDLCCol.hover = new Color(1, 1, 1);
		BtnShopDLCCol.pressed = new Color(1, 1, 1);
		// Switches to the DLC group through BtnShopDLC and SelectTap.
		BtnShopDLCCol.onClick.Add(new EventDelegate(BtnShopDLC));

		UIButtonScale BtnShopDLCScale = dlcTapButton.gameObject.AddComponent<UIButtonScale>();
		BtnShopDLCScale.hover = new Vector3(1f, 1f);
		BtnShopDLCScale.pressed = new Vector3(1.5f, 1.5f);
	
		//close btn
		UISprite closeButton = NGUITools.AddChild<UISprite>(window.gameObject);
		closeButton.atlas = atlasUI;
		closeButton.spriteName = "close";
		closeButton.MakePixelPerfect();
		closeButton.depth = 2;
		// Sits in the top-right corner of the 960 by 950 window, 40 units in from the right edge
		// and 20 from the top.
		closeButton.transform.localPosition = new Vector3(440, 455, 0);
		
		closeButton.gameObject.AddComponent<BoxCollider>();	
		closeButton.ResizeCollider();
		
		UIButton closeButtonCollider = closeButton.gameObject.AddComponent<UIButton>();
		// Close plays the click sound and pops this popup. No scale or colour feedback is added to
		// this button.
		closeButtonCollider.onClick.Add(new EventDelegate(Close));

        //합본 구입시.
        normal = NGUITools.AddChild(window.gameObject);
        // Everything below up to the DLC group hangs under this object, so SelectTap shows or
        // hides it as one.
        normal.name = "Normal";

		//문구
		UISprite titleIcon = NGUITools.AddChild<UISprite>(normal);
		titleIcon.depth = 2;
		titleIcon.name = "title";
		titleIcon.atlas = atlasUI;
		titleIcon.spriteName = "backTitle";
		titleIcon.MakePixelPerfect();
		titleIcon.type = UIBasicSprite.Type.Sliced;
		titleIcon.width = 470;
		// The title plate sits at y 465, overlapping the window's top edge at 475.
		titleIcon.transform.localPosition = new Vector3(0, 465, 0);

		WeldeniaLabel title = NGUITools.AddChild<WeldeniaLabel>(titleIcon.gameObject);
		title.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		title.overflowMethod = WeldeniaLabel.Overflow.ResizeFreely;
		title.fontSize = 30;
		title.text = "SHOP";
		title.spacingX = 20;
		title.depth = 3;
		
		//합본 판매
		UISprite BackTotalImg = NGUITools.AddChild<UISprite>(normal);
		BackTotalImg.name = "BackTotalImg";
		BackTotalImg.atlas = atlasUI;
		BackTotalImg.spriteName = "innerBack";
		BackTotalImg.type = UIBasicSprite.Type.Sliced;
		BackTotalImg.width = 820;
		BackTotalImg.height = 210;
		// The bundle row is 210 tall at y 305, covering 200 to 410, which is taller than the
		// 180-high single rows that start at y 95.
		BackTotalImg.transform.localPosition = new Vector3(0, 305, 0);
		BackTotalImg.depth = 2;

		UISprite BackTotalImgDeco = NGUITools.AddChild<UISprite>(BackTotalImg.gameObject);
		BackTotalImgDeco.atlas = atlasUI;
		BackTotalImgDeco.spriteName = "suggestNew";
		BackTotalImgDeco.type = UIBasicSprite.Type.Sliced;
		// The orange strip marks the bundle and the DLC rows; single-episode rows use a teal
		// strip.
		BackTotalImgDeco.color = new Color32(255, 168, 0, 255);
		BackTotalImgDeco.width = 9;
		BackTotalImgDeco.height = 190;
		// On an 820-wide row (half-width 410) the strip at x -400 sits 10 units inside the left
		// edge.
		BackTotalImgDeco.transform.localPosition = new Vector3(-400, 0);
		BackTotalImgDeco.depth = 3;
			
		UISprite BackTotalImgKind = NGUITools.AddChild<UISprite>(BackTotalImg.gameObject);
		BackTotalImgKind.name = "totalImg";
		BackTotalImgKind.atlas = shopAtlasUI;
		BackTotalImgKind.spriteName = "imgTotalPurchase";
		BackTotalImgKind.MakePixelPerfect();
		BackTotalImgKind.pivot = UIWidget.Pivot.Center;
		BackTotalImgKind.depth = 3;
		// The sprite metadata gives the untrimmed size: the trimmed width plus left and right
		// padding, and the trimmed height plus top and bottom padding.
		UISpriteData tempDataTotal = shopAtlasUI.GetSprite("imgTotalPurchase");

		int betweenWTotal = tempDataTotal.width + tempDataTotal.paddingLeft + tempDataTotal.paddingRight;
		int betweenHTotal = tempDataTotal.height + tempDataTotal.paddingTop + tempDataTotal.paddingBottom;
		// An atlas may store a sprite turned on its side. The widget is turned 90 degrees and the
		// measured width and height are swapped, so betweenWTotal is the width as seen on screen.
		if (tempDataTotal.rotated)
		{
			BackTotalImgKind.transform.Rotate(0, 0, 90);
			int temp = betweenWTotal;
			betweenWTotal = betweenHTotal;
			betweenHTotal = temp;
		}

		// x = -(380 - w/2) puts the centred image's left edge at -380, just right of the strip. A
		// 300-wide image gives x = -(380 - 150) = -230 and spans -380 to -80. Integer division
		// drops half a unit for odd widths.
		BackTotalImgKind.transform.localPosition = new Vector3((-(380 - (betweenWTotal/2))), 0);
						
		UISprite BtnTotal = NGUITools.AddChild<UISprite>(BackTotalImg.gameObject);
		BtnTotal.name = "btnTotal";
		BtnTotal.atlas = atlasUI;
		BtnTotal.spriteName = "btnTotalPurchase";
		BtnTotal.type = UIBasicSprite.Type.Sliced;
		BtnTotal.width = 200;
		BtnTotal.height = 150;
		// All three state buttons of the bundle row share position (290, 10), so only the one the
		// state code activates is seen.
		BtnTotal.transform.localPosition = new Vector3(290, 10, 0);
		BtnTotal.depth = 3;
		BtnTotal.gameObject.AddComponent<BoxCollider>();	
		BtnTotal.ResizeCollider();
		UIButton BtnTotalCol = BtnTotal.gameObject.AddComponent<UIButton>();
		// BuyAll does not read the tapped button; it always selects product 3.
		BtnTotalCol.onClick.Add(new EventDelegate(BuyAll));

		WeldeniaLabel BtnTotalLabel = NGUITools.AddChild<WeldeniaLabel>(BtnTotal.gameObject);
		BtnTotalLabel.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		BtnTotalLabel.fontSize = 30;
		BtnTotalLabel.spacingX = 4;
		BtnTotalLabel.depth = 4;
		BtnTotalLabel.width = 200;
		BtnTotalLabel.height = 40;
		BtnTotalLabel.transform.localPosition = new Vector3(0, 10, 0);
		// The price text is fixed here; nothing below changes it.
		BtnTotalLabel.text = "₩ 9,900";
		
		UILabel BtnTotalLabel2 = NGUITools.AddChild<UILabel>(BtnTotal.gameObject);
		BtnTotalLabel2.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnTotalLabel2.fontSize = 25;
		BtnTotalLabel2.spacingX = 4;
		BtnTotalLabel2.text = "구매하기";
		BtnTotalLabel2.depth = 4;
		BtnTotalLabel2.width = 200;
		BtnTotalLabel2.height = 40;
		BtnTotalLabel2.color = new Color32(10, 37, 61, 255);
		BtnTotalLabel2.transform.localPosition = new Vector3(0, -30, 0);
		// Registered under key 3, the bundle's product index, so ownership flag 3 and the bundle
		// rules toggle this button.
		dicBtnPossibleBuy.Add(3, BtnTotal.gameObject);
		// Every state button starts hidden. Only the block at the end of BuildScene, or
		// RefreshByBuyInfo, turns one on.
		BtnTotal.gameObject.SetActive(false);

		// The owned version has a collider but no UIButton, so it takes taps without doing
		// anything.
		UISprite BtnTotalPurchased = NGUITools.AddChild<UISprite>(BackTotalImg.gameObject);
		BtnTotalPurchased.name = "btnTotal";
		BtnTotalPurchased.atlas = atlasUI;
		BtnTotalPurchased.spriteName = "btnPurchase0";
		BtnTotalPurchased.type = UIBasicSprite.Type.Sliced;
		BtnTotalPurchased.width = 200;
		BtnTotalPurchased.height = 150;
		BtnTotalPurchased.transform.localPosition = new Vector3(290, 10, 0);
		BtnTotalPurchased.depth = 3;
		BtnTotalPurchased.gameObject.AddComponent<BoxCollider>();	
		BtnTotalPurchased.ResizeCollider();
		
		UILabel BtnTotalPurchasedLabel = NGUITools.AddChild<UILabel>(BtnTotalPurchased.gameObject);
		BtnTotalPurchasedLabel.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnTotalPurchasedLabel.fontSize = 40;
		BtnTotalPurchasedLabel.spacingX = 4;
		BtnTotalPurchasedLabel.text = "구매완료";
		BtnTotalPurchasedLabel.depth = 4;
		BtnTotalPurchasedLabel.width = 200;
		BtnTotalPurchasedLabel.height = 50;
		dicBtnPurchased.Add(3, BtnTotalPurchased.gameObject);
		BtnTotalPurchased.gameObject.SetActive(false);

		// Cannot-buy version of the bundle. The state rules show it when some, but not all three,
		// single episodes are owned.
		UISprite BtnTotalImPossibleBuy = NGUITools.AddChild<UISprite>(BackTotalImg.gameObject);
		BtnTotalImPossibleBuy.name = "btnTotal";
		BtnTotalImPossibleBuy.atlas = atlasUI;
		BtnTotalImPossibleBuy.spriteName = "btnPurchase2";
		BtnTotalImPossibleBuy.type = UIBasicSprite.Type.Sliced;
		BtnTotalImPossibleBuy.width = 200;
		BtnTotalImPossibleBuy.height = 150;
		BtnTotalImPossibleBuy.transform.localPosition = new Vector3(290, 10, 0);
		BtnTotalImPossibleBuy.depth = 3;
		BtnTotalImPossibleBuy.gameObject.AddComponent<BoxCollider>();	
		BtnTotalImPossibleBuy.ResizeCollider();
		
		UILabel BtnTotalImPossibleBuyLabel = NGUITools.AddChild<UILabel>(BtnTotalImPossibleBuy.gameObject);
		BtnTotalImPossibleBuyLabel.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnTotalImPossibleBuyLabel.fontSize = 40;
		BtnTotalImPossibleBuyLabel.spacingX = 4;
		BtnTotalImPossibleBuyLabel.text = "구매불가";
		BtnTotalImPossibleBuyLabel.depth = 4;
		BtnTotalImPossibleBuyLabel.width = 200;
		BtnTotalImPossibleBuyLabel.height = 50;
		dicBtnImpossibleBuy.Add(3, BtnTotalImPossibleBuy.gameObject);
		BtnTotalImPossibleBuy.gameObject.SetActive(false);
		
		//개별판매
		for (int i = 0; i < 3; ++i)
		{
            UISprite BackImg = NGUITools.AddChild<UISprite>(normal);
			BackImg.name = "BackImg"+i;
			BackImg.atlas = atlasUI;
			BackImg.spriteName = "innerBack";
			BackImg.type = UIBasicSprite.Type.Sliced;
		    BackImg.width = 820;
			BackImg.height = 180;
			BackImg.transform.localPosition = new Vector3(0, 95-190*i, 0);
			BackImg.depth = 2;
			
			UISprite BackImgDeco = NGUITools.AddChild<UISprite>(BackImg.gameObject);
			BackImgDeco.atlas = atlasUI;
			BackImgDeco.spriteName = "suggestNew";
			BackImgDeco.type = UIBasicSprite.Type.Sliced;
            BackImgDeco.color = new Color32(44, 203, 175, 255); 
			BackImgDeco.width = 9;
			BackImgDeco.height = 160;
			BackImgDeco.transform.localPosition = new Vector3(-400, 0);
			BackImgDeco.depth = 3;
					
			// Row i takes the artwork named imgPurchase plus i, and it is measured the same way as
			// the bundle image.
			UISpriteData tempData = shopAtlasUI.GetSprite("imgPurchase"+i);
			UISprite BackImgKind = NGUITools.AddChild<UISprite>(BackImg.gameObject);
			BackImgKind.name = "totalImg";
			BackImgKind.atlas = shopAtlasUI;
			BackImgKind.spriteName = "imgPurchase"+i;
			BackImgKind.MakePixelPerfect();
			BackImgKind.pivot = UIWidget.Pivot.Center;
			BackImgKind.depth = 3;

			int betweenW = tempData.width + tempData.paddingLeft + tempData.paddingRight;
			int betweenH = tempData.height + tempData.paddingTop + tempData.paddingBottom;

			// The same rotation swap as the bundle row keeps betweenW equal to the on-screen
			// width.
			if (tempData.rotated)
			{
				BackImgKind.transform.Rotate(0, 0, 90);
				int temp = betweenW;
				betweenW = betweenH;
				betweenH = temp;
			}

			BackImgKind.transform.localPosition = new Vector3((-(380 - (betweenW/2))), 0);

			UISprite BtnPossibleBuy = NGUITools.AddChild<UISprite>(BackImg.gameObject);
			// The name is the product index. TryBuy parses it back with int.Parse, so it must stay
			// a plain number.
			BtnPossibleBuy.name = i.ToString();
			BtnPossibleBuy.atlas = atlasUI;
			BtnPossibleBuy.spriteName = "btnPurchase1";
			BtnPossibleBuy.type = UIBasicSprite.Type.Sliced;
			BtnPossibleBuy.width = 200;
			BtnPossibleBuy.height = 150;
			BtnPossibleBuy.transform.localPosition = new Vector3(290, 0, 0);
			BtnPossibleBuy.depth = 3;
			BtnPossibleBuy.gameObject.AddComponent<BoxCollider>();	
			BtnPossibleBuy.ResizeCollider();
			UIButton BtnPossibleBuyCol = BtnPossibleBuy.gameObject.AddComponent<UIButton>();
			// The EventDelegate is bound to TryBuy by method name and given this button as its
			// GameObject argument, so one handler serves all three rows and tells them apart by
			// name.
			EventDelegate.Parameter param = new EventDelegate.Parameter();
			param.obj = BtnPossibleBuy.gameObject;
			param.expectedType = typeof(GameObject);
			EventDelegate EV = new EventDelegate(this, "TryBuy");
			EV.parameters[0] = param;
			BtnPossibleBuyCol.onClick.Add(EV);

            UILabel BtnPossibleBuyLabel = NGUITools.AddChild<UILabel>(BtnPossibleBuy.gameObject);
			BtnPossibleBuyLabel.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
			BtnPossibleBuyLabel.fontSize = 30;
			BtnPossibleBuyLabel.spacingX = 4;
			// Row 0 is priced at 3000 and rows 1 and 2 at 5000.
			if (i == 0)
			{
				BtnPossibleBuyLabel.text = "₩ 3000";
			}
		    else
			{
				BtnPossibleBuyLabel.text = "₩ 5000";
			}	
			
			BtnPossibleBuyLabel.depth = 4;
			BtnPossibleBuyLabel.width = 200;
			BtnPossibleBuyLabel.height = 40;
			BtnPossibleBuyLabel.transform.localPosition = new Vector3(0, 10, 0);

            UILabel BtnPossibleBuyLabel2 = NGUITools.AddChild<UILabel>(BtnPossibleBuy.gameObject);
			BtnPossibleBuyLabel2.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
			BtnPossibleBuyLabel2.fontSize = 25;
			BtnPossibleBuyLabel2.spacingX = 4;
			BtnPossibleBuyLabel2.text = "구매하기";
			BtnPossibleBuyLabel2.depth = 4;
			BtnPossibleBuyLabel2.width = 200;
			BtnPossibleBuyLabel2.height = 40;
			BtnPossibleBuyLabel2.color = new Color32(10, 37, 61, 255);
			BtnPossibleBuyLabel2.transform.localPosition = new Vector3(0, -30, 0);
			BtnPossibleBuy.gameObject.SetActive(false);
			// Registered under key i, so state flags 0–2 map straight onto these rows.
			dicBtnPossibleBuy.Add(i, BtnPossibleBuy.gameObject);

			// Unlike the bundle's owned button, this one gets no collider, so it receives no taps.
			UISprite BtnPurchased = NGUITools.AddChild<UISprite>(BackImg.gameObject);
			BtnPurchased.name = i.ToString();
			BtnPurchased.atlas = atlasUI;
			BtnPurchased.spriteName = "btnPurchase0";
			BtnPurchased.type = UIBasicSprite.Type.Sliced;
			BtnPurchased.width = 200;
			BtnPurchased.height = 150;
			BtnPurchased.transform.localPosition = new Vector3(290, 0, 0);
			BtnPurchased.depth = 3;
			
			UILabel BtnPurchasedLabel = NGUITools.AddChild<UILabel>(BtnPurchased.gameObject);
			BtnPurchasedLabel.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
			BtnPurchasedLabel.fontSize = 40;
			BtnPurchasedLabel.spacingX = 4;
			BtnPurchasedLabel.text = "구매완료";
			BtnPurchasedLabel.depth = 4;
			BtnPurchasedLabel.width = 200;
			BtnPurchasedLabel.height = 50;
			BtnPurchased.gameObject.SetActive(false);			
			dicBtnPurchased.Add(i, BtnPurchased.gameObject);

			// It also gets no collider. The state rules only show cannot-buy buttons for key 3, so
			// in practice this one stays hidden.
			UISprite BtnImpossibleBuy = NGUITools.AddChild<UISprite>(BackImg.gameObject);
			BtnImpossibleBuy.name = i.ToString();
			BtnImpossibleBuy.atlas = atlasUI;
			BtnImpossibleBuy.spriteName = "btnPurchase2";
			BtnImpossibleBuy.type = UIBasicSprite.Type.Sliced;
			BtnImpossibleBuy.width = 200;
			BtnImpossibleBuy.height = 150;
			BtnImpossibleBuy.transform.localPosition = new Vector3(290, 0, 0);
			BtnImpossibleBuy.depth = 3;
			
            UILabel BtnImpossibleBuyLable = NGUITools.AddChild<UILabel>(BtnImpossibleBuy.gameObject);
			BtnImpossibleBuyLable.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
			BtnImpossibleBuyLable.fontSize = 40;
			BtnImpossibleBuyLable.spacingX = 4;
			BtnImpossibleBuyLable.text = "구매불가";
			BtnImpossibleBuyLable.depth = 4;
			BtnImpossibleBuyLable.width = 200;
			BtnImpossibleBuyLable.height = 50;
			BtnImpossibleBuy.gameObject.SetActive(false);			
			dicBtnImpossibleBuy.Add(i, BtnImpossibleBuy.gameObject);
		}

        //dlc 구입시

        dlc = NGUITools.AddChild(window.gameObject);
        dlc.name = "DLC";

		//문구
		UISprite DLCtitleIcon = NGUITools.AddChild<UISprite>(dlc);
		DLCtitleIcon.depth = 2;
		DLCtitleIcon.name = "title";
		DLCtitleIcon.atlas = atlasUI;
		DLCtitleIcon.spriteName = "backTitle";
		DLCtitleIcon.MakePixelPerfect();
		DLCtitleIcon.type = UIBasicSprite.Type.Sliced;
		DLCtitleIcon.width = 470;
		DLCtitleIcon.transform.localPosition = new Vector3(0, 465, 0);

		WeldeniaLabel DLCtitle = NGUITools.AddChild<WeldeniaLabel>(DLCtitleIcon.gameObject);
		DLCtitle.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		DLCtitle.overflowMethod = WeldeniaLabel.Overflow.ResizeFreely;
		DLCtitle.fontSize = 30;
		DLCtitle.text = "SHOP";
		DLCtitle.spacingX = 20;
		DLCtitle.depth = 3;

		//DLC 상편
		UISprite BackDLCTotalImg_1 = NGUITools.AddChild<UISprite>(dlc);
		BackDLCTotalImg_1.name = "BackTotalImg";
		BackDLCTotalImg_1.atlas = atlasUI;
		BackDLCTotalImg_1.spriteName = "innerBack";
		BackDLCTotalImg_1.type = UIBasicSprite.Type.Sliced;
		BackDLCTotalImg_1.width = 820;
		BackDLCTotalImg_1.height = 180;
		BackDLCTotalImg_1.transform.localPosition = new Vector3(0, 305, 0);
		BackDLCTotalImg_1.depth = 2;

		UISprite BackDLCTotalImgDeco_1 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_1.gameObject);
		BackDLCTotalImgDeco_1.atlas = atlasUI;
		BackDLCTotalImgDeco_1.spriteName = "suggestNew";
		BackDLCTotalImgDeco_1.type = UIBasicSprite.Type.Sliced;
        BackDLCTotalImgDeco_1.color = new Color32(255, 168, 0, 255);
		BackDLCTotalImgDeco_1.width = 9;
		BackDLCTotalImgDeco_1.height = 160;
		BackDLCTotalImgDeco_1.transform.localPosition = new Vector3(-400, 0);
		BackDLCTotalImgDeco_1.depth = 3;
			
		UISprite BackDLCTotalImgKind_1 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_1.gameObject);
		BackDLCTotalImgKind_1.name = "totalImg";
		BackDLCTotalImgKind_1.atlas = shopAtlasUI;
		BackDLCTotalImgKind_1.spriteName = "dlcPurchase1";
		BackDLCTotalImgKind_1.MakePixelPerfect();
		BackDLCTotalImgKind_1.pivot = UIWidget.Pivot.Center;
		BackDLCTotalImgKind_1.depth = 3;
		// Measured like the normal rows: padding is added to width and height, and they are
		// swapped for rotated sprites before placing the image against x -380.
		UISpriteData DLCTempDataTotal_1 = shopAtlasUI.GetSprite("dlcPurchase1");

		int DLCBetweenWTotal_1 = DLCTempDataTotal_1.width + DLCTempDataTotal_1.paddingLeft + DLCTempDataTotal_1.paddingRight;
		int DLCBetweenHTotal_1 = DLCTempDataTotal_1.height + DLCTempDataTotal_1.paddingTop + DLCTempDataTotal_1.paddingBottom;
		if (DLCTempDataTotal_1.rotated)
		{
			BackDLCTotalImgKind_1.transform.Rotate(0, 0, 90);
			int temp = DLCBetweenWTotal_1;
			DLCBetweenWTotal_1 = DLCBetweenHTotal_1;
			DLCBetweenHTotal_1 = temp;
		}

		BackDLCTotalImgKind_1.transform.localPosition = new Vector3((-(380 - (DLCBetweenWTotal_1/2))), 0);
						
		UISprite BtnDLCTotal_1 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_1.gameObject);
		// The name is the DLC number, not the product key. TryBuyDLC adds 3, so '1' becomes
		// product key 4, the key this row's buttons are registered under.
		BtnDLCTotal_1.name = "1";
		BtnDLCTotal_1.atlas = atlasUI;
		BtnDLCTotal_1.spriteName = "btnTotalPurchase";
		BtnDLCTotal_1.type = UIBasicSprite.Type.Sliced;
		BtnDLCTotal_1.width = 200;
		BtnDLCTotal_1.height = 150;
		BtnDLCTotal_1.transform.localPosition = new Vector3(290, 0, 0);
		BtnDLCTotal_1.depth = 3;
		BtnDLCTotal_1.gameObject.AddComponent<BoxCollider>();	
		BtnDLCTotal_1.ResizeCollider();
		UIButton BtnDLCTotalCol_1 = BtnDLCTotal_1.gameObject.AddComponent<UIButton>();
		EventDelegate.Parameter paramDLC_1 = new EventDelegate.Parameter();
		paramDLC_1.obj = BtnDLCTotal_1.gameObject;
		paramDLC_1.expectedType = typeof(GameObject);
		// Bound by name to TryBuyDLC, with this button passed so its name can be read.
		EventDelegate EVDLC_1 = new EventDelegate(this, "TryBuyDLC");
		EVDLC_1.parameters[0] = paramDLC_1;
		BtnDLCTotalCol_1.onClick.Add(EVDLC_1);

		WeldeniaLabel BtnDLCTotalLabel_1 = NGUITools.AddChild<WeldeniaLabel>(BtnDLCTotal_1.gameObject);
		BtnDLCTotalLabel_1.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		BtnDLCTotalLabel_1.fontSize = 30;
		BtnDLCTotalLabel_1.spacingX = 4;
		BtnDLCTotalLabel_1.depth = 4;
		BtnDLCTotalLabel_1.width = 200;
		BtnDLCTotalLabel_1.height = 40;
		BtnDLCTotalLabel_1.transform.localPosition = new Vector3(0, 10, 0);
		BtnDLCTotalLabel_1.text = "₩ 1,500";
		
		UILabel BtnDLCTotalLabel2_1 = NGUITools.AddChild<UILabel>(BtnDLCTotal_1.gameObject);
		BtnDLCTotalLabel2_1.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnDLCTotalLabel2_1.fontSize = 25;
		BtnDLCTotalLabel2_1.spacingX = 4;
		BtnDLCTotalLabel2_1.text = "구매하기";
		BtnDLCTotalLabel2_1.depth = 4;
		BtnDLCTotalLabel2_1.width = 200;
		BtnDLCTotalLabel2_1.height = 40;
		BtnDLCTotalLabel2_1.color = new Color32(10, 37, 61, 255);
		BtnDLCTotalLabel2_1.transform.localPosition = new Vector3(0, -30, 0);
		BtnDLCTotal_1.gameObject.SetActive(false);
		// Key 4 links this buy button to ownership flag 4.
		dicBtnPossibleBuy.Add(4, BtnDLCTotal_1.gameObject);

		UISprite BtnDLCTotalPlay_1 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_1.gameObject);
		// The same name '1' lets PlayDLC map this START button to chapter 101.
		BtnDLCTotalPlay_1.name = "1";
		BtnDLCTotalPlay_1.atlas = atlasUI;
		BtnDLCTotalPlay_1.spriteName = "btnPurchase0";
		BtnDLCTotalPlay_1.type = UIBasicSprite.Type.Sliced;
		BtnDLCTotalPlay_1.width = 200;
		BtnDLCTotalPlay_1.height = 150;
		BtnDLCTotalPlay_1.transform.localPosition = new Vector3(290, 0, 0);
		BtnDLCTotalPlay_1.depth = 3;
		BtnDLCTotalPlay_1.gameObject.AddComponent<BoxCollider>();	
		BtnDLCTotalPlay_1.ResizeCollider();
		UIButton BtnDLCTotalPlayCol_1 = BtnDLCTotalPlay_1.gameObject.AddComponent<UIButton>();
		EventDelegate.Parameter paramDLCPlay_1 = new EventDelegate.Parameter();
		paramDLCPlay_1.obj = BtnDLCTotalPlay_1.gameObject;
		paramDLCPlay_1.expectedType = typeof(GameObject);
		// PlayDLC runs only when this button is active, which the state rules allow once product 4
		// is owned.
		EventDelegate EVDLCPlay_1 = new EventDelegate(this, "PlayDLC");
		EVDLCPlay_1.parameters[0] = paramDLCPlay_1;
		BtnDLCTotalPlayCol_1.onClick.Add(EVDLCPlay_1);

		UILabel BtnDLCTotalPlayLabel_1 = NGUITools.AddChild<UILabel>(BtnDLCTotalPlay_1.gameObject);
		BtnDLCTotalPlayLabel_1.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnDLCTotalPlayLabel_1.fontSize = 40;
		BtnDLCTotalPlayLabel_1.spacingX = 4;
		BtnDLCTotalPlayLabel_1.text = "START";
		BtnDLCTotalPlayLabel_1.depth = 4;
		BtnDLCTotalPlayLabel_1.width = 200;
		BtnDLCTotalPlayLabel_1.height = 50;
		BtnDLCTotalPlay_1.gameObject.SetActive(false);
		// The START button is registered as the owned state for key 4, so owning product 4 swaps
		// the buy button for START.
		dicBtnPurchased.Add(4, BtnDLCTotalPlay_1.gameObject);

		UISprite BtnDLCTotalImpossibleBuy_1 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_1.gameObject);
		BtnDLCTotalImpossibleBuy_1.name = "1";
		BtnDLCTotalImpossibleBuy_1.atlas = atlasUI;
		BtnDLCTotalImpossibleBuy_1.spriteName = "btnPurchase2";
		BtnDLCTotalImpossibleBuy_1.type = UIBasicSprite.Type.Sliced;
		BtnDLCTotalImpossibleBuy_1.width = 200;
		BtnDLCTotalImpossibleBuy_1.height = 150;
		BtnDLCTotalImpossibleBuy_1.transform.localPosition = new Vector3(290, 0, 0);
		BtnDLCTotalImpossibleBuy_1.depth = 3;
		BtnDLCTotalImpossibleBuy_1.gameObject.AddComponent<BoxCollider>();	
		BtnDLCTotalImpossibleBuy_1.ResizeCollider();
		UILabel BtnDLCTotalImpossibleBuyLabel_1 = NGUITools.AddChild<UILabel>(BtnDLCTotalImpossibleBuy_1.gameObject);
		BtnDLCTotalImpossibleBuyLabel_1.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnDLCTotalImpossibleBuyLabel_1.fontSize = 40;
		BtnDLCTotalImpossibleBuyLabel_1.spacingX = 4;
		BtnDLCTotalImpossibleBuyLabel_1.text = "구매불가";
		BtnDLCTotalImpossibleBuyLabel_1.depth = 4;
		BtnDLCTotalImpossibleBuyLabel_1.width = 200;
		BtnDLCTotalImpossibleBuyLabel_1.height = 50;
		BtnDLCTotalImpossibleBuy_1.gameObject.SetActive(false);
		// Key 4 completes this row's set of three state buttons.
		dicBtnImpossibleBuy.Add(4, BtnDLCTotalImpossibleBuy_1.gameObject);

		//DLC 중편
		UISprite BackDLCTotalImg_2 = NGUITools.AddChild<UISprite>(dlc);
		BackDLCTotalImg_2.name = "BackTotalImg";
		BackDLCTotalImg_2.atlas = atlasUI;
		BackDLCTotalImg_2.spriteName = "innerBack";
		BackDLCTotalImg_2.type = UIBasicSprite.Type.Sliced;
		BackDLCTotalImg_2.width = 820;
		BackDLCTotalImg_2.height = 180;
		// The second DLC row at y 105 uses names '2', so TryBuyDLC maps it to key 5 and PlayDLC to
		// chapter 102.
		BackDLCTotalImg_2.transform.localPosition = new Vector3(0, 105, 0);
		BackDLCTotalImg_2.depth = 2;

		UISprite BackDLCTotalImgDeco_2 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_2.gameObject);
		BackDLCTotalImgDeco_2.atlas = atlasUI;
		BackDLCTotalImgDeco_2.spriteName = "suggestNew";
        BackDLCTotalImgDeco_2.color = new Color32(255, 168, 0, 255); 
		BackDLCTotalImgDeco_2.type = UIBasicSprite.Type.Sliced;
		BackDLCTotalImgDeco_2.width = 9;
		BackDLCTotalImgDeco_2.height = 160;
		BackDLCTotalImgDeco_2.transform.localPosition = new Vector3(-400, 0);
		BackDLCTotalImgDeco_2.depth = 3;
			
		UISprite BackDLCTotalImgKind_2 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_2.gameObject);
		BackDLCTotalImgKind_2.name = "totalImg";
		BackDLCTotalImgKind_2.atlas = shopAtlasUI;
		BackDLCTotalImgKind_2.spriteName = "dlcPurchase2";
		BackDLCTotalImgKind_2.MakePixelPerfect();
		BackDLCTotalImgKind_2.pivot = UIWidget.Pivot.Center;
		BackDLCTotalImgKind_2.depth = 3;
		UISpriteData DLCTempDataTotal_2 = shopAtlasUI.GetSprite("dlcPurchase2");

		int DLCBetweenWTotal_2 = DLCTempDataTotal_2.width + DLCTempDataTotal_2.paddingLeft + DLCTempDataTotal_2.paddingRight;
		int DLCBetweenHTotal_2 = DLCTempDataTotal_2.height + DLCTempDataTotal_2.paddingTop + DLCTempDataTotal_2.paddingBottom;
		if (DLCTempDataTotal_2.rotated)
		{
			BackDLCTotalImgKind_2.transform.Rotate(0, 0, 90);
			int temp = DLCBetweenWTotal_2;
			DLCBetweenWTotal_2 = DLCBetweenHTotal_2;
			DLCBetweenHTotal_2 = temp;
		}

		BackDLCTotalImgKind_2.transform.localPosition = new Vector3((-(380 - (DLCBetweenWTotal_2/2))), 0);
						
		UISprite BtnDLCTotal_2 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_2.gameObject);
		// '2' + 3 gives product key 5 in TryBuyDLC.
		BtnDLCTotal_2.name = "2";
		BtnDLCTotal_2.atlas = atlasUI;
		BtnDLCTotal_2.spriteName = "btnTotalPurchase";
		BtnDLCTotal_2.type = UIBasicSprite.Type.Sliced;
		BtnDLCTotal_2.width = 200;
		BtnDLCTotal_2.height = 150;
		BtnDLCTotal_2.transform.localPosition = new Vector3(290, 0, 0);
		BtnDLCTotal_2.depth = 3;
		BtnDLCTotal_2.gameObject.AddComponent<BoxCollider>();	
		BtnDLCTotal_2.ResizeCollider();
		UIButton BtnDLCTotalCol_2 = BtnDLCTotal_2.gameObject.AddComponent<UIButton>();
		EventDelegate.Parameter paramDLC_2 = new EventDelegate.Parameter();
		paramDLC_2.obj = BtnDLCTotal_2.gameObject;
		paramDLC_2.expectedType = typeof(GameObject);
		EventDelegate EVDLC_2 = new EventDelegate(this, "TryBuyDLC");
		EVDLC_2.parameters[0] = paramDLC_2;
		BtnDLCTotalCol_2.onClick.Add(EVDLC_2);

		WeldeniaLabel BtnDLCTotalLabel_2 = NGUITools.AddChild<WeldeniaLabel>(BtnDLCTotal_2.gameObject);
		BtnDLCTotalLabel_2.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		BtnDLCTotalLabel_2.fontSize = 30;
		BtnDLCTotalLabel_2.spacingX = 4;
		BtnDLCTotalLabel_2.depth = 4;
		BtnDLCTotalLabel_2.width = 200;
		BtnDLCTotalLabel_2.height = 40;
		BtnDLCTotalLabel_2.transform.localPosition = new Vector3(0, 10, 0);
		BtnDLCTotalLabel_2.text = "₩ 2,000";
		
		UILabel BtnDLCTotalLabel2_2 = NGUITools.AddChild<UILabel>(BtnDLCTotal_2.gameObject);
		BtnDLCTotalLabel2_2.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnDLCTotalLabel2_2.fontSize = 25;
		BtnDLCTotalLabel2_2.spacingX = 4;
		BtnDLCTotalLabel2_2.text = "구매하기";
		BtnDLCTotalLabel2_2.depth = 4;
		BtnDLCTotalLabel2_2.width = 200;
		BtnDLCTotalLabel2_2.height = 40;
		BtnDLCTotalLabel2_2.color = new Color32(10, 37, 61, 255);
		BtnDLCTotalLabel2_2.transform.localPosition = new Vector3(0, -30, 0);
		BtnDLCTotal_2.gameObject.SetActive(false);
		// Key 5 ties this buy button to ownership flag 5.
		dicBtnPossibleBuy.Add(5, BtnDLCTotal_2.gameObject);

		UISprite BtnDLCTotalPlay_2 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_2.gameObject);
		BtnDLCTotalPlay_2.name = "2";
		BtnDLCTotalPlay_2.atlas = atlasUI;
		BtnDLCTotalPlay_2.spriteName = "btnPurchase0";
		BtnDLCTotalPlay_2.type = UIBasicSprite.Type.Sliced;
		BtnDLCTotalPlay_2.width = 200;
		BtnDLCTotalPlay_2.height = 150;
		BtnDLCTotalPlay_2.transform.localPosition = new Vector3(290, 0, 0);
		BtnDLCTotalPlay_2.depth = 3;
		BtnDLCTotalPlay_2.gameObject.AddComponent<BoxCollider>();	
		BtnDLCTotalPlay_2.ResizeCollider();
		UIButton BtnDLCTotalPlayCol_2 = BtnDLCTotalPlay_2.gameObject.AddComponent<UIButton>();
		EventDelegate.Parameter paramDLCPlay_2 = new EventDelegate.Parameter();
		paramDLCPlay_2.obj = BtnDLCTotalPlay_2.gameObject;
		paramDLCPlay_2.expectedType = typeof(GameObject);
		EventDelegate EVDLCPlay_2 = new EventDelegate(this, "PlayDLC");
		EVDLCPlay_2.parameters[0] = paramDLCPlay_2;
		BtnDLCTotalPlayCol_2.onClick.Add(EVDLCPlay_2);

		UILabel BtnDLCTotalPlayLabel_2 = NGUITools.AddChild<UILabel>(BtnDLCTotalPlay_2.gameObject);
		BtnDLCTotalPlayLabel_2.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnDLCTotalPlayLabel_2.fontSize = 40;
		BtnDLCTotalPlayLabel_2.spacingX = 4;
		BtnDLCTotalPlayLabel_2.text = "START";
		BtnDLCTotalPlayLabel_2.depth = 4;
		BtnDLCTotalPlayLabel_2.width = 200;
		BtnDLCTotalPlayLabel_2.height = 50;
		BtnDLCTotalPlay_2.gameObject.SetActive(false);
		// The owned state for key 5 is this START button, which leads to chapter 102.
		dicBtnPurchased.Add(5, BtnDLCTotalPlay_2.gameObject);

		UISprite BtnDLCTotalImpossibleBuy_2 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_2.gameObject);
		BtnDLCTotalImpossibleBuy_2.name = "2";
		BtnDLCTotalImpossibleBuy_2.atlas = atlasUI;
		BtnDLCTotalImpossibleBuy_2.spriteName = "btnPurchase2";
		BtnDLCTotalImpossibleBuy_2.type = UIBasicSprite.Type.Sliced;
		BtnDLCTotalImpossibleBuy_2.width = 200;
		BtnDLCTotalImpossibleBuy_2.height = 150;
		BtnDLCTotalImpossibleBuy_2.transform.localPosition = new Vector3(290, 0, 0);
		BtnDLCTotalImpossibleBuy_2.depth = 3;
		BtnDLCTotalImpossibleBuy_2.gameObject.AddComponent<BoxCollider>();	
		BtnDLCTotalImpossibleBuy_2.ResizeCollider();
		UILabel BtnDLCTotalImpossibleBuyLabel_2 = NGUITools.AddChild<UILabel>(BtnDLCTotalImpossibleBuy_2.gameObject);
		BtnDLCTotalImpossibleBuyLabel_2.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnDLCTotalImpossibleBuyLabel_2.fontSize = 40;
		BtnDLCTotalImpossibleBuyLabel_2.spacingX = 4;
		BtnDLCTotalImpossibleBuyLabel_2.text = "구매불가";
		BtnDLCTotalImpossibleBuyLabel_2.depth = 4;
		BtnDLCTotalImpossibleBuyLabel_2.width = 200;
		BtnDLCTotalImpossibleBuyLabel_2.height = 50;
		BtnDLCTotalImpossibleBuy_2.gameObject.SetActive(false);
		dicBtnImpossibleBuy.Add(5, BtnDLCTotalImpossibleBuy_2.gameObject);

		//DLC 하편
		UISprite BackDLCTotalImg_3 = NGUITools.AddChild<UISprite>(dlc);
		BackDLCTotalImg_3.name = "BackTotalImg";
		BackDLCTotalImg_3.atlas = atlasUI;
		BackDLCTotalImg_3.spriteName = "innerBack";
		BackDLCTotalImg_3.type = UIBasicSprite.Type.Sliced;
		BackDLCTotalImg_3.width = 820;
		BackDLCTotalImg_3.height = 180;
		// The third DLC row at y -95 uses names '3': key 6 for buying and chapter 103 for playing.
		BackDLCTotalImg_3.transform.localPosition = new Vector3(0, -95, 0);
		BackDLCTotalImg_3.depth = 2;

		UISprite BackDLCTotalImgDeco_3 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_3.gameObject);
		BackDLCTotalImgDeco_3.atlas = atlasUI;
		BackDLCTotalImgDeco_3.spriteName = "suggestNew";
		BackDLCTotalImgDeco_3.type = UIBasicSprite.Type.Sliced;
        BackDLCTotalImgDeco_3.color = new Color32(255, 168, 0, 255);
		BackDLCTotalImgDeco_3.width = 9;
		BackDLCTotalImgDeco_3.height = 160;
		BackDLCTotalImgDeco_3.transform.localPosition = new Vector3(-400, 0);
		BackDLCTotalImgDeco_3.depth = 3;
			
		UISprite BackDLCTotalImgKind_3 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_3.gameObject);
		BackDLCTotalImgKind_3.name = "totalImg";
		BackDLCTotalImgKind_3.atlas = shopAtlasUI;
		BackDLCTotalImgKind_3.spriteName = "dlcPurchase3";
		BackDLCTotalImgKind_3.MakePixelPerfect();
		BackDLCTotalImgKind_3.pivot = UIWidget.Pivot.Center;
		BackDLCTotalImgKind_3.depth = 3;
		UISpriteData DLCTempDataTotal_3 = shopAtlasUI.GetSprite("dlcPurchase3");

		int DLCBetweenWTotal_3 = DLCTempDataTotal_3.width + DLCTempDataTotal_3.paddingLeft + DLCTempDataTotal_3.paddingRight;
		int DLCBetweenHTotal_3 = DLCTempDataTotal_3.height + DLCTempDataTotal_3.paddingTop + DLCTempDataTotal_3.paddingBottom;
		if (DLCTempDataTotal_3.rotated)
		{
			BackDLCTotalImgKind_3.transform.Rotate(0, 0, 90);
			int temp = DLCBetweenWTotal_3;
			DLCBetweenWTotal_3 = DLCBetweenHTotal_3;
			DLCBetweenHTotal_3 = temp;
		}

		BackDLCTotalImgKind_3.transform.localPosition = new Vector3((-(380 - (DLCBetweenWTotal_3/2))), 0);
						
		UISprite BtnDLCTotal_3 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_3.gameObject);
		// '3' + 3 gives product key 6.
		BtnDLCTotal_3.name = "3";
		BtnDLCTotal_3.atlas = atlasUI;
		BtnDLCTotal_3.spriteName = "btnTotalPurchase";
		BtnDLCTotal_3.type = UIBasicSprite.Type.Sliced;
		BtnDLCTotal_3.width = 200;
		BtnDLCTotal_3.height = 150;
		BtnDLCTotal_3.transform.localPosition = new Vector3(290, 0, 0);
		BtnDLCTotal_3.depth = 3;
		BtnDLCTotal_3.gameObject.AddComponent<BoxCollider>();	
		BtnDLCTotal_3.ResizeCollider();
		UIButton BtnDLCTotalCol_3 = BtnDLCTotal_3.gameObject.AddComponent<UIButton>();
		EventDelegate.Parameter paramDLC_3 = new EventDelegate.Parameter();
		paramDLC_3.obj = BtnDLCTotal_3.gameObject;
		paramDLC_3.expectedType = typeof(GameObject);
		EventDelegate EVDLC_3 = new EventDelegate(this, "TryBuyDLC");
		EVDLC_3.parameters[0] = paramDLC_3;
		BtnDLCTotalCol_3.onClick.Add(EVDLC_3);

		WeldeniaLabel BtnDLCTotalLabel_3 = NGUITools.AddChild<WeldeniaLabel>(BtnDLCTotal_3.gameObject);
		BtnDLCTotalLabel_3.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		BtnDLCTotalLabel_3.fontSize = 30;
		BtnDLCTotalLabel_3.spacingX = 4;
		BtnDLCTotalLabel_3.depth = 4;
		BtnDLCTotalLabel_3.width = 200;
		BtnDLCTotalLabel_3.height = 40;
		BtnDLCTotalLabel_3.transform.localPosition = new Vector3(0, 10, 0);
		BtnDLCTotalLabel_3.text = "₩ 1,000";
		
		UILabel BtnDLCTotalLabel2_3 = NGUITools.AddChild<UILabel>(BtnDLCTotal_3.gameObject);
		BtnDLCTotalLabel2_3.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnDLCTotalLabel2_3.fontSize = 25;
		BtnDLCTotalLabel2_3.spacingX = 4;
		BtnDLCTotalLabel2_3.text = "구매하기";
		BtnDLCTotalLabel2_3.depth = 4;
		BtnDLCTotalLabel2_3.width = 200;
		BtnDLCTotalLabel2_3.height = 40;
		BtnDLCTotalLabel2_3.color = new Color32(10, 37, 61, 255);
		BtnDLCTotalLabel2_3.transform.localPosition = new Vector3(0, -30, 0);
		BtnDLCTotal_3.gameObject.SetActive(false);
		// Key 6, the highest key the dictionaries hold.
		dicBtnPossibleBuy.Add(6, BtnDLCTotal_3.gameObject);

		UISprite BtnDLCTotalPlay_3 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_3.gameObject);
		BtnDLCTotalPlay_3.name = "3";
		BtnDLCTotalPlay_3.atlas = atlasUI;
		BtnDLCTotalPlay_3.spriteName = "btnPurchase0";
		BtnDLCTotalPlay_3.type = UIBasicSprite.Type.Sliced;
		BtnDLCTotalPlay_3.width = 200;
		BtnDLCTotalPlay_3.height = 150;
		BtnDLCTotalPlay_3.transform.localPosition = new Vector3(290, 0, 0);
		BtnDLCTotalPlay_3.depth = 3;
		BtnDLCTotalPlay_3.gameObject.AddComponent<BoxCollider>();	
		BtnDLCTotalPlay_3.ResizeCollider();
		UIButton BtnDLCTotalPlayCol_3 = BtnDLCTotalPlay_3.gameObject.AddComponent<UIButton>();
		EventDelegate.Parameter paramDLCPlay_3 = new EventDelegate.Parameter();
		paramDLCPlay_3.obj = BtnDLCTotalPlay_3.gameObject;
		paramDLCPlay_3.expectedType = typeof(GameObject);
		EventDelegate EVDLCPlay_3 = new EventDelegate(this, "PlayDLC");
		EVDLCPlay_3.parameters[0] = paramDLCPlay_3;
		BtnDLCTotalPlayCol_3.onClick.Add(EVDLCPlay_3);

		UILabel BtnDLCTotalPlayLabel_3 = NGUITools.AddChild<UILabel>(BtnDLCTotalPlay_3.gameObject);
		BtnDLCTotalPlayLabel_3.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnDLCTotalPlayLabel_3.fontSize = 40;
		BtnDLCTotalPlayLabel_3.spacingX = 4;
		BtnDLCTotalPlayLabel_3.text = "START";
		BtnDLCTotalPlayLabel_3.depth = 4;
		BtnDLCTotalPlayLabel_3.width = 200;
		BtnDLCTotalPlayLabel_3.height = 50;
		BtnDLCTotalPlay_3.gameObject.SetActive(false);
		// The owned state for key 6 is this START button, which leads to chapter 103.
		dicBtnPurchased.Add(6, BtnDLCTotalPlay_3.gameObject);

		UISprite BtnDLCTotalImpossibleBuy_3 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_3.gameObject);
		BtnDLCTotalImpossibleBuy_3.name = "3";
		BtnDLCTotalImpossibleBuy_3.atlas = atlasUI;
		BtnDLCTotalImpossibleBuy_3.spriteName = "btnPurchase2";
		BtnDLCTotalImpossibleBuy_3.type = UIBasicSprite.Type.Sliced;
		BtnDLCTotalImpossibleBuy_3.width = 200;
		BtnDLCTotalImpossibleBuy_3.height = 150;
		BtnDLCTotalImpossibleBuy_3.transform.localPosition = new Vector3(290, 0, 0);
		BtnDLCTotalImpossibleBuy_3.depth = 3;
		BtnDLCTotalImpossibleBuy_3.gameObject.AddComponent<BoxCollider>();	
		BtnDLCTotalImpossibleBuy_3.ResizeCollider();
		UILabel BtnDLCTotalImpossibleBuyLabel_3 = NGUITools.AddChild<UILabel>(BtnDLCTotalImpossibleBuy_3.gameObject);
		BtnDLCTotalImpossibleBuyLabel_3.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnDLCTotalImpossibleBuyLabel_3.fontSize = 40;
		BtnDLCTotalImpossibleBuyLabel_3.spacingX = 4;
		BtnDLCTotalImpossibleBuyLabel_3.text = "구매불가";
		BtnDLCTotalImpossibleBuyLabel_3.depth = 4;
		BtnDLCTotalImpossibleBuyLabel_3.width = 200;
		BtnDLCTotalImpossibleBuyLabel_3.height = 50;
		BtnDLCTotalImpossibleBuy_3.gameObject.SetActive(false);
		dicBtnImpossibleBuy.Add(6, BtnDLCTotalImpossibleBuy_3.gameObject);

		//DLC 개인스토리
		UISprite BackDLCTotalImg_4 = NGUITools.AddChild<UISprite>(dlc);
		BackDLCTotalImg_4.name = "BackTotalImg";
		BackDLCTotalImg_4.atlas = atlasUI;
		BackDLCTotalImg_4.spriteName = "innerBack";
		BackDLCTotalImg_4.type = UIBasicSprite.Type.Sliced;
		BackDLCTotalImg_4.width = 820;
		BackDLCTotalImg_4.height = 180;
		// The fourth DLC row at y -295 is kept out of the three dictionaries, so no purchase state
		// ever changes its buttons.
		BackDLCTotalImg_4.transform.localPosition = new Vector3(0, -295, 0);
		BackDLCTotalImg_4.depth = 2;

		UISprite BackDLCTotalImgDeco_4 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_4.gameObject);
		BackDLCTotalImgDeco_4.atlas = atlasUI;
		BackDLCTotalImgDeco_4.spriteName = "suggestNew";
		BackDLCTotalImgDeco_4.type = UIBasicSprite.Type.Sliced;
        BackDLCTotalImgDeco_4.color = new Color32(255, 168, 0, 255);
		BackDLCTotalImgDeco_4.width = 9;
		BackDLCTotalImgDeco_4.height = 160;
		BackDLCTotalImgDeco_4.transform.localPosition = new Vector3(-400, 0);
		BackDLCTotalImgDeco_4.depth = 3;
			
		UISprite BackDLCTotalImgKind_4 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_4.gameObject);
		BackDLCTotalImgKind_4.name = "totalImg";
		BackDLCTotalImgKind_4.atlas = shopAtlasUI;
		BackDLCTotalImgKind_4.spriteName = "dlcPurchase4";
		BackDLCTotalImgKind_4.MakePixelPerfect();
		BackDLCTotalImgKind_4.pivot = UIWidget.Pivot.Center;
		BackDLCTotalImgKind_4.depth = 3;
		UISpriteData DLCTempDataTotal_4 = shopAtlasUI.GetSprite("dlcPurchase4");

		int DLCBetweenWTotal_4 = DLCTempDataTotal_4.width + DLCTempDataTotal_4.paddingLeft + DLCTempDataTotal_4.paddingRight;
		int DLCBetweenHTotal_4 = DLCTempDataTotal_4.height + DLCTempDataTotal_4.paddingTop + DLCTempDataTotal_4.paddingBottom;
		if (DLCTempDataTotal_4.rotated)
		{
			BackDLCTotalImgKind_4.transform.Rotate(0, 0, 90);
			int temp = DLCBetweenWTotal_4;
			DLCBetweenWTotal_4 = DLCBetweenHTotal_4;
			DLCBetweenHTotal_4 = temp;
		}

		BackDLCTotalImgKind_4.transform.localPosition = new Vector3((-(380 - (DLCBetweenWTotal_4/2))), 0);
						
		UISprite BtnDLCTotal_4 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_4.gameObject);
		// Name '4' reaches TryBuyDLC, whose cases cover only '1' to '3', so a tap here opens no
		// confirmation.
		BtnDLCTotal_4.name = "4";
		BtnDLCTotal_4.atlas = atlasUI;
		BtnDLCTotal_4.spriteName = "btnTotalPurchase";
		BtnDLCTotal_4.type = UIBasicSprite.Type.Sliced;
		BtnDLCTotal_4.width = 200;
		BtnDLCTotal_4.height = 150;
		BtnDLCTotal_4.transform.localPosition = new Vector3(290, 0, 0);
		BtnDLCTotal_4.depth = 3;
		BtnDLCTotal_4.gameObject.AddComponent<BoxCollider>();	
		BtnDLCTotal_4.ResizeCollider();
		UIButton BtnDLCTotalCol_4 = BtnDLCTotal_4.gameObject.AddComponent<UIButton>();
		EventDelegate.Parameter paramDLC_4 = new EventDelegate.Parameter();
		paramDLC_4.obj = BtnDLCTotal_4.gameObject;
		paramDLC_4.expectedType = typeof(GameObject);
		EventDelegate EVDLC_4 = new EventDelegate(this, "TryBuyDLC");
		EVDLC_4.parameters[0] = paramDLC_4;
		BtnDLCTotalCol_4.onClick.Add(EVDLC_4);

		WeldeniaLabel BtnDLCTotalLabel_4 = NGUITools.AddChild<WeldeniaLabel>(BtnDLCTotal_4.gameObject);
		BtnDLCTotalLabel_4.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		BtnDLCTotalLabel_4.fontSize = 30;
		BtnDLCTotalLabel_4.spacingX = 4;
		BtnDLCTotalLabel_4.depth = 4;
		BtnDLCTotalLabel_4.width = 200;
		BtnDLCTotalLabel_4.height = 40;
		BtnDLCTotalLabel_4.transform.localPosition = new Vector3(0, 10, 0);
		BtnDLCTotalLabel_4.text = "무료!";
		
		UILabel BtnDLCTotalLabel2_4 = NGUITools.AddChild<UILabel>(BtnDLCTotal_4.gameObject);
		BtnDLCTotalLabel2_4.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnDLCTotalLabel2_4.fontSize = 25;
		BtnDLCTotalLabel2_4.spacingX = 4;
		BtnDLCTotalLabel2_4.text = "구매하기";
		BtnDLCTotalLabel2_4.depth = 4;
		BtnDLCTotalLabel2_4.width = 200;
		BtnDLCTotalLabel2_4.height = 40;
		BtnDLCTotalLabel2_4.color = new Color32(10, 37, 61, 255);
		BtnDLCTotalLabel2_4.transform.localPosition = new Vector3(0, -30, 0);
		// It starts hidden, and nothing later shows it, because it is not registered under any
		// key.
		BtnDLCTotal_4.gameObject.SetActive(false);

		UISprite BtnDLCTotalPlay_4 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_4.gameObject);
		BtnDLCTotalPlay_4.name = "4";
		BtnDLCTotalPlay_4.atlas = atlasUI;
		BtnDLCTotalPlay_4.spriteName = "btnPurchase0";
		BtnDLCTotalPlay_4.type = UIBasicSprite.Type.Sliced;
		BtnDLCTotalPlay_4.width = 200;
		BtnDLCTotalPlay_4.height = 150;
		BtnDLCTotalPlay_4.transform.localPosition = new Vector3(290, 0, 0);
		BtnDLCTotalPlay_4.depth = 3;
		BtnDLCTotalPlay_4.gameObject.AddComponent<BoxCollider>();	
		BtnDLCTotalPlay_4.ResizeCollider();
		UIButton BtnDLCTotalPlayCol_4 = BtnDLCTotalPlay_4.gameObject.AddComponent<UIButton>();
		EventDelegate.Parameter paramDLCPlay_4 = new EventDelegate.Parameter();
		paramDLCPlay_4.obj = BtnDLCTotalPlay_4.gameObject;
		paramDLCPlay_4.expectedType = typeof(GameObject);
		EventDelegate EVDLCPlay_4 = new EventDelegate(this, "PlayDLC");
		EVDLCPlay_4.parameters[0] = paramDLCPlay_4;
		BtnDLCTotalPlayCol_4.onClick.Add(EVDLCPlay_4);

		UILabel BtnDLCTotalPlayLabel_4 = NGUITools.AddChild<UILabel>(BtnDLCTotalPlay_4.gameObject);
		BtnDLCTotalPlayLabel_4.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnDLCTotalPlayLabel_4.fontSize = 40;
		BtnDLCTotalPlayLabel_4.spacingX = 4;
		BtnDLCTotalPlayLabel_4.text = "START";
		BtnDLCTotalPlayLabel_4.depth = 4;
		BtnDLCTotalPlayLabel_4.width = 200;
		BtnDLCTotalPlayLabel_4.height = 50;
		// Active from the start, so chapter 104 opens through PlayDLC with name '4' whatever the
		// purchase state.
		BtnDLCTotalPlay_4.gameObject.SetActive(true);

		UISprite BtnDLCTotalImpossibleBuy_4 = NGUITools.AddChild<UISprite>(BackDLCTotalImg_4.gameObject);
		BtnDLCTotalImpossibleBuy_4.name = "4";
		BtnDLCTotalImpossibleBuy_4.atlas = atlasUI;
		BtnDLCTotalImpossibleBuy_4.spriteName = "btnPurchase2";
		BtnDLCTotalImpossibleBuy_4.type = UIBasicSprite.Type.Sliced;
		BtnDLCTotalImpossibleBuy_4.width = 200;
		BtnDLCTotalImpossibleBuy_4.height = 150;
		BtnDLCTotalImpossibleBuy_4.transform.localPosition = new Vector3(290, 0, 0);
		BtnDLCTotalImpossibleBuy_4.depth = 3;
		BtnDLCTotalImpossibleBuy_4.gameObject.AddComponent<BoxCollider>();	
		BtnDLCTotalImpossibleBuy_4.ResizeCollider();
		UILabel BtnDLCTotalImpossibleBuyLabel_4 = NGUITools.AddChild<UILabel>(BtnDLCTotalImpossibleBuy_4.gameObject);
		BtnDLCTotalImpossibleBuyLabel_4.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
		BtnDLCTotalImpossibleBuyLabel_4.fontSize = 40;
		BtnDLCTotalImpossibleBuyLabel_4.spacingX = 4;
		BtnDLCTotalImpossibleBuyLabel_4.text = "구매불가";
		BtnDLCTotalImpossibleBuyLabel_4.depth = 4;
		BtnDLCTotalImpossibleBuyLabel_4.width = 200;
		BtnDLCTotalImpossibleBuyLabel_4.height = 50;
		// Hidden, and outside the dictionaries, so it stays hidden.
		BtnDLCTotalImpossibleBuy_4.gameObject.SetActive(false);
		
		// Both groups start hidden; nothing in the window's middle shows until SelectTap picks
		// one.
		normal.SetActive(false);
		dlc.SetActive(false);

		// Off iOS and Android, every registered product is shown as owned and its buy button
		// hidden. The cannot-buy buttons were already hidden when they were made.
		// dicBtnPossibleBuy holds the same keys (0–6), so each lookup succeeds.
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
		{
			foreach( int key in dicBtnPurchased.Keys ) {
				dicBtnPurchased[key].SetActive(true);
				dicBtnPossibleBuy[key].SetActive(false);
			}
		}
		else
		{
			// On device, the cached native state is used. null means none is available yet, so
			// Refresh asks the store, and the answer comes back later through RefreshByBuyInfo.
			bool[] purchaseState = NativeBridge.Instance.GetPurchaseItemState();
			if(purchaseState == null)
				Refresh();
			else
			{
                //처음 false 상태 로 전부 시작
				for(int i = 0; i < purchaseState.Length; ++i)
				{
					dicBtnPurchased[i].SetActive(false);
					dicBtnPossibleBuy[i].SetActive(true);
					dicBtnImpossibleBuy[i].SetActive(false);    
				}
						
				// The ownership rules run in index order. Owning an index shows its owned button;
				// owning a single episode blocks the bundle; owning the bundle marks all three
				// episodes owned. For state F,F,F,T,F,F,F only i = 3 matches: the bundle shows
				// owned and rows 0–2 turn to owned.
				for(int i = 0; i < purchaseState.Length; ++i)
				{
	                //이미 구매한 아이템들.
					hasProduct[i] = purchaseState[i];
					if(purchaseState[i] == true)
					{
						dicBtnPurchased[i].SetActive(true);
						dicBtnPossibleBuy[i].SetActive(false);
						dicBtnImpossibleBuy[i].SetActive(false);
						
					    //합본만 살 수 없는 경우  
						if(i == 0 || i == 1 || i == 2)
						{
							dicBtnImpossibleBuy[3].SetActive(true);
							dicBtnPurchased[3].SetActive(false);
							dicBtnPossibleBuy[3].SetActive(false);			
						}

						//개별 상편, 중편, 하편은 살수 없음
						if(i == 3)
						{
							dicBtnPurchased[0].SetActive(true);
							dicBtnPurchased[1].SetActive(true);
							dicBtnPurchased[2].SetActive(true);
							dicBtnPossibleBuy[0].SetActive(false);
							dicBtnPossibleBuy[1].SetActive(false);
							dicBtnPossibleBuy[2].SetActive(false);
							dicBtnImpossibleBuy[0].SetActive(false);
							dicBtnImpossibleBuy[1].SetActive(false);
							dicBtnImpossibleBuy[2].SetActive(false);
						}
					}					
				}
						
				// The bundle reads as owned only when all three episodes are. For state
				// T,T,T,F,... each of i = 0 to 2 first sets key 3 to cannot-buy, and this check
				// then flips it to owned. It reads indexes 0–2, so the array needs at least three
				// entries.
				if(purchaseState[0] == true && purchaseState[1] == true && purchaseState[2] == true)
				{
					dicBtnImpossibleBuy[3].SetActive(false);
					dicBtnPurchased[3].SetActive(true);
					dicBtnPossibleBuy[3].SetActive(false);
				}
			}
		}		
		
		return true;
	}
	
	protected override void ResetScene()
	{

	}
	
    //전편 구입시
	void BuyAll()
	{
		SoundModule.Instance.PlayEffect("button01");
		selectBuyID = 3;
		MessageBox.Create(MessageBox.DEFINE.MB_DRAGON_PURCHASE_SUCCEED, "합본판을 구입하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Buy");
	}

	/// <summary>
	/// Reads the product index from the tapped button's name, stores it for Buy, and opens a
	/// confirmation worded for that episode. A name outside the listed cases leaves selectBuyID
	/// unchanged and opens no box.
	/// </summary>
	void TryBuy(GameObject gobj)
	{
		SoundModule.Instance.PlayEffect("button01");
		// int.Parse throws if the name is not a plain integer; the buttons built in BuildScene are
		// named with digits only.
		int id = int.Parse(gobj.name);

		switch(id)
		{
		case 0:
			selectBuyID = id;
			MessageBox.Create(MessageBox.DEFINE.MB_DRAGON_PURCHASE, "상편을 구입하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Buy");
			break;
        case 1:
            selectBuyID = id;
			MessageBox.Create(MessageBox.DEFINE.MB_DRAGON_PURCHASE, "중편을 구매하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Buy");
		    break;
        case 2:
            selectBuyID = id;
			MessageBox.Create(MessageBox.DEFINE.MB_DRAGON_PURCHASE, "하편을 구매하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Buy");
		    break;
		case 4:
			selectBuyID = id;
			MessageBox.Create(MessageBox.DEFINE.MB_DRAGON_PURCHASE, "DLC을 구매하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Buy");
			break;
		}
	}

	/// <summary>
	/// DLC buttons are numbered 1–3 but registered under keys 4–6, so the stored index is name + 3.
	/// The button named '2', for example, sets selectBuyID to 5. Any other name falls through
	/// without a box.
	/// </summary>
	void TryBuyDLC(GameObject gobj)
	{
		SoundModule.Instance.PlayEffect("button01");
		int id = int.Parse(gobj.name);

		switch(id)
		{
		case 1:
			selectBuyID = id+3;
			MessageBox.Create(MessageBox.DEFINE.MB_DRAGON_PURCHASE, "DLC을 구매하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Buy");
			break;
        case 2:
            selectBuyID = id+3;
			MessageBox.Create(MessageBox.DEFINE.MB_DRAGON_PURCHASE, "DLC을 구매하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Buy");
		    break;
        case 3:
            selectBuyID = id+3;
			MessageBox.Create(MessageBox.DEFINE.MB_DRAGON_PURCHASE, "DLC을 구매하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Buy");
		    break;
		}
	}

	/// <summary>
	/// Maps the START button's name n (1 to 4) to chapter 100 + n. It ends this popup, switches to
	/// the chapter title scene, and then sets the chapter on CurScene. The as-cast yields null
	/// unless CurScene is already a ChTitleScene at that point, so the switch must take effect
	/// inside ChangeScene.
	/// </summary>
	void PlayDLC(GameObject gobj)
	{
		int id = int.Parse(gobj.name);

		switch(id)
		{
		case 1:
			SceneMgr.Instance.EndPopScene();
			SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_CHTITLE);
			(SceneMgr.Instance.CurScene as ChTitleScene).SetChapterID(101);
			break;
		case 2:
			SceneMgr.Instance.EndPopScene();
			SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_CHTITLE);
			(SceneMgr.Instance.CurScene as ChTitleScene).SetChapterID(102);
			break;
		case 3:
			SceneMgr.Instance.EndPopScene();
			SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_CHTITLE);
			(SceneMgr.Instance.CurScene as ChTitleScene).SetChapterID(103);
			break;
		case 4:
			SceneMgr.Instance.EndPopScene();
			SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_CHTITLE);
			(SceneMgr.Instance.CurScene as ChTitleScene).SetChapterID(104);
			break;
		}
	}
						
	/// <summary>
	/// Shows a loading box, then hands selectBuyID to the native purchase and resets it to -1, so
	/// each choice is sent once.
	/// </summary>
	void Buy()
	{
		MessageBox.Create("", MessageBox.TYPE.LOADING, null, "", 10f);
				
		// The reply receiver is registered before the purchase starts, so a reply arrives at
		// RefreshByBuyInfo on this object.
		NativeBridge.Instance.SetPurchaseReceive(gameObject, "RefreshByBuyInfo");
		NativeBridge.Instance.PurchaseChapter(selectBuyID);
		selectBuyID = -1;
	}
	
	/// <summary>
	/// Receives the ownership list from the native side after a purchase or a restore, as
	/// ';'-separated booleans in product-key order, and redraws every registered row from it.
	/// </summary>
	public void RefreshByBuyInfo(string val)
	{
		// Only a loading box is replaced by the completion message, so a reply that arrives when
		// no loading box is showing adds no box.
		if(MessageBox.Instance != null && MessageBox.Instance.Type == MessageBox.TYPE.LOADING)
		{
			MessageBox.Remove();
			MessageBox.Create(MessageBox.DEFINE.MB_DRAGON_PURCHASE_SUCCEED, "처리가 완료되었습니다.", MessageBox.TYPE.OK);
		}
		
		Debug.Log(val);
		// Each part goes through bool.Parse, which accepts True or False in any letter case and
		// throws on anything else. 'True;False;False;False;False;False;False' yields owned for key
		// 0 only, so row 0 shows owned and the bundle cannot-buy.
		string[] strDatas = val.Split(';');
		int length = strDatas.Length;
		// hasProduct takes the reply's length, and each index is then used as a dictionary key.
		// The reply may therefore hold at most seven entries, and at least three for the final
		// bundle check.
		hasProduct = new bool[length];
		for(int i = 0; i < length; ++i)
		{
			hasProduct[i] = bool.Parse(strDatas[i]);
		}
		
		// Every listed key first goes back to the not-owned layout, so products that are no longer
		// owned lose their owned button.
		for(int i = 0; i < hasProduct.Length; ++i)
		{
			dicBtnPurchased[i].SetActive(false);
			dicBtnPossibleBuy[i].SetActive(true);
			dicBtnImpossibleBuy[i].SetActive(false);
		}
				
		// The same ownership rules as in BuildScene, applied in index order to the freshly parsed
		// flags.
		for(int i = 0; i < hasProduct.Length; ++i)
		{
			if(hasProduct[i] == true)
			{
				dicBtnPurchased[i].SetActive(true);
				dicBtnPossibleBuy[i].SetActive(false);
				dicBtnImpossibleBuy[i].SetActive(false);
                            
                //합본 살수 없으
				if(i == 0 || i == 1 || i == 2)
				{
					dicBtnImpossibleBuy[3].SetActive(true);
					dicBtnPurchased[3].SetActive(false);
					dicBtnPossibleBuy[3].SetActive(false);			
				}

				//개별 상편, 중편, 하편은 살수 없음
				if(i == 3)
				{
					dicBtnPurchased[0].SetActive(true);
					dicBtnPurchased[1].SetActive(true);
					dicBtnPurchased[2].SetActive(true);
					dicBtnPossibleBuy[0].SetActive(false);
					dicBtnPossibleBuy[1].SetActive(false);
					dicBtnPossibleBuy[2].SetActive(false);
					dicBtnImpossibleBuy[0].SetActive(false);
					dicBtnImpossibleBuy[1].SetActive(false);
					dicBtnImpossibleBuy[2].SetActive(false);
				}
			}					
		}
				
		// All three single episodes owned means the bundle shows owned, which overrides the
		// cannot-buy state set earlier in the loop.
		if(hasProduct[0] == true && hasProduct[1] == true && hasProduct[2] == true)
		{
			dicBtnImpossibleBuy[3].SetActive(false);
			dicBtnPurchased[3].SetActive(true);
			dicBtnPossibleBuy[3].SetActive(false);
		}
	}
	
	/// <summary>
	/// Plays the click sound and pops this popup through the base class.
	/// </summary>
	void Close()
	{
		SoundModule.Instance.PlayEffect("button01");
		PopThisScene();
	}

	/// <summary>
	/// Asks the native side to restore purchases. As with Buy, the answer comes back through
	/// RefreshByBuyInfo, which also replaces this loading box.
	/// </summary>
	void Refresh()
	{			
		MessageBox.Create("", MessageBox.TYPE.LOADING, null, "", 10f);
		NativeBridge.Instance.SetPurchaseReceive(gameObject, "RefreshByBuyInfo");
		NativeBridge.Instance.RefreshPurchase();
	}

	/// <summary>
	/// Opens a confirmation that names Refresh as its callback, so a restore only starts from that
	/// box.
	/// </summary>
	void BtnPurchaseRefresh()
	{
			SoundModule.Instance.PlayEffect("button01");
			MessageBox.Create(MessageBox.DEFINE.MB_DRAGON_PURCHASE, "네트워크 연결을 통하여\n구매복원을 시도하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Refresh");
	}

	/// <summary>
	/// Switches to the episode and bundle group.
	/// </summary>
	void BtnShopNormal()
	{
		SoundModule.Instance.PlayEffect("button01");
		SelectTap(Tap.Normal);
	}

	/// <summary>
	/// Switches to the DLC chapter group.
	/// </summary>
	void BtnShopDLC()
	{
		SoundModule.Instance.PlayEffect("button01");
		SelectTap(Tap.DLC);
	}

	/// <summary>
	/// Shows exactly one of the two groups and hides the other. A value other than Normal or DLC
	/// leaves visibility unchanged.
	/// </summary>
	public void SelectTap(Tap tap)
	{
		if(tap == Tap.Normal)
		{
			normal.SetActive(true);
			dlc.SetActive(false);
		}
		else if(tap == Tap.DLC)
		{
			normal.SetActive(false);
			dlc.SetActive(true);
		}
	}
}
