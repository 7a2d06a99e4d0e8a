/*
 * Shows a modal notice when an information entry is gained, lost or changed: a half-transparent
 * black full-screen backdrop, a 600x600 window with the entry's first atlas image when it has one,
 * and a wide text box holding a Korean sentence built from the entry's name and kind. Create adds
 * the component under the given UI object and runs Init, which builds every child widget and plays
 * the effect sound. The notice's own UIPanel holds the depth that the depth overrides read and
 * write.
 */
using UnityEngine;

public class InfoChangeNoticer : WeldeniaUI
{
	private UIPanel panel;

	public static InfoChangeNoticer Create(LeAbstractInfomation info, GameObject uiObj, int v)
	{
		InfoChangeNoticer o = NGUITools.AddChild<InfoChangeNoticer>(uiObj);
		if(false == o.Init(info, v)) o = null;


		return o;
	}

	bool Init(LeAbstractInfomation info, int v)
	{
		name = "InfoChangeNotice";
		panel = gameObject.AddComponent<UIPanel>();

		UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
		//sprite 검은 화면.
		UISprite back = new System.WeakReference(NGUITools.AddChild<UISprite>(gameObject)).Target as UISprite;
		back.type = UIBasicSprite.Type.Sliced;
		back.atlas = atlas;
		back.spriteName = "white";
		back.color = new Color(0,0,0,0.5f);
		back.width = GameModule.Instance.width;
		back.height = GameModule.Instance.height;
		back.depth = 0;

		//sprite 정보칸 하얀 창
		UISprite infoWindow = NGUITools.AddChild<UISprite>(gameObject);
		infoWindow.atlas = atlas;
		infoWindow.spriteName = "back0";
		infoWindow.width = 600;
		infoWindow.height = 600;
		infoWindow.depth = 1;
		infoWindow.transform.localPosition = new Vector3(0, 200);

		//이미지 있으면 불러오기
		if(info.SpriteCount > 0)
		{
			// Only the first atlas entry is shown, as a child of the window inset by 50 on each
			// side (500x500).
			UISprite infoImg = NGUITools.AddChild<UISprite>(infoWindow.gameObject);
			LeAtlas leAtlas = info.AtlasList[0];
			infoImg.atlas = leAtlas.Atlas;
			infoImg.spriteName = leAtlas.SpriteName;
			infoImg.width = infoWindow.width - 100;
			infoImg.height = infoWindow.height - 100;
			infoImg.depth = 2;
		}

		//찌그러진 검은 문구 박스
		UISprite textBox = NGUITools.AddChild<UISprite>(gameObject);
		textBox.atlas = atlas;
		textBox.spriteName = "back2";
		textBox.type = UIBasicSprite.Type.Sliced;
		textBox.transform.localPosition = new Vector3(0, -300);
		textBox.width = 1300;
		textBox.height = 300;
		textBox.depth = 1;
		//문구 박스를 문구박스 안에 넣어줌.
		WeldeniaLabel text = NGUITools.AddChild<WeldeniaLabel>(textBox.gameObject);
		text.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
		text.fontSize = 55;
		text.width = textBox.width;
		text.height = textBox.height;

		string message = string.Empty;
		
		// v picks the verb: GET gives "obtained" for clues and "came to know" for persons and
		// cases, LOST gives "lost" or "forgot", and any other value says the entry's information
		// has changed.
		if(LeVisibility.GET == v)
		{
			// The last character's offset from the first Hangul syllable, modulo 28, is its
			// final-consonant index, and 0 means no final consonant: 가 (offset 0) takes 를 and 각
			// (offset 1) takes 을. Name must not be empty, since its last character is indexed.
			if((info.Name[info.Name.Length - 1] - 0xAC00) % 28 == 0) //종성 받침이 없다면
			{
				message = info.Name + "를 ";
			}
			else
			{
				message = info.Name + "을 ";
			}
			// A case takes the persons' wording.
			if(info is LeClueInfomation)
			{
				message += "획득하였습니다.";
			}
			else if(info is LePersonInfomation || info is LeCaseInfomation)
			{
				message += "알게 되었습니다.";
			}
		}
		else if(LeVisibility.LOST == v)
		{
			if((info.Name[info.Name.Length - 1] - 0xAC00) % 28 == 0) //종성 받침이 없다면
			{
				message = info.Name + "를 ";
			}
			else
			{
				message = info.Name + "을 ";
			}
			if(info is LeClueInfomation)
			{
				message += "잃어버렸습니다.";
			}
			else if(info is LePersonInfomation || info is LeCaseInfomation)
			{
				message += "잊어버렸습니다.";
			}
		}
		else
		{
			message = info.Name + "의 정보가 변경되었습니다.";
		}
		
		text.text = message;
		text.depth = 2;
		SoundModule.Instance.PlayEffect("etc07");
		return true;
	}
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	protected override void SetDepth(int depth)
	{
		// The panel orders all of the notice's child widgets together, so one depth value moves
		// the whole notice.
		panel.depth= depth;
	}
	
	protected override int GetDepth()
	{
		return panel.depth;
	}
	
	protected override void SetColor(Color color)
	{
		
	}
	
	protected override Color GetColor()
	{
		return new Color();
	}
}
