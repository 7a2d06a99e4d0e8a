/*
 * Builds and drives an NGUI selection screen that lists either visible clues or visible persons
 * and shows the chosen entry's details beside the list. Init creates a scrollable column of rows
 * from the save helpers' data and selects the first row. Each row's button calls SelectByObj,
 * which turns the row's object name back into a list index and calls Select. Select rebuilds the
 * right-hand detail panel, marks the entry and its descriptions as seen, and starts a short scroll
 * that Update animates frame by frame. The Suggest and Skip buttons in the detail panel report the
 * choice back to the WeldeniaSuggest passed to Init.
 */
using UnityEngine;
using System.Collections.Generic;


public class SuggestInfoLayer : MonoBehaviour
{
	// ====================================================================================== //
	// CharSet
	private const string STR_SKIP					= "닫기";
	/// <summary>
	/// Label text for the suggest button in the detail panel.
	/// </summary>
	private const string STR_SUGGEST				= "제시하기";
	/// <summary>
	/// Compared against an entry's trimmed summary description to decide whether its icon comes
	/// from the "Icon/person/atlas1" atlas instead of the entry's own atlas.
	/// </summary>
	private const string STR_DEATH					= "사망";

	// ====================================================================================== //
	// UI Properties
	private List< LeAbstractInfomation >			listInfo			= new List< LeAbstractInfomation >();
	/// <summary>
	/// The three lists share one index: entry i in listInfo has its row button at listInfoBtn[i]
	/// and its "new" badge at listNewObj[i], and row i's GameObject is named i.ToString().
	/// </summary>
	private List< UIButton >						listInfoBtn			= new List< UIButton >();
	private List< GameObject >						listNewObj			= new List< GameObject >();

	/// <summary>
	/// Panel y position at which the current scroll animation starts. It begins at 271 to match the
	/// panel's position set in Init.
	/// </summary>
	private float									curPos				= 271f;
	/// <summary>
	/// Length of one scroll animation, in seconds.
	/// </summary>
	private float									effectTime			= .2f;

	/// <summary>
	/// Receiver of the final choice from Suggest and Skip; its CanSkip also decides whether the
	/// skip button starts enabled.
	/// </summary>
	private WeldeniaSuggest						suggest				= null;
	private WeldeniaSuggest.StateType			type				= WeldeniaSuggest.StateType.UnSelected;
	private GameObject						itemList			= null;
	private GameObject						selectedItem		= null;
	private UIPanel							panelItemList		= null;
	private UIScrollView					scrollItemList		= null;
	/// <summary>
	/// Index of the selected row. Init relies on its starting value of 0 to select the first row.
	/// </summary>
	private int								selectdIdx			= 0;
	private bool							isScrollMove		= false;
	/// <summary>
	/// Signed distance still to travel in the current scroll, computed by ScrollMove as target
	/// minus start.
	/// </summary>
	private float							scrollDistance			= 0f;
	private float							curTime				= 0f;
	/// <summary>
	/// Subtracted from curTime before progress is computed, so a larger value holds the animation
	/// at its start.
	/// </summary>
	private float							delayTime			= 0f;
	// ====================================================================================== //


	// ====================================================================================== //
	// Processing Function
	// ====================================================================================== //
	private void Start()
	{
	
	}

	/// <summary>
	/// Runs the scroll animation that ScrollMove sets up and does nothing while isScrollMove is
	/// false.
	/// </summary>
	private void Update()
	{
		if( isScrollMove )
		{
			curTime += Time.deltaTime;

			float elapsedTime = curTime - delayTime;
			// Linear ease over effectTime seconds from curPos toward curPos + scrollDistance. For
			// example, with curPos 271, scrollDistance 320 and 0.1 s elapsed out of 0.2 s, the target
			// is 271 + 0.5 * 320 = 431.
			float targetPos = curPos + ( ( elapsedTime / effectTime ) * scrollDistance );

			// Once the time is used up, snaps to the exact end position and stores it in curPos,
			// so the next ScrollMove starts from a value without overshoot.
			if( elapsedTime > effectTime )
			{
				isScrollMove = false;

				targetPos = curPos + scrollDistance;
				curPos = targetPos;
			}

			// The panel moves up by targetPos while its clip offset moves down by the same amount,
			// so the clip window stays put on screen and only the rows slide through it.
			panelItemList.clipOffset = new Vector2( 0, -targetPos );

			panelItemList.transform.localPosition = new Vector3( 0 , targetPos );
		}
	}
	// ====================================================================================== //

	// ====================================================================================== //
	public void Init( WeldeniaSuggest.StateType _type, WeldeniaSuggest _suggest, string[] ignorePerson )
	{
		// Sets up the whole screen once. _type picks which data to list, and ignorePerson, which
		// may be null, lists person IDs to leave out in the person modes.
		type = _type;
		suggest = _suggest;

		//===============================================================
		// Item List UI
		itemList = NGUITools.AddChild( gameObject );
		// The list sits at the left of this layer and the detail panel at the right, at x 222.
		itemList.transform.localPosition = new Vector3( -560, 0 );
		itemList.name = "ListObj";

		// Selected Item UI
		selectedItem = NGUITools.AddChild( gameObject );
		selectedItem.transform.localPosition = new Vector3( 222, 0 );
		selectedItem.name = "SelectInfoObj";

		scrollItemList = NGUITools.AddChild< UIScrollView >( itemList );
			scrollItemList.contentPivot = UIWidget.Pivot.Top;
			scrollItemList.movement = UIScrollView.Movement.Vertical;
			scrollItemList.disableDragIfFits = true;

			// The 700-high clip region starts with offset -271 and the panel at y 271, the same
			// pair Update keeps as opposite values during scrolls.
			panelItemList = scrollItemList.GetComponent< UIPanel >();
				panelItemList.clipping = UIDrawCall.Clipping.SoftClip;
				panelItemList.baseClipRegion = new Vector4( 0, 0, 600, 700 );
				panelItemList.clipOffset = new Vector2( 0, -271 );
				panelItemList.transform.localPosition = new Vector3( 0, 271 );
				panelItemList.depth = 61;

		//-------------------------------------------------------------
				
		UISprite infoWall = NGUITools.AddChild< UISprite >( itemList );
			infoWall.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
			infoWall.spriteName = "white";
			infoWall.type = UIBasicSprite.Type.Sliced;
			infoWall.width = 350;
			infoWall.height = 700;
			// Black at alpha 1/255 is almost invisible but still a widget, so its collider can
			// pick up drags on the empty parts of the list.
			infoWall.color = new Color( 0,0,0,1 / 255f );
			infoWall.depth = 4;
			infoWall.gameObject.AddComponent< BoxCollider >();
			infoWall.ResizeCollider();
			infoWall.depth = 3;

		UIDragScrollView infoWallDrag = infoWall.gameObject.AddComponent< UIDragScrollView >();
			infoWallDrag.scrollView = scrollItemList;
			
		//-------------------------------------------------------------

		UIScrollBar scrollBar = NGUITools.AddChild< UIScrollBar >( itemList );
			scrollBar.transform.localPosition = new Vector3( 200, 0 , 0 );

			UISprite barForeground = NGUITools.AddChild< UISprite >( scrollBar.gameObject );
				barForeground.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
				barForeground.spriteName = "scrollbar";
				barForeground.type = UIBasicSprite.Type.Sliced;
				barForeground.width = 14;
				barForeground.height = 684;
				barForeground.depth = 5;

			UISprite barBackground = NGUITools.AddChild< UISprite >( scrollBar.gameObject );
				barBackground.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
				barBackground.spriteName = "scrollframe";
				barBackground.type = UIBasicSprite.Type.Sliced;
				barBackground.width = 30;
				barBackground.height = 700;
				barBackground.depth = 6;

		scrollBar.foregroundWidget = barForeground;
		scrollBar.backgroundWidget = barBackground;

		scrollBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
		scrollItemList.verticalScrollBar = scrollBar;

		//-------------------------------------------------------------

		scrollItemList.ResetPosition();

		//-------------------------------------------------------------
		// 정보 추가
		listInfo.Clear();
		listInfoBtn.Clear();

		switch( type )
		{
		// Clues are read from LeClueInfomationSaveHelper; any clue below LeVisibility.VISIBLE is
		// left out of the list.
		case WeldeniaSuggest.StateType.Suggest_Clue:
			string[] clueIDList = LeClueInfomationSaveHelper.Instance.GetClueIdList();
			
			for( int i = 0 ; i < clueIDList.Length ; i++ )
			{
				LeClueInfomation clue = LeClueInfomationSaveHelper.Instance.GetClueInfomation( clueIDList[ i ] );

				if( clue.Visibility < LeVisibility.VISIBLE )	
					continue;

				listInfo.Add( clue );
			}

			break;

		// Both person modes build the same list: an ID matching any ignorePerson entry is skipped
		// first, then the usual visibility filter is applied.
		case WeldeniaSuggest.StateType.Suggest_Person:
		case WeldeniaSuggest.StateType.Pointout_Person:
			string[] personIDList = LePersonInfomationSaveHelper.Instance.GetPersonIDList();

			for( int i = 0 ; i < personIDList.Length ; i++ )
			{
				LePersonInfomation person = LePersonInfomationSaveHelper.Instance.GetPersonInfomation( personIDList[ i ] );
				
				bool isSkip = false;

				if( ignorePerson != null )
				{
					for(int j=0;j<ignorePerson.Length;j++)
					{
						if(ignorePerson[j].Equals(person.ID))
						{
							isSkip = true;
							break;
						}
					}
				}

				if(isSkip)
					continue;

				if( person.Visibility < LeVisibility.VISIBLE )	
					continue;

				listInfo.Add( person );
			}

			break;
		}

		// itemCount moves in step with inc, so each row's name and index match its position in
		// listInfo.
		int itemCount = 0;

		for( int inc = 0 ; inc < listInfo.Count ; inc++ )
		{
			#region Item List
			GameObject objInfoGrid = NGUITools.AddChild( scrollItemList.gameObject );

			UISprite infoBack = NGUITools.AddChild< UISprite >( objInfoGrid );
				infoBack.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
				infoBack.spriteName = "backIconSmall";
				infoBack.type = UIBasicSprite.Type.Sliced;
				infoBack.width = 130;
				infoBack.height = 130;
				infoBack.depth = 0;
				infoBack.transform.localPosition = new Vector3(-100,0,0);
			
			// Rows with no sprites get only the empty background square; the check keeps
			// AtlasList[0] from being read when the list is empty.
			if( listInfo[ inc ].SpriteCount > 0 )
			{
				// find death person
				if( listInfo[ inc ].GetSummaryDescription() != null && 
					listInfo[ inc ].GetSummaryDescription().Description.Trim().Equals( STR_DEATH ) )
				{
					UISprite infoItemBackup = NGUITools.AddChild< UISprite >( infoBack.gameObject );
					
					LeAtlas atlas = listInfo[ inc ].AtlasList[ 0 ];
					
					infoItemBackup.atlas = Resources.Load< UIAtlas >( "Icon/person/atlas1" );
					infoItemBackup.spriteName = atlas.SpriteName;
					infoItemBackup.width = 120;
					infoItemBackup.height = 120;
					infoItemBackup.depth = 1;
				}else{
					UISprite infoItem = NGUITools.AddChild< UISprite >( infoBack.gameObject );
					
					LeAtlas atlas = listInfo[ inc ].AtlasList[ 0 ];
					
					infoItem.atlas = atlas.Atlas;
					infoItem.spriteName = atlas.SpriteName;
					infoItem.width = 120;
					infoItem.height = 120;
					infoItem.depth = 1;
				}
			}
			
			// ResizeHeight lets long names wrap to more lines, and the "new" badge below is placed
			// above the label using the resulting height.
			UILabel itemTitle = NGUITools.AddChild< UILabel >( objInfoGrid );
				itemTitle.overflowMethod = UILabel.Overflow.ResizeHeight;
				itemTitle.width = 210;
				itemTitle.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
				itemTitle.text = listInfo[ inc ].Name;
				itemTitle.fontSize = 32;
				itemTitle.depth = 0;
				itemTitle.transform.localPosition = new Vector3(70,0,0);
				
				UISprite newMark = NGUITools.AddChild< UISprite >( objInfoGrid );
					newMark.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
					newMark.spriteName = "new";
					newMark.MakePixelPerfect();
					// Puts the badge's center half the title height plus half the badge height
					// plus 2 pixels above the title's center, so the badge rests just above the
					// text whatever its line count.
					newMark.transform.localPosition = new Vector3( 70,itemTitle.height / 2f + newMark.height / 2f + 2);

					// An entry above VISIBLE starts with its badge hidden; the badge is still
					// added to listNewObj so indexes stay aligned.
					if( listInfo[ inc ].Visibility > LeVisibility.VISIBLE )
						newMark.gameObject.SetActive( false );
						
					listNewObj.Add( newMark.gameObject );
					
			// Row-wide overlay that serves as the click target and as the selection highlight
			// through the button colors set below.
			UISprite wall = NGUITools.AddChild< UISprite >( objInfoGrid );
				wall.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
				wall.color = new Color( 1 , 1 , 1 , 0.01f );
				wall.spriteName = "suggestOverBtn";
				wall.type = UIBasicSprite.Type.Sliced;
				wall.width = 460;
				wall.height = 150;
				wall.depth = 2;
				
				BoxCollider collider = wall.gameObject.AddComponent< BoxCollider >();
				
				// Lets drags that start on a row scroll the list instead of being taken only as
				// clicks.
				UIDragScrollView drag = wall.gameObject.AddComponent< UIDragScrollView >();
					drag.scrollView = scrollItemList;
				
					UIButton button = wall.gameObject.AddComponent< UIButton >();
					EventDelegate.Parameter parameter = new EventDelegate.Parameter();
					parameter.obj = objInfoGrid;
					parameter.expectedType = typeof( GameObject );

					// NGUI's EventDelegate finds SelectByObj by name through reflection and passes
					// the row GameObject as its single parameter, so renaming that method or
					// changing its signature breaks the link without a compile error.
					EventDelegate eventDelegate = new EventDelegate( this, "SelectByObj" );
					eventDelegate.parameters[ 0 ] = parameter;

					button.onClick.Add( eventDelegate );
					wall.transform.localPosition = new Vector3( 45, 0 , 0 );
					
					// The wall sits 45 to the right, and the collider center of -45 moves the
					// 350-wide clickable area back to the row's own center.
					collider.center = new Vector3( -45, 0 );
					collider.size = new Vector3( 350, 150 , 0 );
					
					// Hover stays nearly invisible, while pressed and disabled show the sprite
					// fully. Select disables the chosen row's button, so the disabled color acts
					// as the selection highlight.
					button.hover = new Color( 1 , 1 , 1 , 0.01f );
					button.pressed = new Color( 1 , 1 , 1 , 1 );
					button.disabledColor = new Color( 1 , 1 , 1 , 1 );
					
				listInfoBtn.Add( button );
				
			objInfoGrid.name = itemCount.ToString();
			// Rows are 160 apart going down, so row 3 is at y -480. Select's scroll targets use
			// the same 160 step.
			objInfoGrid.transform.localPosition = new Vector3( 0 , itemCount * -160 );
			itemCount++;
			#endregion
		}
		
		// The button's parent is its row object, whose name is the index, so this selects row 0
		// through the same name-to-index path as a click. When the list is empty, no detail panel
		// is built.
		if( listInfoBtn.Count > 0 )
			Select( int.Parse( listInfoBtn[ selectdIdx ].transform.parent.gameObject.name ) );
	}
	// ====================================================================================== //

	// ====================================================================================== //
	private void ScrollMove( float arrivePos )
	{
		// The start is read from the panel's real position, so a new scroll picks up from wherever
		// the last one stopped.
		curPos = panelItemList.transform.localPosition.y;
		curTime = .0f;
		
		scrollDistance = arrivePos - curPos;
		isScrollMove = true;
	}
	
	/// <summary>
	/// Rebuilds the detail panel for entry idx. Init and SelectByObj are its only callers, and both
	/// pass an index into the shared lists.
	/// </summary>
	private void Select( int idx )
	{
		// Clears the old detail panel by destroying every child of selectedItem. Unity removes
		// destroyed objects at the end of the frame.
		Transform[] selectedItemChilds = selectedItem.gameObject.GetComponentsInChildren< Transform >();
		
		foreach( Transform childs in selectedItemChilds )
		{
			if( childs.gameObject == selectedItem.gameObject )
				continue;

			Object.Destroy( childs.gameObject );
		}

		// Re-enables the previous row's button, removing its highlight. On the first call from
		// Init this enables row 0, which is disabled again just below.
		if( selectdIdx > -1 )
			listInfoBtn[ selectdIdx ].isEnabled = true;

		selectdIdx = idx;

		// Rows with at least four rows after them are scrolled to the top: with 10 rows, idx 3
		// gives 271 + 160 * 3 = 751.
		if( listInfoBtn.Count - 4 > selectdIdx )
		{
			ScrollMove( 271 + 160 * selectdIdx );
		}else if( listInfoBtn.Count > 5 && listInfoBtn.Count - 4 <= selectdIdx && selectdIdx < listInfoBtn.Count )
		{
			// With more than five rows, the last four rows share one end position: with 10 rows,
			// idx 7 gives 271 + 160 * 5 + 98 = 1169. With five rows or fewer, the later rows do
			// not scroll.
			ScrollMove( 271 + 160 * ( listInfoBtn.Count - 5 ) + 98 );
		}

		listInfoBtn[ selectdIdx ].isEnabled = false;
		
		// Opening an entry at or below VISIBLE raises it to MEMORIZED and hides its "new" badge;
		// entries above VISIBLE are left as they are.
		if( listInfo[ selectdIdx ].Visibility <= LeVisibility.VISIBLE )
		{
			listInfo[ selectdIdx ].Visibility = LeVisibility.MEMORIZED;
			listNewObj[ selectdIdx ].SetActive( false );
		}

		#region Info Selected
		UISprite selectedInfoBack = NGUITools.AddChild< UISprite >( selectedItem );
			selectedInfoBack.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
			selectedInfoBack.spriteName = "innerBack";
			selectedInfoBack.type = UIBasicSprite.Type.Sliced;
			selectedInfoBack.width = 327;
			selectedInfoBack.height = 414;
			selectedInfoBack.transform.localPosition = new Vector3( 360 , 130 );
			selectedInfoBack.depth = 4;
		
			UISprite selectedInfoIcon = NGUITools.AddChild< UISprite >( selectedInfoBack.gameObject );
		
			LeAtlas infoIconAtlas = listInfo[ selectdIdx ].AtlasList[ 0 ];
		
			// find death person
			if( listInfo[ selectdIdx ].GetSummaryDescription() != null && 
			    listInfo[ selectdIdx ].GetSummaryDescription().Description.Trim().Equals( STR_DEATH ) )
			{
					// Same STR_DEATH test as the list row, so the large icon uses the same atlas
					// choice as the small one, with the same sprite name in either case.
					selectedInfoIcon.atlas = Resources.Load< UIAtlas >( "Icon/person/atlas1" );
			}else{
				selectedInfoIcon.atlas = infoIconAtlas.Atlas;
			}
			
			selectedInfoIcon.spriteName = infoIconAtlas.SpriteName;
			selectedInfoIcon.width = 310;
			selectedInfoIcon.height = 310;
			selectedInfoIcon.depth = 5;

			selectedInfoIcon.transform.localPosition = new Vector3( 0 , 35 );

		UISprite selectedInfoTitleBack = NGUITools.AddChild< UISprite >( selectedInfoBack.gameObject );
			selectedInfoTitleBack.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
			selectedInfoTitleBack.spriteName = "suggestBackName";
			selectedInfoTitleBack.type = UIBasicSprite.Type.Sliced;
			selectedInfoTitleBack.width = 310;
			selectedInfoTitleBack.height = 60;
			selectedInfoTitleBack.transform.localPosition = new Vector3( 0 , -167 , 0 );
			selectedInfoTitleBack.depth = 5;

			UILabel selectedInfoTitle = NGUITools.AddChild< UILabel >( selectedInfoTitleBack.gameObject );
				selectedInfoTitle.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
				selectedInfoTitle.fontSize = 40;
				selectedInfoTitle.spacingX = 4;
				selectedInfoTitle.width = 315;
				selectedInfoTitle.height = 60;
				selectedInfoTitle.text = listInfo[ selectdIdx ].Name;
				selectedInfoTitle.depth = 6;
				selectedInfoTitle.color = new Color( 10 / 255f , 37 / 255f , 61 / 255f);
		//-------------------------------------------------------------
		#endregion

		UISprite selectedInfoDescWall = NGUITools.AddChild< UISprite >( selectedItem );
			selectedInfoDescWall.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
			selectedInfoDescWall.spriteName = "innerBack";
			selectedInfoDescWall.type = UIBasicSprite.Type.Sliced;
			selectedInfoDescWall.width = 714;
			selectedInfoDescWall.height = 670;
			selectedInfoDescWall.transform.localPosition = new Vector3( -177 , 0 );
			selectedInfoDescWall.depth = 4;
			// The collider together with the UIDragScrollView below lets drags anywhere on this
			// backing move the description scroll view.
			selectedInfoDescWall.gameObject.AddComponent< BoxCollider >();
			selectedInfoDescWall.ResizeCollider();

		UIDragScrollView dragScrollView = selectedInfoDescWall.gameObject.AddComponent< UIDragScrollView >();
		
		//-------------------------------------------------------------

		UIScrollView scroll = NGUITools.AddChild< UIScrollView >( selectedInfoDescWall.gameObject );
			scroll.contentPivot = UIWidget.Pivot.Top;
			scroll.movement = UIScrollView.Movement.Vertical;
			scroll.disableDragIfFits = true;

			UIPanel panel = scroll.GetComponent< UIPanel >();
				panel.clipping = UIDrawCall.Clipping.SoftClip;
				// Clip region centered at y -315 with height 630 and the scroll object at y 315,
				// so the visible area starts at the scroll view's origin and runs downward, where
				// the descriptions are placed.
				panel.baseClipRegion = new Vector4( 0, -315, 684, 630 );
				scroll.gameObject.transform.localPosition = new Vector3( -15 , 315 );
				panel.depth = 61;

		dragScrollView.scrollView = scroll;

		UIScrollBar scrollBar = NGUITools.AddChild< UIScrollBar >( selectedInfoDescWall.gameObject );
			scrollBar.transform.localPosition = new Vector3( 330, 0 , 0 );

			UISprite barForeground = NGUITools.AddChild< UISprite >( scrollBar.gameObject );
				barForeground.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
				barForeground.spriteName = "scrollbar";
				barForeground.type = UIBasicSprite.Type.Sliced;
				barForeground.width = 14;
				barForeground.height = 640;
				barForeground.depth = 5;

			UISprite barBackground = NGUITools.AddChild< UISprite >( scrollBar.gameObject );
				barBackground.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
				barBackground.spriteName = "scrollframe";
				barBackground.type = UIBasicSprite.Type.Sliced;
				barBackground.width = 30;
				barBackground.height = 656;
				barBackground.depth = 6;

		scrollBar.foregroundWidget = barForeground;
		scrollBar.backgroundWidget = barBackground;

		scrollBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
		scroll.verticalScrollBar = scrollBar;

		//-------------------------------------------------------------

		scroll.ResetPosition();

		//-------------------------------------------------------------

		int currPosIdx = 0;

		// Descriptions are added from last to first, so the highest-indexed description appears at
		// the top.
		for( int descInc = listInfo[ selectdIdx ].DescriptionCount - 1 ; descInc >= 0  ; descInc-- )
		{
			UISprite infoBack = NGUITools.AddChild< UISprite >( scroll.gameObject );
				infoBack.type = UIBasicSprite.Type.Sliced;
				infoBack.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
				infoBack.spriteName = "button1";
				infoBack.width = 650;
				infoBack.height = 50;
				infoBack.depth = 0;

			UILabel text = NGUITools.AddChild< UILabel >( infoBack.gameObject );
				text.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
				text.fontSize = 25;
				text.width = 620;
				text.height = 50;
				text.spacingY = 4;
				text.overflowMethod = UILabel.Overflow.ResizeHeight;
				text.text = listInfo[ selectdIdx ].GetDescription( descInc ).Description;
				text.alignment = NGUIText.Alignment.Left;
				
				// Trailing newlines are removed one at a time so that ResizeHeight does not add
				// empty lines to the box.
				while( text.text.Length > 0 && text.text[ text.text.Length - 1 ].Equals( '\n' ) )
					text.text = text.text.Substring( 0 , text.text.Length - 1 );
				
				text.depth = 1;
				text.transform.localPosition = new Vector3(10,0,0);
				
				// The box is the wrapped text height plus 60 pixels of padding, and the side
				// marker below is 10 pixels shorter than the box.
				infoBack.height = text.height + 60;

				UISprite newInfoMark = NGUITools.AddChild< UISprite >( infoBack.gameObject );
					newInfoMark.type = UIBasicSprite.Type.Sliced;
					newInfoMark.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
					newInfoMark.spriteName = "suggestNew";
					newInfoMark.width = 9;
					newInfoMark.height = infoBack.height - 10;
					newInfoMark.transform.localPosition = new Vector3( -314 , 0 );
					newInfoMark.depth = 1;

					// A description below MEMORIZED gets an orange marker and is raised to
					// MEMORIZED at once, so on its next display it gets the teal marker instead.
					// Values above MEMORIZED leave the marker's default color.
					if( listInfo[ selectdIdx ].GetDescription( descInc ).Visibility < LeVisibility.MEMORIZED )
					{
						newInfoMark.color = new Color( 255 / 255f, 168 / 255f, 0 / 255f );
						listInfo[ selectdIdx ].GetDescription( descInc ).Visibility = LeVisibility.MEMORIZED;
					}else if( listInfo[ selectdIdx ].GetDescription( descInc ).Visibility == LeVisibility.MEMORIZED )
					{
						newInfoMark.color = new Color( 44 / 255f, 203 / 255f, 175 / 255f );
					}

			// Boxes stack downward with 20 pixels between them: a 110-high box from a 50-high
			// label goes from -65 (its center) to -130, where the next box begins. The integer
			// division drops half a pixel for odd heights.
			currPosIdx -= infoBack.height / 2 + 10;
			infoBack.transform.localPosition = new Vector3( 0 , currPosIdx );

			currPosIdx -= infoBack.height / 2 + 10;
		}
		//-------------------------------------------------------------

		UISprite selectedInfoSuggestWall = NGUITools.AddChild< UISprite >( selectedItem );
			selectedInfoSuggestWall.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
			selectedInfoSuggestWall.spriteName = "innerBack";
			selectedInfoSuggestWall.type = UIBasicSprite.Type.Sliced;
			selectedInfoSuggestWall.width = 327;
			selectedInfoSuggestWall.height = 150;
			selectedInfoSuggestWall.transform.localPosition = new Vector3( 360 , -160 );
			selectedInfoSuggestWall.depth = 4;
			selectedInfoSuggestWall.gameObject.AddComponent< BoxCollider >();
			selectedInfoSuggestWall.ResizeCollider();

			UIButton suggestButton = selectedInfoSuggestWall.gameObject.AddComponent< UIButton >();
				// The suggest button sends the current selection through Suggest; see that method
				// for how the type chooses the category.
				suggestButton.onClick.Add( new EventDelegate( Suggest ) );


			UILabel suggestButtonText = NGUITools.AddChild< UILabel >( selectedInfoSuggestWall.gameObject );
				suggestButtonText.trueTypeFont = Fonts.Instance.Get( Fonts.Type.NANUM_GOTHIC_BOLD );
				suggestButtonText.fontSize = 45;
				suggestButtonText.spacingX = 12;
				suggestButtonText.width = 327;
				suggestButtonText.height = 194;
				suggestButtonText.text = STR_SUGGEST;
				suggestButtonText.depth = 5;
				suggestButtonText.color = new Color( 255 / 255f, 168 / 255f, 0 / 255f );

		//-------------------------------------------------------------

		UISprite selectedInfoSkipWall = NGUITools.AddChild< UISprite >( selectedItem );
			selectedInfoSkipWall.atlas = WeldeniaResources.Instance.Load< UIAtlas >( "UI/atlas0" );
			selectedInfoSkipWall.spriteName = "innerBack";
			selectedInfoSkipWall.type = UIBasicSprite.Type.Sliced;
			selectedInfoSkipWall.width = 327;
			selectedInfoSkipWall.height = 80;
			selectedInfoSkipWall.transform.localPosition = new Vector3( 360 , -290 );
			selectedInfoSkipWall.depth = 4;
			selectedInfoSkipWall.gameObject.AddComponent< BoxCollider >();
			selectedInfoSkipWall.ResizeCollider();

			UIButton skipButton = selectedInfoSkipWall.gameObject.AddComponent< UIButton >();
				skipButton.onClick.Add( new EventDelegate( Skip ) );
				// The disabled color only matters when CanSkip is false below, and the label is
				// then grayed as well.
				skipButton.disabledColor = new Color( 0 , 0, 0 );

			UILabel skipButtonText = NGUITools.AddChild< UILabel >( selectedInfoSkipWall.gameObject );
				skipButtonText.trueTypeFont = Fonts.Instance.Get( Fonts.Type.NANUM_GOTHIC_BOLD );
				skipButtonText.fontSize = 45;
				skipButtonText.spacingX = 12;
				skipButtonText.width = 327;
				skipButtonText.height = 194;
				skipButtonText.text = STR_SKIP;
				skipButtonText.depth = 5;
				skipButtonText.color = new Color( 44 / 255f , 203 / 255f, 175 / 255f );
		//-------------------------------------------------------------

		if( !suggest.CanSkip )
		{
			skipButton.isEnabled = false;
			skipButtonText.color = new Color( 0.3f, 0.3f, 0.3f );
		}
	}
	// ====================================================================================== //

	// ====================================================================================== //
	// Player Interaction
	// ====================================================================================== //
	private void SelectByObj( GameObject gobj )
	{
		// The row's name, set in Init, holds its index, so the name must stay a plain integer for
		// int.Parse to work.
		SoundModule.Instance.PlayEffect( "button01" );
		Select( int.Parse( gobj.name ) );
	}
	
	private void Skip()
	{
		// Passing null for both arguments is how this layer reports that the player left without
		// choosing.
		suggest.Suggest( null , null );
	}
	
	private void Suggest()
	{
		// Clue mode sends one fixed category string and both person modes send the other, each
		// with the selected entry's ID.
		if( type == WeldeniaSuggest.StateType.Suggest_Clue )
		{
			suggest.Suggest( "증거" , listInfo[ selectdIdx ].ID );
		}else
		{
			suggest.Suggest( "인물" , listInfo[ selectdIdx ].ID );
		}
	}
	// ====================================================================================== //
}
